using System;
using System.Linq;
using UnityEngine;
using VirtualGoodsFramework;
using Xunit;

// The graveyard: a hospital scene of type Graveyard where the doctor digs graves for loot, open once an hour.
public class GraveyardTests : EngineTest {

	// The graveyard scene for a player who has cured this many patients: no furniture, a doctor, five grave
	// markers, the UI the graveyard hides, and the "grave" and "loot" prefabs from the bundle.
	static HospitalScene.Parts Graveyard(int cured) {
		HospitalScene.Managers();
		StatisticsManager.instance.statistics[StatisticsManager.numPatientsCured] = cured;
		return HospitalScene.Build(Def.HealingCenterType.Graveyard, "graveyard", p => {
			foreach (Hook h in p.Hooks) p.scene.Remove(h.gameObject);
			p.Hooks.Clear();
			p.Hospital.waitingRoomPrefab = null;
			p.Hospital.assignmentManagerPrefab = null;
			foreach (string name in new[] { "UI-Buff-Controller", "ButtonBuffsToggle", "UI-Buff-Tools-Checkup", "UI-Buff-Tools-Cure",
				"UI-Buff-Tools-Powerups", "ButtonControlToggle", "UI-Control-Controller" }) p.Add(name, p.UI);
			GameObject assignments = p.Add("Button-Assignments", p.UI);
			assignments.tag = "Button-Assignments";
			assignments.AddComponent<UIButton>();
			for (int i = 0; i < 5; i++) p.Add("GraveMarker" + i, null, 60f + i * 60f, i % 2 * 60f).tag = "GraveMarker";	// none where the doctor stands
			p.Add("Graveyard").AddComponent<Graveyard>().population = p.Add("Population", p.UI).AddComponent<SpriteText>();

			GameObject grave = HospitalScene.Prefab("grave");
			grave.AddComponent<PackedSprite>();
			grave.AddComponent<VisitableObject>();
			grave.AddComponent<InteractableObject>().target = InteractableObject.Target.Doctor;
			grave.AddComponent<Grave>().digTime = 5f;
			HospitalScene.Register("grave", grave);
			GameObject loot = HospitalScene.Prefab("loot");
			loot.AddComponent<PackedSprite>().animations = new[] { "coin", "muffin", "plant", "shoes", "roomkey" }
				.Select(id => new UVAnimation(id, 4, 8f)).ToArray();	// an animation for each find
			loot.AddComponent<GraveyardLoot>();
			HospitalScene.Register("loot", loot);
		});
	}

	static Grave[] Graves() { return UnityEngine.Object.FindObjectsOfType<Grave>(); }

	// The doctor digs a grave (a tap on it); returns the animation the loot sprite plays.
	static string Dig(Grave grave) {
		grave.SendMessage("Interaction");
		Assert.True(EngineLoop.RunUntil(() => !grave.IsInteractable(Doctor.instance), 20f));
		PackedSprite loot = UnityEngine.Object.FindObjectsOfType<GraveyardLoot>().Last().GetComponent<PackedSprite>();
		return loot.animations[loot.CurAnimIndex].name;
	}

	[Fact]
	public void DiggingAGraveGivesLootFromTheTableAfterTheFirstVisitsMuffins() {
		var s = Graveyard(12);
		Assert.Equal(3, Graves().Length);	// one grave, one more for 5 cured, another for 10
		VirtualGoodsManager vgm = VirtualGoodsManager.instance;
		VirtualCurrency muffins = vgm.FindCurrencyByName("muffins"), coins = vgm.FindCurrencyByName("coins");

		int before = muffins.Amount;
		Assert.Equal("muffin", Dig(Graves()[0]));	// the very first dig gives five muffins
		Assert.Equal(before + 5, muffins.Amount);

		string[] goods = { "plant", "shoes", "roomkey" };
		int[] had = goods.Select(id => vgm.FindGoodByName(id).quantity).ToArray();
		int muffinsHad = muffins.Amount, coinsHad = coins.Amount;
		string found = Dig(Graves()[1]);
		int[] got = goods.Select((id, i) => vgm.FindGoodByName(id).quantity - had[i]).ToArray();
		int gotMuffins = muffins.Amount - muffinsHad, gotCoins = coins.Amount - coinsHad;
		switch (found) {	// graveyard.xml: coin 10-50, muffin 1-2, plant 1, shoes 1-2, roomkey 1
			case "coin": Assert.InRange(gotCoins, 10, 50); break;
			case "muffin": Assert.InRange(gotMuffins, 1, 2); break;
			default: Assert.InRange(got[Array.IndexOf(goods, found)], 1, found == "shoes" ? 2 : 1); break;
		}
		Assert.Equal(1, got.Count(n => n != 0) + (gotMuffins != 0 ? 1 : 0) + (gotCoins != 0 ? 1 : 0));	// one find only
		Assert.False(Graves()[1].IsInteractable(s.Doctor));	// a dug grave cannot be dug again
	}

	[Fact]
	public void OneTapOnTheGraveTheDoctorStandsAtGivesOneFind() {
		Graveyard(0);
		Grave grave = Graves()[0];
		Vector3 at = grave.transform.position;
		Doctor.instance.transform.position = new Vector3(at.x, 0f, at.z);	// on the grave's spot (the grave sits higher): a walk that ends at once
		Dig(grave);
		EngineLoop.Run(1f);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GraveyardLoot>());
	}

	[Fact]
	public void TheGraveyardStaysClosedForAnHourAfterAVisit() {
		Graveyard(0);	// a visit
		Restart();		// the game closed and opened again: back on the world map
		WorldScene.Build(1);
		Assert.True(WorldScene.Tap("graveyard"));
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, WorldScene.Bubble.buttonPlay.controlState);
		Assert.True(WorldScene.Location("graveyard").availabilitySignRenderer.enabled);	// the closed sign

		// the visit was an hour and a minute ago
		DataManager.instance.SetData("graveyard", DateTime.Now.AddMinutes(-61).ToFileTimeUtc().ToString());
		WorldScene.Map.SendMessage("OnLocationClose");
		Assert.True(WorldScene.Tap("graveyard"));
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, WorldScene.Bubble.buttonPlay.controlState);
	}
}
