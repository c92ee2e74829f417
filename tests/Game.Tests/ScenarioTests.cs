using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Scenarios: HospitalManager adds the selected scenario's ScenarioDriver and runs Go; one case for each driver's rule.
public class ScenarioTests : EngineTest {

	// The analytics back-end, as the boot would have set one up.
	class Recorder : AnalyticsFacilitator {
		public readonly List<string> events = new List<string>();
		public override bool Initialize(Hashtable config) { facilitator = this; return true; }
		public override void LogEvent(string name, Hashtable p) { events.Add(name + ":" + string.Join(",", p.Keys.Cast<string>().Select(k => k + "=" + p[k]))); }
		public static void Clear() { facilitator = null; }
	}

	public override void Dispose() {
		Recorder.Clear();
		base.Dispose();
	}

	internal static void Tap(Component c) { c.gameObject.SendMessage("Interaction"); }
	internal static void Until(Func<bool> condition, float seconds) { Assert.True(EngineLoop.RunUntil(condition, seconds)); }

	// A hospital whose selected scenario is id, with what the scenario scenes hold besides the hospital: the clock,
	// the goal counter, the mail screen, the score glory, scenario analytics and a newspaper rack (with the stew's
	// progress bar and ingredients).
	internal static HospitalScene.Parts Play(Def.HealingCenterType hc, string id, Action<HospitalScene.Parts> more = null) {
		return HospitalScene.Build(hc, id, p => {
			GameManager.instance.SelectScenario(hc, id);
			GameObject clock = p.Add("Clock", p.UI);
			Clock c = clock.AddComponent<Clock>();
			c.panelManager = clock.AddComponent<UIPanelManager>();
			c.panel = p.Add("ClockPanel", clock).AddComponent<UIPanel>();
			c.stubPanel = p.Add("ClockStub", clock).AddComponent<UIPanel>();
			c.text = p.Add("ClockText", clock).AddComponent<SpriteText>();
			c.signRenderer = p.Add("Sign", clock).AddComponent<MeshRenderer>();
			c.tutorialSignRenderer = p.Add("TutorialSign", clock).AddComponent<MeshRenderer>();
			ScenarioCounterUI counter = p.PanelUI<ScenarioCounterUI>("Counter", p.UI);
			counter.counterText = p.Add("CounterText", counter.gameObject).AddComponent<SpriteText>();
			HospitalScene.Mailer(p, p.UI);
			p.Add("ScenarioAnalytics").AddComponent<ScenarioAnalytics>();
			p.Add("Carrot").AddComponent<MeshRenderer>().gameObject.tag = "Carrot";
			p.Add("Chicken").AddComponent<MeshRenderer>().gameObject.tag = "Chicken";
			p.WaitingRoomPrefab.gameObject.AddComponent<WaitingRoomAutomator>();

			HospitalScene.Item<GiftMachine>("gift-small", "GiftMachine", InteractableObject.Target.Nurse, g => {
				g.gift = new Gift { id = "newspaper", effectiveness = 0.2f };
				TemporalProgressBar bar = HospitalScene.Prefab("StewBar", g.gameObject).AddComponent<TemporalProgressBar>();
				bar.frameRenderer = bar.gameObject.AddComponent<MeshRenderer>();
				bar.progressBarRenderer = HospitalScene.Prefab("Progress", bar.gameObject).AddComponent<MeshRenderer>();
			});
			p.AddHook("gift-1", "gift-small", 80f, 40f, Def.PhysicalObjectType.Machine);
			if (more != null) more(p);
		});
	}

	// Plays the scenario: the mail, if any, is read and dismissed.
	internal static HospitalScene.Parts Start(Def.HealingCenterType hc, string id, Action<HospitalScene.Parts> more = null) {
		var s = Play(hc, id, more);
		EngineLoop.Run(2.5f);
		if (s.Computer.HasMail) {
			Tap(s.Computer);
			UnityEngine.Object.FindObjectOfType<Unicornmailer>().SendMessage("OnButtonClose");
		}
		return s;
	}

	// Seats patient id in a free chair (or turns away whoever waits in the first) and, given a bed, places it there.
	static Patient Admit(HospitalScene.Parts s, string id, Bed bed = null) {
		Chair chair = s.Chairs.FirstOrDefault(c => !c.HasPatient) ?? s.Chairs[0];
		if (chair.HasPatient) { Tap(chair); Tap(s.ExitSign); }
		s.WaitingRoom.SpawnPatient(id, chair);
		Patient patient = chair.Patient;
		Assert.Equal(id, patient.id);
		if (bed != null) { Tap(chair); Tap(bed); }
		return patient;
	}

	// The player turns the waiting patients away and the clock runs out (as the console's clock command sets it).
	static void EndDay(HospitalScene.Parts s) {
		s.WaitingRoom.Enable(false);
		foreach (Chair c in s.Chairs) if (c.HasPatient) { Tap(c); Tap(s.ExitSign); }
		s.Day.RemaingSeconds = 1;
		EngineLoop.Run(4f);
	}

	// The end-of-day screen's title and reason, once the floating feedback shown before it is done.
	internal static string Result(HospitalScene.Parts s) {
		EngineLoop.RunUntil(() => s.EndOfDay.titleText.Text.Length > 0, 40f);
		string title = s.EndOfDay.titleText.Text;
		return title.Length == 0 ? "" : title + ": " + s.EndOfDay.resultText.Text;
	}

	static long Best(string scene) { return (long)GloryManager.instance.GetGloryData(scene); }

	// The player's taps that take the patient in chair to bed and through check-up, diagnosis, computer, pharmacy,
	// nurse and cure.
	internal static void Treat(HospitalScene.Parts s, Chair chair, Bed bed) {
		Tap(chair); Tap(bed);
		Cure(s, bed);
	}

	internal static void Cure(HospitalScene.Parts s, Bed bed) {
		Patient patient = bed.Occupant;
		Tap(bed);
		Until(() => patient.State == Patient.StateEnum.CheckedOn && s.Doctor.QueueCount == 0, 20f);
		if (patient.illness.requiredMachines.Length > 0) {
			DiagnosisMachine xray = s.Machine("xray");
			Tap(xray);
			Until(() => xray.HasPreparedPrescriptions, 20f);
			Tap(xray);
		}
		Until(() => s.Doctor.HasPrescriptions, 20f);
		Tap(s.Computer);
		Deliver(s, bed);
	}

	// The prescribed cure goes from the pharmacy with the nurse to the bed, where the doctor applies it.
	internal static void Deliver(HospitalScene.Parts s, Bed bed) {
		BringCure(s, bed);
		Tap(bed);
	}

	// The nurse fetches the prepared cure at the pharmacy (unless she carries it already) and puts it on the bed.
	internal static void BringCure(HospitalScene.Parts s, Bed bed) {
		if (!s.Nurse.HasCureFor(bed)) {
			Until(() => s.Pharmacy.HasPreparedCures, 20f);
			Tap(s.Pharmacy);
		}
		Until(() => s.Nurse.HasCureFor(bed), 20f);
		Tap(bed);
		Until(() => bed.HasCure, 20f);
	}

	[Fact]
	public void ATriageStartsWhenItsMailIsDismissedAndItsWinPaysTheRewardsKeepsTheScoreAndIsReported() {
		HospitalScene.Managers();
		var recorder = new Recorder();
		recorder.Initialize(null);	// in place of the boot's
		var s = Play(Def.HealingCenterType.DoctorsOffice, "triage1");
		var gm = GameManager.instance;
		Assert.IsType<ScenarioTriage>(s.Hospital.GetComponent<ScenarioDriver>());
		EngineLoop.Run(2.5f);
		Assert.True(s.Computer.HasMail);
		Assert.Equal(0, s.Day.TotalSeconds);	// the day waits for the mail

		Tap(s.Computer);
		var mailer = UnityEngine.Object.FindObjectOfType<Unicornmailer>();
		Assert.Equal("Triage", mailer.subjectField.Text);
		Assert.Equal("There was a bus crash downtown and the patients are on their way. Work fast!", mailer.bodyField.Text);
		mailer.SendMessage("OnButtonClose");
		EngineLoop.Run(1.5f);
		Assert.Equal(1, s.Day.TotalSeconds);

		// a patient arrives every 5 s; the goal is 8 discharges (hh2.xml)
		int level = gm.Level, coins = 0;
		for (int i = 0; i < 8; i++) {
			Until(() => s.Chairs.Any(c => c.HasPatient), 10f);
			Bed bed = s.Beds[i % 2];
			coins = gm.Currency;
			Treat(s, s.Chairs.First(c => c.HasPatient), bed);
			Until(() => bed.IsDirty, 20f);
			Tap(bed);	// the nurse cleans it
			Until(() => bed.IsEmpty, 20f);
		}
		string result = Result(s);
		long best = Best("triage1");	// the points at the win
		Assert.True(best > 0);
		Assert.Equal("Mission Complete: You reached the goal of 8 discharges and scored " + best + " points.", result);
		Assert.True(gm.Currency >= coins + 100);	// the last patient's coins and the scenario's 100
		Assert.True(gm.Level > level);				// its 150 XP
		Assert.Equal((100 + int.Parse(s.EndOfDay.pointsText.Text) / 100).ToString(), s.EndOfDay.coinRewardText.Text);
		Assert.Equal("150", s.EndOfDay.xpRewardText.Text);
		Assert.Equal(new[] { "ScenarioAnalytics:Won=1" }, recorder.events.Where(e => e.StartsWith("Scenario")));
	}

	[Fact]
	public void ATriageIsLostWhenTheClockRunsOutAndItsScoreIsStillKept() {
		var s = Start(Def.HealingCenterType.DoctorsOffice, "triage1");
		s.Hospital.Points = 120;
		EndDay(s);
		Assert.Equal("Mission Failed: You discharged 0 of 8 patients. Try again!", Result(s));
		Assert.Equal(120, Best("triage1"));
		Assert.Equal("0", s.EndOfDay.xpRewardText.Text);
	}

	// A patient in a bed leaves it: the doctor's discharge and the nurse's cleaning.
	static void Discharge(Bed bed) {
		bed.OnPatientDischarged();
		bed.OnCleaned();
	}

	[Theory]
	[InlineData(Def.HealingCenterType.DoctorsOffice, "impatience", 3000, "You scored 3000 points and beat the target of 3000.", "You needed 3000 points. Try again!")]
	[InlineData(Def.HealingCenterType.MetroHospital, "hospitaldash", 6000, "The board is impressed!", "Not enough points this time. Try again!")]
	[InlineData(Def.HealingCenterType.MetroHospital, "msyuck", 5000, "Everyone is feeling better.", "Not enough points this time. Try again!")]
	public void AScoreScenarioIsWonWhenTheDayEndsOnItsTargetAndLostBelowIt(Def.HealingCenterType hc, string id, int target, string won, string lost) {
		var s = Start(hc, id);
		s.Hospital.Points = target - 1;
		EndDay(s);
		Assert.Equal("Mission Failed: " + lost, Result(s));
		Assert.Equal(target - 1, Best(id));

		Restart();
		s = Start(hc, id);
		s.Hospital.Points = target;
		EndDay(s);
		Assert.Equal("Mission Complete: " + won, Result(s));
		Assert.Equal(target, Best(id));
	}

	[Fact]
	public void AnImpatienceIsLostAtOnceWhenAWaitingPatientDies() {
		var s = Start(Def.HealingCenterType.DoctorsOffice, "impatience");
		Admit(s, "headache", s.Beds[0]).TakeDamage(1f, false);	// a death in bed does not end it
		Assert.Equal("", Result(s));
		Admit(s, "flu").TakeDamage(1f, false);
		Assert.Equal("Mission Failed: You needed 3000 points. Try again!", Result(s));
	}

	[Fact]
	public void AGauntletScoresEachSecondAndIsWonWhenAnUninfectedPatientDies() {
		var s = Start(Def.HealingCenterType.ResearchCenter, "gauntlet1");
		s.WaitingRoom.Enable(false);
		EngineLoop.Run(3f);
		Assert.True(s.Hospital.Points >= 15);
		Admit(s, "zombie", s.Beds[0]);
		Discharge(s.Beds[0]);
		Admit(s, "bitten-infected", s.Beds[0]).TakeDamage(1f, false);
		Assert.Equal("", Result(s));
		Admit(s, "zombie").TakeDamage(1f, false);
		Assert.Equal("Mission Complete: You discharged 1 patients in the gauntlet!", Result(s));
		Assert.Equal(int.Parse(s.EndOfDay.pointsText.Text), Best("gauntlet1"));
	}

	[Fact]
	public void AHospitalOfLoveCountsBlindAndUglyNeighboursToItsGoalOrIsLostAtTheDaysEnd() {
		Action<HospitalScene.Parts> beds = p => {
			Hook one = p.Hooks.First(h => h.id == "bed-1"), two = p.Hooks.First(h => h.id == "bed-2");
			one.adjacentTo = new[] { two };
			two.adjacentTo = new[] { one };
			GameObject hearts = p.Add("Hearts");
			hearts.tag = "HeartSpawner";
			hearts.AddComponent<PrefabSpawner>().prefab = HospitalScene.Prefab("heart");
		};
		var s = Start(Def.HealingCenterType.LocalClinic, "hospitaloflove", beds);
		EndDay(s);
		Assert.Equal("Mission Failed: You needed 4 couples. Try again!", Result(s));

		Restart();
		s = Start(Def.HealingCenterType.LocalClinic, "hospitaloflove", beds);
		s.Hospital.GetPatientDef("ugly").data.scorePerfBiasMax = 50f;
		Patient ugly = Admit(s, "ugly", s.Beds[1]);
		Assert.Equal(0, ugly.xpAward);	// above the player's level 1: a copy of its type without XP
		Assert.Equal(50f, ugly.scorePerfBiasMax);
		for (int i = 0; i < 4; i++) {
			Patient blind = Admit(s, "blind", s.Beds[0]);
			Assert.Equal(1f, blind.Mood);
			Discharge(s.Beds[0]);
		}
		Assert.Equal("Mission Complete: Love is in the air!", Result(s));
	}

	// Chickenpox patients are healed in the first bed and leave it.
	static void HealChickenpox(HospitalScene.Parts s, int count) {
		Bed bed = s.Beds[0];
		for (int i = 0; i < count; i++) {
			Patient patient = Admit(s, "chickenpox", bed);
			Assert.True(bed.DischargeDisabled);	// until healed
			patient.Health = 1f;
			patient.OnCureApplied();
			Assert.False(bed.DischargeDisabled);
			Discharge(bed);
		}
	}

	[Fact]
	public void ARoastedChickenNeedsItsHealedChickenpoxAndItsPointsWhenTheDayEnds() {
		var s = Start(Def.HealingCenterType.LocalClinic, "roastedchicken");
		s.Hospital.Points = 5000;
		HealChickenpox(s, 4);
		EndDay(s);
		Assert.Equal("Mission Failed: You needed to heal 5 chickenpox patients. Try again!", Result(s));

		Restart();
		s = Start(Def.HealingCenterType.LocalClinic, "roastedchicken");
		s.Hospital.Points = 5000;
		HealChickenpox(s, 5);
		EndDay(s);
		Assert.Equal("Mission Complete: The outbreak is over. Nice work!", Result(s));
	}

	[Fact]
	public void ASpacedOutIsWonOnItsDischargeGoalOrLostWhenTheClockRunsOut() {
		var s = Start(Def.HealingCenterType.ResearchCenter, "spacedout");
		EndDay(s);
		Assert.Equal("Mission Failed: You needed 6 discharges. Try again!", Result(s));

		Restart();
		s = Start(Def.HealingCenterType.ResearchCenter, "spacedout");
		for (int i = 0; i < 6; i++) {
			Admit(s, "narcolepsy", s.Beds[0]);
			Discharge(s.Beds[0]);
		}
		Assert.Equal("Mission Complete: Mission accomplished. The truth is out there.", Result(s));
	}

	[Fact]
	public void AFeedTheBeastDischargesAMotherAfterThreeGiftsAndIsWonOnItsGoalAndPoints() {
		Action<HospitalScene.Parts> mothers = p => HospitalScene.RegisterPatient("pregnant", typeof(PregnantThoughtBubbles));
		var s = Start(Def.HealingCenterType.MetroHospital, "feedthebeast", mothers);
		EndDay(s);
		Assert.Equal("Mission Failed: You needed 6 discharges and 5000 points. Try again!", Result(s));

		Restart();
		s = Start(Def.HealingCenterType.MetroHospital, "feedthebeast", mothers);
		Gift gift = UnityEngine.Object.FindObjectOfType<GiftMachine>().gift;
		Bed bed = s.Beds[0];
		s.Hospital.Points = 5000;
		for (int i = 0; i < 6; i++) {
			Patient mother = Admit(s, "pregnant", bed);
			Assert.Equal(Patient.StateEnum.Healed, mother.State);
			for (int g = 0; g < 3; g++) {
				Assert.True(bed.DischargeDisabled);
				bed.OnGivenGift(gift);
			}
			Assert.False(bed.DischargeDisabled);
			Discharge(bed);
		}
		Assert.Equal("Mission Complete: You tamed the beast!", Result(s));
	}

	[Fact]
	public void AConflagrationIsLostOnAnyDeathAndWonWhenTheDayEnds() {
		Action<HospitalScene.Parts> burns = p => HospitalScene.RegisterPatient("sunburn", typeof(PatientSunburn));
		var s = Start(Def.HealingCenterType.ResearchCenter, "conflagration", burns);
		EndDay(s);
		Assert.Equal("Mission Complete: The fire is out and everyone is safe.", Result(s));

		Restart();
		s = Start(Def.HealingCenterType.ResearchCenter, "conflagration", burns);
		Patient sunburn = Admit(s, "sunburn");
		Assert.Equal(0.5f, sunburn.GetComponent<PatientSunburn>().healthThreshold);	// ignites sooner
		sunburn.TakeDamage(1f, false);
		Assert.Equal("Mission Failed: Too many patients got burned. Try again!", Result(s));
	}
}
