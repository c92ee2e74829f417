/*
 * One entry in the placement item list. Initialize must run first: it stores the target hook and
 * product id, looks up the good, shows the quantity, and plays the animation named after the
 * product. The "placement-dimensions" resource, in "WxH" form, sets the sprite size, so "2x1.5"
 * gives a width of 2 and a height of 1.5. A press spawns the item on the hook, activates the hook,
 * spends one unit of the good and raises OnPlacementItemSelected.
 */
using UnityEngine;
using System;
using VirtualGoodsFramework;

public class PlacementItemUIObject : MonoBehaviour
{
	public delegate void PlacementItemUIObjectHandler(PlacementItemUIObject obj);
	public static event PlacementItemUIObjectHandler OnPlacementItemSelected;
	
	public UIButton button;
	
	public PackedSprite sprite;
	public SpriteText quantityText;
	
	private Hook hookOfInterest;
	private string productId;
	private VirtualGood good;
	
	public void Initialize(Hook hookOfInterest, string productId, int quantity)
	{
		this.hookOfInterest = hookOfInterest;
		this.productId = productId;
		good = VirtualGoodsManager.instance.FindGoodByName(productId);
		
		quantityText.Text = quantity.ToString();
		sprite.PlayAnim(productId);
		
		object dimensions = good.GetResourceByName("placement-dimensions");
		if(dimensions != null)
		{
			// The string needs both parts: a value without an 'x' makes vals[1] throw.
			string[] vals = ((string)dimensions).Split('x');
			
			// Invariant culture makes "1.5" parse the same way in every locale.
			float x = Convert.ToSingle(vals[0], System.Globalization.CultureInfo.InvariantCulture);
			float y = Convert.ToSingle(vals[1], System.Globalization.CultureInfo.InvariantCulture);
			
			sprite.SetSize(x, y);
		}
			
	}
	
	private void OnButton()
	{
		hookOfInterest.SpawnHookableItem(productId, true);
		hookOfInterest.Activate();
		good.Spend(1);
		
		if(OnPlacementItemSelected != null)
		{
			OnPlacementItemSelected(this);
		}
	}
}
