/*
 * Represents one place on the world map. It shifts on X and Z by the movement deltas it receives
 * and shows an availability sign while CanPlay is false. It answers whether the place can be
 * played or bought by combining inspector flags, the player's level and the place's virtual good
 * in VirtualGoodsManager, plus a one-hour cooldown read from DataManager for the graveyard type.
 * The sign is set in Start and set again when a catalogue purchase names this place's good. Name
 * comes from that good in Start, and Description is loaded from it on first use.
 */
using UnityEngine;
using System;

public class WorldLocation : MonoBehaviour
{
    public delegate void WorldLocationEventHandler(WorldLocation location);
    public static event WorldLocationEventHandler OnWorldLocationInteraction;
    
    public int spriteIndex;
    public Vector3 centerOffset;
    public bool forceCanPlay;
    public bool neverCanPlay;
    public float translationScale = 1;
    public bool showButtonLabels = true;
    public string scene;
    public Def.HealingCenterType healingCenterType;
    public int levelWhenUnlocks;
    public MeshRenderer availabilitySignRenderer;
    public string virtualGoodId;
    public string helpUrl;
    
    private Transform tform;
    /// <summary>
    /// Start-time position plus centerOffset; MapPosition divides it by translationScale.
    /// </summary>
    private Vector3 mapPosition;
    private string locationName;
    private string description = string.Empty;
    
    /// <summary>
    /// Registers this object with the input manager for translation notices and sets the sign from
    /// CanPlay; locationName stays null if the good is not found.
    /// </summary>
    private void Start()
    {
        tform = transform;
        InteractionInputManager input = InteractionInputManager.instance;
        if(input != null)
        {
            input.objectsToNotifyOfTranslation.Add(gameObject);
        }
        
        mapPosition = transform.position + centerOffset;
        
        if(availabilitySignRenderer)
        {
            availabilitySignRenderer.enabled = !CanPlay;
        }
    
        VirtualGoodsFramework.VirtualGood virtualGood = VirtualGoodsManager.instance.FindGoodByName(virtualGoodId);
        if(virtualGood != null)
        {
            locationName = virtualGood.displayName;
        }
    }
    
    private void OnEnable()
    {
        CatologueCategory.OnItemPurchased += HandleCatologueCategoryOnItemPurchased;
    }
    
    private void OnDisable()
    {
        CatologueCategory.OnItemPurchased -= HandleCatologueCategoryOnItemPurchased;
    }
    
    /// <summary>
    /// Refreshes the sign only when the purchased product id equals this place's virtualGoodId.
    /// </summary>
    void HandleCatologueCategoryOnItemPurchased (string productId)
    {
        if(productId == virtualGoodId)
        {
            availabilitySignRenderer.enabled = !CanPlay;
        }
    }
    
    /// <summary>
    /// Hides the sign when the reported location is this one; it is not subscribed to anything in
    /// this class.
    /// </summary>
    private void OnLocationPurchaseSuccessful(WorldLocation location)
    {
        if(location == this)
        {
            availabilitySignRenderer.enabled = false;
        }
    }
    
    /// <summary>
    /// Applies a movement delta scaled by translationScale to X and Z only; Y is kept. Example:
    /// delta (2, 5, 1) at scale 3 moves by (6, 0, 3).
    /// </summary>
    private void OnInteractionInputManagerTranslation(Vector3 deltaPosition)
    {
        Vector3 pos = tform.position;
        pos.x += deltaPosition.x * translationScale;
        pos.z += deltaPosition.z * translationScale;
        tform.position = pos;
    }
    
    private void Interaction()
    {
        if(OnWorldLocationInteraction != null)
        {
            OnWorldLocationInteraction(this);
        }
    }
    
    /// <summary>
    /// Example: mapPosition (10, 0, 4) with translationScale 2 gives (5, 0, 2).
    /// </summary>
    public Vector3 MapPosition
    {
        get
        {
            return mapPosition / translationScale;
        }
    }
    
    public Vector3 Position
    {
        get
        {
            return transform.position + centerOffset;
        }
    }
    
    /// <summary>
    /// neverCanPlay always wins; otherwise the place is open if forced, a medical school, or the
    /// level has been reached, and then must pass the graveyard cooldown and the ownership check
    /// below.
    /// </summary>
    public bool CanPlay
    {
        get
        {
            bool can = (!neverCanPlay && (forceCanPlay || healingCenterType == Def.HealingCenterType.MedicalSchool || GameManager.instance.Level >= levelWhenUnlocks));
            if(can && healingCenterType == Def.HealingCenterType.Graveyard)
            {
                string data = DataManager.instance.GetData("graveyard");
                // With no stored graveyard time there is no cooldown.
                if(data.Length > 0)
                {
                    // Both values are file-time ticks of 100 ns, so dividing by 10,000,000 gives
                    // seconds and 3600 is one hour; a time saved 5,000 seconds ago allows play,
                    // one saved 600 seconds ago does not.
                    double lastSavedTime = Convert.ToInt64(data) / 10000000d;
                    double now = DateTime.Now.ToFileTimeUtc() / 10000000d;
                    can = (now - lastSavedTime) >= 3600;
                }
            }

            // When a good id is set, the player must own at least one of that good; if the manager
            // is missing the earlier result stands.
            if(can && virtualGoodId.Length > 0)
            {
                VirtualGoodsManager manager = VirtualGoodsManager.instance;
                if(manager != null)
                {
                    VirtualGoodsFramework.VirtualGood virtualGood = manager.FindGoodByName(virtualGoodId);
                    can = virtualGood != null && virtualGood.quantity > 0;
                }
            }
            return can;
        }
    }
    
    /// <summary>
    /// True only for a place that is not barred, is unlocked by level or forced, is neither a
    /// medical school nor a graveyard, and whose good is found, meets its requirements and is not
    /// yet owned.
    /// </summary>
    public bool QualifiesToBuy
    {
        get
        {
            bool qualifies = (
                !neverCanPlay
                && (forceCanPlay || GameManager.instance.Level >= levelWhenUnlocks)
                && (healingCenterType != Def.HealingCenterType.MedicalSchool)
                && (healingCenterType != Def.HealingCenterType.Graveyard)
            );
            
            if(qualifies)
            {
            	VirtualGoodsFramework.VirtualGood virtualGood = VirtualGoodsManager.instance.FindGoodByName(virtualGoodId);
                if(virtualGood != null)
                {
                    qualifies = qualifies && virtualGood.DoesMeetRequirements && virtualGood.quantity == 0;
                }
                else
                {
                    qualifies = false;
                }
            }
            return qualifies;
        }
    }
    
    /// <summary>
    /// Fixed level per spriteIndex; indexes 6 and any outside 0 to 7 return -1.
    /// </summary>
    public int LevelRequirement
    {
        get
        {
        	switch(spriteIndex)
        	{
				case 0: return 20;
				case 1: return 5;
				case 2: return 10;
				case 3: return 1;
				case 4: return 35;
				case 5: return 10;
				case 7: return 70;
			}
			return -1;
        }
    }
    
    /// <summary>
    /// Loaded from the good's "worlddescription" resource on first read and cached; an empty result
    /// is looked up again on the next read.
    /// </summary>
    public string Description
    {
        get
        {
            if(description.Length == 0)
            {
                VirtualGoodsManager manager = VirtualGoodsManager.instance;
                if(manager != null)
                {
                    VirtualGoodsFramework.VirtualGood virtualGood = manager.FindGoodByName(virtualGoodId);
                    if(virtualGood != null)
                    {
                        description = virtualGood.GetDataResourceByName("worlddescription");
                    }
                }
            }
            return description;
        }
    }
    
    public string Name
    {
        get
        {
            return locationName;
        }
    }
}
