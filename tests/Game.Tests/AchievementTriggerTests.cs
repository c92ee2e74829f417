using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Achievements: each trigger feeds its glory from the game's events and gives the award's XP or title.
public class AchievementTriggerTests : EngineTest {

	readonly AssignmentTests.AnalyticsLog analytics = new AssignmentTests.AnalyticsLog();	// the "xp" events tell the XP given

	public override void Dispose() {
		analytics.Detach();
		base.Dispose();
	}

	// The first scene's managers, with the glory system as it holds them; the XP given is logged.
	void Glories() {
		HospitalScene.Managers();
		analytics.Initialize(null);
	}

	bool Awarded(string id) {	// as saved
		string file = Path.Combine(DataFolder, "GameData", "glory-" + id);
		return File.Exists(file) && File.ReadAllText(file).Contains("<" + id + ">True:");
	}

	static long Value(string id) { return GloryManager.instance.GetGloryById(id).Value; }

	static void Tap(Component c) { c.gameObject.SendMessage("Interaction"); }

	static void Until(Func<bool> condition, float seconds) { Assert.True(EngineLoop.RunUntil(condition, seconds)); }

	// A short career day in the doctor's office.
	static HospitalScene.Parts Office(int seconds) {
		HospitalScene.Parts s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice", p => p.WaitingRoomPrefab.GetComponent<DayManager>().secondsPerDay = seconds);
		Until(() => s.Day.TotalSeconds > 0, 10f);
		return s;
	}

	// The clock runs out, the last waiting patients are turned away and the day's result shows.
	static void EndTheDay(HospitalScene.Parts s, Action first = null) {
		Until(() => s.Day.DayIsOver, 300f);
		if (first != null) first();
		foreach (Chair chair in s.Chairs.Where(c => c.HasPatient)) { Tap(chair); Tap(s.ExitSign); }
		Until(() => s.EndOfDay.panelManager.CurrentPanel == s.EndOfDay.panel, 5f);
	}

	[Fact]
	public void ACareerDayOfTwoHeadachesNeitherWashedNorTidiedAwardsItsAchievements() {
		Glories();
		var s = Office(120);
		AssignmentTests.TreatHeadache(s, s.Beds[0]);
		Assert.False(Awarded("headache"));
		AssignmentTests.TreatHeadache(s, s.Beds[1]);
		EndTheDay(s);

		Assert.True(Awarded("FilthyBum"));		// two check-ups, no sink used
		Assert.True(Awarded("PigSty"));			// two check-ups, no trash picked up
		Assert.False(Awarded("SuperShiny"));	// the hospital was never clean
		Assert.Equal(1, Value("DaysPlayedCounter"));
		Assert.Equal(s.Hospital.Points, Value("totalscoreearned"));
		Assert.Equal(2, Value("PatientDischargeCounter"));
		Assert.Contains("xp:25", analytics.Events);	// its first tier, "Wow"
		Assert.True(Awarded("headache"));		// two headache patients discharged
		Assert.Contains("xp:35", analytics.Events);
		Assert.Equal(1, VirtualGoodsManager.instance.FindGoodByName("title_surgeon").quantity);
	}

	[Fact]
	public void ADayKeptShinyByWashingHandsIsSuperShinyButNoFilthyBum() {
		Glories();
		var s = Office(240);
		Sink sink = UnityEngine.Object.FindObjectOfType<Sink>();
		Action wash = () => {	// before each step, hands washed until the hospital is 90% clean
			while (s.Hospital.Cleanliness < 0.9f) {
				float before = s.Hospital.Cleanliness;
				Tap(sink);
				Until(() => s.Hospital.Cleanliness > before + 0.05f, 20f);
			}
		};
		AssignmentTests.TreatHeadache(s, s.Beds[0], wash);
		AssignmentTests.TreatHeadache(s, s.Beds[1], wash);
		EndTheDay(s, wash);

		Assert.True(Awarded("SuperShiny"));
		Assert.False(Awarded("FilthyBum"));
		Assert.True(Awarded("PigSty"));
	}

	[Fact]
	public void APatientsDeathCountsTowardTheDeathTiers() {
		Glories();
		var s = Office(300);
		Chair chair = s.Chairs[0];
		if (chair.HasPatient) { Tap(chair); Tap(s.ExitSign); }
		s.WaitingRoom.SpawnPatient("headache", chair);
		Patient patient = chair.Patient;
		Until(() => patient.IsDead, 120f);	// nobody treats it
		Assert.True(Value("PatientDeathCounter") >= 1);
		Assert.Single(analytics.Events, "xp:5");	// the first tier, "Oops", once
	}

	[Fact]
	public void DousingAFirePatientAwardsItsAchievementWithXP() {
		Glories();
		var s = IllnessTests.Hospital(Def.HealingCenterType.ResearchCenter, "researchcenter", 13, p => {
			IllnessTests.Illness<PatientFire>("fire");
			IllnessTests.Machine<FireHydrantMachine>(p, "firehydrant", 120f);
		});
		IllnessTests.Admit(s, "fire", s.Beds[0]);
		Tap(UnityEngine.Object.FindObjectOfType<FireHydrantMachine>());
		Until(() => Awarded("fire"), 20f);
		Assert.Contains("xp:45", analytics.Events);
	}

	[Fact]
	public void MasterChefGivesItsTitleOnceAndSwitchesToIt() {
		Glories();
		GloryManager.instance.UpdateGlory("MasterChef", 3);	// as ScenarioHospitalDash does on a win
		Assert.True(Awarded("MasterChef"));
		Assert.Equal(1, VirtualGoodsManager.instance.FindGoodByName("title_masterchef_auto").quantity);
		Assert.Equal("title_masterchef_auto", DataManager.instance.Player.GetMechanicsData("title"));
	}

	[Fact]
	public void TutorialProgressGivesMuffinsOfflineOnceEveryTutorialFlagIsSet() {
		Glories();
		Application.internetReachability = NetworkReachability.NotReachable;
		int muffins = GameManager.instance.Muffins;
		for (int flag = 0; flag < 5; flag++) GloryManager.instance.UpdateGlory("TutorialProgress", flag);	// as ScenarioTutorialN do
		Assert.Equal(muffins, GameManager.instance.Muffins);
		GloryManager.instance.UpdateGlory("TutorialProgress", 5);
		Assert.Equal(muffins + 300, GameManager.instance.Muffins);
		Assert.True(Awarded("TutorialProgress"));
	}
}
