/*
 * Holds one catalogue slot's visuals: name, description, picture, inventory badge and price blocks
 * for coins, muffins, stars and real money. CatologueCategory sets these on every redraw of a
 * page. SetCost chooses which currency price roots show and moves them to the top or bottom
 * position. SetRealMoneyCost replaces the coin and muffin prices with a money price.
 */
using UnityEngine;

public class CatologueItem : MonoBehaviour {

	public GameObject inventoryRoot;
	public SpriteText inventoryText;
	public SpriteText nameText;
	public SpriteText descriptionText;
	public SpriteText requirementText;
	public PackedSprite pictureSprite;
	
	public GameObject priceCoinsRoot;
	public SpriteText priceCoinsText;
	public UIButton coinButton;
	
	public GameObject priceMuffinsRoot;
	public SpriteText priceMuffinsText;
	public UIButton muffinButton;
	
	public GameObject priceStarsRoot;
	public SpriteText priceStarsText;
	public UIButton starButton;
	
	public GameObject priceMoneyRoot;
	public SpriteText priceMoneyText;

	public PackedSprite pictureOverlay;
	
	/// <summary>
	/// A single price sits at priceTopLocation. When both coins and muffins are priced, coins go to
	/// the top and muffins to the bottom.
	/// </summary>
	public Vector3 priceTopLocation;
	public Vector3 priceBotLocation;

	/// <summary>
	/// Multiplies any dimensions that are set, so (100, 50) at a scale of 0.5 becomes (50, 25).
	/// </summary>
	public float pictureScale = 1f;

	
	private string itemId;
	private Vector2 pictureDimensions;
	/// <summary>
	/// Once true it stays true, so later SetPicture calls reuse the last dimensions that were set.
	/// </summary>
	private bool dimensionsSet = false;
	
	/// <summary>
	/// Gets or sets the virtual goods id for this item.
	/// </summary>
	/// <value>The item identifier.</value>
	public string ItemId {
		get {
			return itemId;
		}
		set {
			itemId = value;
		}
	}
		
	/// <summary>
	/// Sets the dimensions for the pictureSprite.
	/// </summary>
	/// <value>The picture dimensions.</value>
	public Vector2 PictureDimensions {
		set {
			pictureDimensions = value * pictureScale; 
			dimensionsSet = true;
		}
	}
	
	/// <summary>
	/// Sets the inventory.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void SetInventory(int amount) {
			
		// A zero or negative amount hides the badge entirely.
		if (amount > 0) {
			inventoryRoot.SetActiveRecursively(true);
			inventoryText.Text = amount.ToString();
		}
		else {
			inventoryRoot.SetActiveRecursively(false);
		}
		
	}
	
	public void SetRealMoneyCost(string realMoney) {
		// The stars root is left as it was. The money root is touched only if one is assigned.
		priceCoinsRoot.SetActiveRecursively(false);
		priceMuffinsRoot.SetActiveRecursively(false);
		if (priceMoneyRoot) {
			priceMoneyRoot.SetActiveRecursively(true);
			priceMoneyText.Text = realMoney;
		}
	}
	
	/// <summary>
	/// Sets the cost.
	/// </summary>
	/// <param name="coins">Coins.</param>
	/// <param name="muffins">Muffins.</param>
	/// <param name="stars">Stars.</param>
	public void SetCost(int coins, int muffins, int stars) {
		// The money and stars roots may be unassigned, so they are checked before each call resets
		// them to hidden.
		if (priceMoneyRoot)
			priceMoneyRoot.SetActiveRecursively(false);
		if (priceStarsRoot)
			priceStarsRoot.SetActiveRecursively(false);
		
		// Stars take priority. Costs of (10, 5, 3) show only the 3-star price, at the top
		// position.
		if (stars > 0) {
			
			priceCoinsRoot.SetActiveRecursively(false);
			priceMuffinsRoot.SetActiveRecursively(false);
			
			priceStarsRoot.SetActiveRecursively(true);
			priceStarsRoot.transform.localPosition = priceTopLocation;
			priceStarsText.Text = stars.ToString();
		}
		else if (coins > 0 && muffins > 0) {
			
			// Both prices show, with coins at the top and muffins at the bottom.
			priceCoinsRoot.SetActiveRecursively(true);
			priceCoinsRoot.transform.localPosition = priceTopLocation;
			priceCoinsText.Text = coins.ToString();
			
			priceMuffinsRoot.SetActiveRecursively(true);
			priceMuffinsRoot.transform.localPosition = priceBotLocation;
			priceMuffinsText.Text = muffins.ToString();			
		}
		else if (coins > 0) {
			priceCoinsRoot.SetActiveRecursively(true);
			priceCoinsRoot.transform.localPosition = priceTopLocation;
			priceCoinsText.Text = coins.ToString();
			priceMuffinsRoot.SetActiveRecursively(false);
		}
		else if (muffins > 0) {
			priceCoinsRoot.SetActiveRecursively(false);
			priceMuffinsRoot.SetActiveRecursively(true);
			priceMuffinsRoot.transform.localPosition = priceTopLocation;
			priceMuffinsText.Text = muffins.ToString();						
		}
		else {
			// When all three costs are zero, no currency price is shown.
			priceCoinsRoot.SetActiveRecursively(false);
			priceMuffinsRoot.SetActiveRecursively(false);					
		}
		
	}
	
	/// <summary>
	/// Sets the name.
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetName(string name) {
		nameText.Text = name;
	}
	
	/// <summary>
	/// Sets the description.
	/// </summary>
	/// <param name="description">Description.</param>
	public void SetDescription(string description) {
		descriptionText.Text = description;
	}
	
	/// <summary>
	/// Sets the picture.
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetPicture(int index) {
		// The index picks the picture as an animation of the packed sprite.
		pictureSprite.PlayAnim(index);

		if (dimensionsSet) {
			// The sprite is resized only after PictureDimensions has been set.
			pictureSprite.SetSize(pictureDimensions.x, pictureDimensions.y);
		}
	}
	
}
