using UnityEngine;
using Xunit;

// Job: furnish the hospital (placement mode): place an owned item on an empty slot, remove it again; the layout is
// saved in "scene-<level>" and restored on the next visit.
public class PlacementTests : EngineTest {

	// The hospital with the placement button, the placement panel, a marker (HookActivator) on every slot and one
	// empty chair slot.
	static HospitalScene.Parts Hospital(out PlacementButton button, out PlacementUI ui) {
		PlacementButton b = null;
		PlacementUI u = null;
		HospitalScene.Parts s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice", p => {
			p.AddHook("chair-3", "", -20f, -60f, Def.PhysicalObjectType.Chair);
			foreach (Hook hook in p.Hooks) {
				GameObject marker = p.Add("activator", hook.gameObject);
				marker.AddComponent<PackedSprite>().hideAtStart = true;
				marker.AddComponent<HookActivator>();
				marker.AddComponent<InteractableObject>();
			}
			b = p.UI.transform.Find("Button-Placement").gameObject.AddComponent<PlacementButton>();
			GameObject panelGO = p.Add("PlacementUI", p.UI);
			u = panelGO.AddComponent<PlacementUI>();
			u.panelManager = panelGO.AddComponent<UIPanelManager>();
			u.placementPanel = p.Add("Panel", panelGO).AddComponent<UIPanel>();
			u.blankPanel = p.Add("Blank", panelGO).AddComponent<UIPanel>();
			u.noInventoryLabel = p.Add("NoInventory", panelGO).AddComponent<SpriteText>();
			u.itemHooks = new[] { p.Add("Slot0", panelGO), p.Add("Slot1", panelGO) };
			GameObject item = HospitalScene.Prefab("PlacementItem");
			PlacementItemUIObject itemUI = item.AddComponent<PlacementItemUIObject>();
			itemUI.button = item.AddComponent<UIButton>();
			itemUI.sprite = HospitalScene.Prefab("Sprite", item).AddComponent<PackedSprite>();
			itemUI.quantityText = HospitalScene.Prefab("Quantity", item).AddComponent<SpriteText>();
			u.itemPrefab = item.MakePrefab();
		});
		button = b;
		ui = u;
		EngineLoop.RunFrames(2);
		return s;
	}

	static void Tap(Hook hook) {
		hook.HookActivator.SendMessage("Interaction");	// what InteractionInputManager sends to the tapped marker
	}

	static string Layout() {
		return DataManager.instance.GetData("scene-doctorsoffice");
	}

	[Fact]
	public void AChairPlacedOnAnEmptySlotIsSavedRestoredAndRefundedWhenRemoved() {
		PlacementButton button;
		PlacementUI ui;
		HospitalScene.Parts s = Hospital(out button, out ui);
		VirtualGoodsFramework.VirtualGood chair = VirtualGoodsManager.instance.FindGoodByName("chair");
		chair.Give(1);
		Hook slot = HookManager.instance.FindHook("chair-3");

		button.ButtonPushed();	// placement mode on: the slots show their markers
		Assert.False(slot.HookActivator.GetComponent<PackedSprite>().IsHidden());
		Tap(slot);
		Assert.Equal(ui.placementPanel, ui.panelManager.CurrentPanel);
		PlacementItemUIObject offer = ui.itemHooks[0].GetComponentInChildren<PlacementItemUIObject>();
		Assert.Equal("1", offer.quantityText.Text);
		offer.SendMessage("OnButton");	// the item's button in the panel
		EngineLoop.RunFrames(2);
		Assert.NotNull(slot.GetComponentInChildren<Chair>());
		Assert.Equal(3, s.Chairs.Count);
		Assert.Equal(0, chair.quantity);
		Assert.Equal(ui.blankPanel, ui.panelManager.CurrentPanel);
		button.ButtonPushed();	// placement mode off saves the layout
		Assert.Contains("<hook id=\"chair-3\" item=\"chair\"/>", Layout());

		Restart();
		s = Hospital(out button, out ui);
		slot = HookManager.instance.FindHook("chair-3");
		Assert.NotNull(slot.GetComponentInChildren<Chair>());
		Assert.Equal(3, s.Chairs.Count);

		button.ButtonPushed();
		Tap(slot);	// a used slot's marker removes the item
		EngineLoop.RunFrames(2);
		Assert.Null(slot.GetComponentInChildren<Chair>());
		Assert.Equal(2, s.Chairs.Count);
		Assert.Equal(1, VirtualGoodsManager.instance.FindGoodByName("chair").quantity);
		Assert.DoesNotContain("chair-3", Layout());
	}
}
