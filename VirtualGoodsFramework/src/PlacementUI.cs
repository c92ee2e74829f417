/*
 * Fills the placement panel when a hook is interacted with, and clears it when the end-of-day UI
 * shows, an item is picked, or the placement button is turned off. For a hook, Show(true) gathers
 * goods from each supported type's subcategory. It keeps those whose tier is no higher than the
 * hospital's and whose prefab is loaded, sorts them, and instantiates one item entry per item
 * hook. Show(false) destroys every entry and swaps in the blank panel. Both paths finish by
 * masking or unmasking hook activators to match.
 */
using UnityEngine;
using VirtualGoodsFramework;
using System.Collections.Generic;

public class PlacementUI : MonoBehaviour
{
	public UIPanelManager panelManager;
	public UIPanel placementPanel;
	public UIPanel blankPanel;
	
	public SpriteText noInventoryLabel;
	
	public UIButton buttonPrevious;
	public UIButton buttonNext;
	public GameObject itemPrefab;
	public GameObject[] itemHooks;
	
	public AudioSource audioSource;
	
	private VirtualGoodsManager vgm;
	/// <summary>
	/// Reused across shows and cleared at the start of each one.
	/// </summary>
	private List<VirtualGood> goods = new List<VirtualGood>(32);

	private void Awake()
	{		
		vgm = VirtualGoodsManager.instance;
		
		EndOfDayUI.OnEndOfDayUIShown += OnEndOfDayUIShown;		
	}
	
	private void OnDestroy()
	{
		EndOfDayUI.OnEndOfDayUIShown -= OnEndOfDayUIShown;		
	}
	
	private void OnEnable()
	{
		HookActivator.OnHookInteracted += HandleHookActivatorOnHookInteracted;
		PlacementButton.OnPlacementButton += HandlePlacementButtonOnPlacementButton;
		PlacementItemUIObject.OnPlacementItemSelected += HandlePlacementItemUIObjectOnPlacementItemSelected;
	}
	
	private void OnDisable()
	{
		HookActivator.OnHookInteracted -= HandleHookActivatorOnHookInteracted;
		PlacementButton.OnPlacementButton -= HandlePlacementButtonOnPlacementButton;
		PlacementItemUIObject.OnPlacementItemSelected -= HandlePlacementItemUIObjectOnPlacementItemSelected;
	}
	
	private void OnEndOfDayUIShown()
	{
		Show(false, null);
	}
	
	private void HandlePlacementItemUIObjectOnPlacementItemSelected(PlacementItemUIObject obj)
	{
		Show(false, null);
	}
	
	private void HandlePlacementButtonOnPlacementButton(bool isOn)
	{
		if(!isOn)
		{
			Show(false, null);
		}
	}
		
	private void HandleHookActivatorOnHookInteracted (HookActivator activator, Hook hook)
	{
		Show(true, hook);
	}
					
	/// <summary>
	/// `hook` is used only when show is true. A hide call passes null.
	/// </summary>
	private void Show(bool show, Hook hook)
	{		
		if(show)
		{
			goods.Clear();

			// Without a goods manager, the panel still appears but no entries are built and the
			// no-inventory label is left as it was.
			if(vgm != null)
			{
				foreach(Def.PhysicalObjectType type in hook.supportedTypes)
				{
					if(type != Def.PhysicalObjectType.Unspecified)
					{
						// The subcategory name is the lowercased enum name, so a type named Bed
						// would look up "bed". Unspecified types are skipped.
						foreach(VirtualGood vg in vgm.FindGoodsBySubcategory(type.ToString().ToLower(), true))
						{						
							HospitalManager hm = HospitalManager.instance;	
							bool canAdd = true;
							
							string tierResource = vg.GetDataResourceByName("tier"); 
							if(tierResource != null && tierResource.Length > 0)
							{
								// The tier name must match a TierEnum member exactly, because
								// Enum.Parse throws otherwise. A missing or empty tier always
								// allows the item.
								Def.TierEnum itemTier = (Def.TierEnum)(int)System.Enum.Parse(typeof(Def.TierEnum), tierResource);
								canAdd = itemTier <= hm.tier;
							}
							
							if(canAdd)
							{
								GameObject prefab = PrefabManager.instance.Find(vg.id);
								if(prefab == null)
								{
									canAdd = false;
									// A good with no loaded prefab is left out silently in builds
									// and logged only in the editor.
									if(Application.isEditor)
									{
										Debug.LogError("prefab for item not loaded: " + vg.id);	
									}
								}
							}
							
							if(canAdd)
							{
								goods.Add(vg);
							}
						}
					}
				}
				
				if(goods.Count > 0)
				{
					noInventoryLabel.Hide(true);
					
					// Uses VirtualGood's own ordering, so sort order depends on how that type
					// compares.
					goods.Sort();

					// Only as many goods as there are hooks get an entry. With 10 goods and 6
					// hooks, the first 6 after sorting are shown.
					int shownCount = Mathf.Min(goods.Count, itemHooks.Length);
					
					for(int i = 0;i < shownCount;i++)
					{
						GameObject uiObj = GameObject.Instantiate(itemPrefab) as GameObject;
						uiObj.transform.parent = itemHooks[i].transform;
						uiObj.transform.localPosition = Vector3.zero;
						
						PlacementItemUIObject item = uiObj.GetComponent(typeof(PlacementItemUIObject)) as PlacementItemUIObject;
						VirtualGood good = goods[i];
						
						item.Initialize(hook, good.id, good.quantity);
					
						foreach(UIButton btn in uiObj.GetComponentsInChildren(typeof(UIButton)))
						{
							// New entries' buttons play their click sound through this panel's
							// audio source.
							btn.soundOnClick = audioSource;
						}
					}
				}
				else
				{
					noInventoryLabel.Hide(false);
				}
			}
			
			panelManager.BringIn(placementPanel, UIPanelManager.MENU_DIRECTION.Forwards);
		}
		else
		{
			// Destroys whatever sits under each item hook, which removes every entry built by a
			// show.
			foreach(GameObject hooks in itemHooks)
			{
				foreach(Transform item in hooks.transform)
				{
					GameObject.Destroy(item.gameObject);
				}
			}
			
			panelManager.BringIn(blankPanel, UIPanelManager.MENU_DIRECTION.Forwards);
		}
		
		// once we bring in the new panel, we can then mask the input
		HookManager.instance.MaskHookActivators(show);
	}
}
