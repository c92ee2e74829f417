/*
 * Drives the medical school tutorials by the player's taps and checks the nurse's line after each
 * step, then the mission result and the tutorial achievement's flags. Tutorial builds the scene
 * through ScenarioTests.Start, adding the UI objects and the talk bubble prefab the lessons need.
 * Says waits on the bubble's text, Release finishes off a healed patient, and Flags reads the
 * achievement's packed state. Tutorials 1 to 6 each set one bit, in order: tutorial N checks 2 to
 * the power N-1 (1, 2, 4, 8, 16, 32), and tutorial 10 expects 0.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static ScenarioTests;

// Tutorials: each ScenarioTutorialN steps through its instructions as the player does each step, then records its
// flag in the tutorial achievement; the end-of-day screen's next-tutorial button asks for the next one.
public class TutorialTests : EngineTest {

	// A medical school playing tutorial id: with what its scene holds for the lessons (the UI they hide, the nurse's
	// talk bubble, the tutorial achievement) and the mail read and dismissed.
	static HospitalScene.Parts Tutorial(string id, Action<HospitalScene.Parts> more = null) {
		// Each named object is made under p.UI so the lessons find it there.
		return Start(Def.HealingCenterType.MedicalSchool, id, p => {
			foreach (string ui in new[] { "UI-Buff-Controller", "ButtonBuffsToggle", "UI-Buff-Tools-Checkup", "UI-Buff-Tools-Cure", "UI-Buff-Tools-Powerups", "ButtonControlToggle", "UI-Control-Controller" })
				p.Add(ui, p.UI);
			// The talk bubble prefab gets its text, font, extender and right cap before it is
			// registered under its own name.
			GameObject bubble = HospitalScene.Prefab("talkbubble");
			TalkBubble tb = bubble.AddComponent<TalkBubble>();
			tb.spriteText = HospitalScene.Prefab("Text", bubble).AddComponent<SpriteText>();
			tb.font = new TextAsset("font");
			tb.extender = HospitalScene.Prefab("Extender", bubble).AddComponent<PackedSprite>();
			tb.capRight = HospitalScene.Prefab("CapRight", bubble).AddComponent<PackedSprite>();
			HospitalScene.Register("talkbubble", bubble);
			// Runs after the shared setup, so a test's extras (tutorial 6's trash can and bits)
			// join the same scene.
			if (more != null) more(p);
		});
	}

	// The nurse gives the instruction (or the doctor, for the first line).
	static void Says(Player who, LocalizedTags.Text line) {
		// The true argument includes inactive children, so the bubble is found even while hidden;
		// a player with no TalkBubble makes the index throw.
		TalkBubble bubble = (TalkBubble)who.GetComponentsInChildren(typeof(TalkBubble), true)[0];
		string text = LocalizationManager.instance.Get(line);
		// Compares against the localized string rather than the tag, so the failure message shows
		// both texts; RunUntil returns false once the 60 limit passes.
		bool said = EngineLoop.RunUntil(() => bubble.spriteText.Text == text, 60f);
		Assert.True(said, "waited for \"" + text + "\", saw \"" + bubble.spriteText.Text + "\"");
	}

	// The tutorial achievement's flags (its packed data: awarded:flags:...).
	static long Flags() { return long.Parse(GloryManager.instance.GetGloryById("TutorialProgress").Pack().Split(':')[1]); }

	// A cured patient heals, the doctor discharges it and the nurse cleans the bed.
	static void Release(HospitalScene.Parts s, Bed bed) {
		// The patient is captured first, so the healed check keeps watching it even after the bed
		// changes.
		Patient patient = bed.Occupant;
		Until(() => patient.IsHealed, 30f);
		Tap(bed);
		// Each tap waits for the bed's new state, so the second tap only comes once the bed is
		// dirty.
		Until(() => bed.IsDirty, 10f);
		Tap(bed);
		Until(() => bed.IsEmpty, 10f);
	}

	[Fact]
	public void Tutorial1TeachesAdmissionToDischargeStepByStep() {
		var s = Tutorial("tutorial1");
		Chair chair = s.Chairs[0];
		Bed bed = s.Beds[0];
		Says(s.Doctor, LocalizedTags.Text.T_SCN_TUTORIAL1_1);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_4);
		EngineLoop.Run(10f);
		// The same line is expected again after 10 seconds of idle play.
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_4);	// the lesson waits for the player's tap
		Tap(chair);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_5);
		Tap(bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_6);
		Tap(bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_7);
		Tap(s.Computer);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_8);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_9);
		Tap(s.Pharmacy);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_10);
		Tap(bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_11);
		Tap(bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_12);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_14);
		Tap(bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_15);
		Tap(bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_17);	// a second patient, treated alone
		Bed other = s.Beds[1];
		// The second patient is taken from whichever chair is occupied and treated in the second
		// bed.
		Treat(s, s.Chairs.First(c => c.HasPatient), other);
		Release(s, other);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL1_18);
		Assert.Equal("Mission Complete: Your first patient went home healthy. Great start!", Result(s));
		// Tutorial 1's flag is bit 0, so the packed value is 1.
		Assert.Equal(1, Flags());
		// The welcome keys are stored as text, so they are compared as strings.
		Assert.Equal("3", DataManager.instance.GetData(WelcomeUI.PREFS_WELCOME_KEY));
		Assert.Equal("4", DataManager.instance.GetData(WelcomeUI.PREFS_WELCOMEMAX_KEY));
	}

	[Fact]
	public void Tutorial2TeachesHandWashingThenATreatment() {
		var s = Tutorial("tutorial2");
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL2_5);
		Tap(UnityEngine.Object.FindObjectOfType<Sink>());
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL2_6);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL2_9);
		Treat(s, s.Chairs.First(c => c.HasPatient), s.Beds[0]);
		Release(s, s.Beds[0]);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL2_10);
		Assert.Equal("Mission Complete: Clean hands, clean beds, happy patients.", Result(s));
		// Bit 1: 2.
		Assert.Equal(2, Flags());
	}

	[Fact]
	public void Tutorial3TeachesTwoPatientsAtOnce() {
		var s = Tutorial("tutorial3");
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL3_2);
		// Chair i goes to bed i, one patient fully placed before the next.
		for (int i = 0; i < 2; i++) { Tap(s.Chairs[i]); Tap(s.Beds[i]); }
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL3_3);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL3_4);
		Tap(s.Beds[0]); Tap(s.Beds[1]);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL3_7);	// both placed and checked up: on to the cures
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL3_8);
		// The computer is tapped only once the doctor's queue has emptied.
		Until(() => s.Doctor.QueueCount == 0, 10f);
		Tap(s.Computer);
		// Both cures are delivered before either release, so the two patients are treated at the
		// same time.
		foreach (Bed bed in s.Beds) Deliver(s, bed);
		foreach (Bed bed in s.Beds) Release(s, bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL3_9);
		Assert.Equal("Mission Complete: Two patients, two cures. Well juggled!", Result(s));
		// Bit 2: 4.
		Assert.Equal(4, Flags());
	}

	[Fact]
	public void Tutorial4TeachesTheDiagnosisMachine() {
		var s = Tutorial("tutorial4");
		Bed bed = s.Beds[0];
		DiagnosisMachine xray = s.Machine("xray");
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL4_4);
		// Place, then a second bed tap, before the nurse moves on to the machine.
		Tap(s.Chairs.First(c => c.HasPatient)); Tap(bed); Tap(bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL4_5);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL4_6);
		Tap(xray);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL4_7);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL4_8);
		// The x-ray is tapped a second time once the nurse's later lines have shown.
		Tap(xray);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL4_9);
		Tap(s.Computer);
		Deliver(s, bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL4_10);
		Release(s, bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL4_11);
		Treat(s, s.Chairs.First(c => c.HasPatient), s.Beds[1]);
		Release(s, s.Beds[1]);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL4_12);
		Assert.Equal("Mission Complete: You know your way around the machines now.", Result(s));
		// Bit 3: 8.
		Assert.Equal(8, Flags());
	}

	[Fact]
	public void Tutorial5TeachesGifts() {
		var s = Tutorial("tutorial5");
		Bed bed = s.Beds[0];
		GiftMachine rack = UnityEngine.Object.FindObjectOfType<GiftMachine>();
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL5_6);
		Tap(s.Chairs.First(c => c.HasPatient)); Tap(bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL5_7);
		Tap(rack);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL5_8);
		Tap(bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL5_9);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL5_10);
		// A second gift: rack then bed, as in the first round.
		Tap(rack); Tap(bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL5_11);
		Cure(s, bed);
		Release(s, bed);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL5_12);
		Assert.Equal("Mission Complete: Your patients left with a smile.", Result(s));
		// Bit 4: 16.
		Assert.Equal(16, Flags());
	}

	[Fact]
	public void Tutorial6TeachesTheTrashAndItsNextTutorialButtonAsksForTutorial7() {
		var s = Tutorial("tutorial6", p => {
			// the lesson's can holds 5 bits, so its 20 bits fill it three times
			HospitalScene.Item<TrashCan>("trashcan", "Trash", InteractableObject.Target.Nurse, t => { t.gameObject.AddComponent<TrashHealthMonitor>(); t.capacity = 5; });
			GameObject bit = HospitalScene.Prefab("trashbit");
			bit.AddComponent<PackedSprite>();
			bit.AddComponent<TrashBit>();
			bit.AddComponent<InteractableObject>();
			HospitalScene.Register("trashbit", bit);
		});
		TrashCan can = TrashCan.instance;
		TrashBit[] bits = UnityEngine.Object.FindObjectsOfType<TrashBit>();
		Assert.Equal(20, bits.Length);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL6_5);
		// Four bits, one short of the capacity of 5.
		for (int i = 0; i < 4; i++) Tap(bits[i]);
		Assert.Equal(3, can.GetComponent<PackedSprite>().CurAnimIndex);	// a fill level, not the emptying (4)
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL6_6);
		// The fifth bit fills the can, and tapping the can empties it.
		Tap(bits[4]);
		Tap(can);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL6_7);
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL6_9);
		// Bits 5 to 14 are ten more, two more fills of 5; with the first 5 that makes 15 of the 20
		// taken.
		for (int i = 5; i < 15; i++) {
			Tap(bits[i]);
			// The can is emptied as soon as it is full and the loop waits for it, so no tap finds
			// a full can.
			if (can.IsFull) { Tap(can); Until(() => can.IsEmpty, 10f); }
		}
		Says(s.Nurse, LocalizedTags.Text.T_SCN_TUTORIAL6_10);
		Assert.Equal("Mission Complete: Spotless! The hospital has never looked better.", Result(s));
		// Bit 5: 32.
		Assert.Equal(32, Flags());

		Assert.True(s.EndOfDay.nextTutorialButton.gameObject.active);
		s.EndOfDay.SendMessage("OnNextTutorialButton");
		// One frame lets the button's handler start the level load.
		EngineLoop.Step();
		// The loading scene comes first, with the chainer holding the next level.
		Assert.Equal("loading-world-out", Application.loadedLevelName);
		Assert.Equal("tutorial7", LoadLevelChainer.instance.NextLevel);
		Assert.Equal("tutorial7", GameManager.instance.SelectedScenario.id);
	}

	[Fact]
	public void Tutorial10GraduatesAndEndsTheWelcomeTour() {
		// No taps: the result is read straight after setup.
		var s = Tutorial("tutorial10");
		Assert.Equal("Mission Complete: Congratulations, Doctor! You have graduated from Med School.", Result(s));
		// "-1" is the value WorldScene.Boot sets for a player past the welcome tour.
		Assert.Equal("-1", DataManager.instance.GetData(WelcomeUI.PREFS_WELCOME_KEY));
		// Tutorial 10 sets no bit in the achievement.
		Assert.Equal(0, Flags());
	}
}
