/*
 * Tests the career day in hospital scenes: seating patients, levelling up, the end-of-day panel,
 * moving on, and each centre's best score. Each test builds a scene, then advances the engine loop
 * by time or until a condition holds. Taps are sent as "Interaction" messages. State that must
 * survive is checked after Restart.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class DayTests : EngineTest {

	static void Tap(Component c) { c.gameObject.SendMessage("Interaction"); }

	[Fact]
	public void TheCareerDayStartsAndAPatientOfThePlayersLevelIsSeated() {
		var s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice");
		Assert.True(EngineLoop.RunUntil(() => s.Chairs.Any(c => c.HasPatient), 20f));

		Patient patient = s.Chairs.First(c => c.HasPatient).Patient;
		Assert.Contains(patient.id, new[] { "headache", "collegestudent" });
		Assert.Equal(Patient.StateEnum.Waiting, patient.State);
		Assert.True(s.WaitingRoom.IsValidPatient("collegestudent"));	// its x-ray machine is on a hook
		Assert.False(s.WaitingRoom.IsValidPatient("acne"));				// level 2
		Assert.True(s.Day.TotalSeconds > 0);
	}

	// A device that writes decimals with a comma reads the hospital's data as written: 0.02 damage a tick.
	[Fact]
	public void OnACommaDecimalDeviceThePatientsTakeTheDamageTheDataGives() {
		// The culture is swapped for the whole thread and restored in finally, so later tests read
		// numbers as before.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try {
			var s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice");
			Assert.True(EngineLoop.RunUntil(() => s.Chairs.Any(c => c.HasPatient), 20f));
			// With a comma as the decimal mark and a dot as the group mark, text parsed by the
			// current culture would not give 0.02, so this value shows the data is read without
			// the device's culture.
			Assert.Equal(0.02f, s.Chairs.First(c => c.HasPatient).Patient.illness.damage);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void EnoughXPRaisesTheLevelGivesAMuffinAndSkillPointsAndIsSaved() {
		var s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice");
		// Three seconds let the scene start before the XP is given.
		EngineLoop.Run(3f);
		var gm = GameManager.instance;
		int muffins = gm.Muffins;

		// Exactly the XP needed for the next level takes level 1 to 2 and leaves 0 XP over.
		s.Doctor.AwardXP(gm.NeededXP);
		Assert.Equal(2, gm.Level);
		Assert.Equal(0, gm.XP);
		Assert.Equal(muffins + 1, gm.Muffins);
		Assert.Equal(2, SkillManager.Recall("skill-points-remain"));
		Assert.True(s.WaitingRoom.IsValidPatient("acne"));	// the waiting room now sends level-2 patients

		// Level, muffins and skill points are read again after the restart, so all three were
		// saved.
		Restart();
		HospitalScene.Managers();
		Assert.Equal(2, GameManager.instance.Level);
		Assert.Equal(muffins + 1, GameManager.instance.Muffins);
		Assert.Equal(2, SkillManager.Recall("skill-points-remain"));
	}

	[Fact]
	public void TheDayEndsShowsItsScoreAndGoesOnToTheNextDayOrTheWorldMap() {
		var s = HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice",
			p => p.WaitingRoomPrefab.GetComponent<DayManager>().secondsPerDay = 20);
		Assert.True(EngineLoop.RunUntil(() => s.Day.DayIsOver, 40f));
		s.Hospital.AwardPoints(350);
		int coins = GameManager.instance.Currency;
		foreach (Chair chair in s.Chairs.Where(c => c.HasPatient)) {	// the last waiting patients are turned away
			Tap(chair);
			Tap(s.ExitSign);
		}
		EndOfDayUI ui = s.EndOfDay;
		Assert.True(EngineLoop.RunUntil(() => ui.panelManager.CurrentPanel == ui.panel, 5f));
		// Points are read once the panel shows, after any change at day's end; the coin reward is
		// their integer hundredth, e.g. 350 points give 3 coins.
		int points = s.Hospital.Points;
		Assert.Equal("Day Over", ui.titleText.Text);
		Assert.Equal(points.ToString(), ui.pointsText.Text);
		Assert.Equal((points / 100).ToString(), ui.coinRewardText.Text);
		Assert.Equal(coins + points / 100, GameManager.instance.Currency);	// the day's gold bonus
		// Cleaning a bed after the day is over must not pay the day's bonus a second time.
		s.Beds[0].OnCleaned();	// a bed cleaned later, as a VIP's, does not end the day again
		EngineLoop.Run(2f);
		Assert.Equal(coins + points / 100, GameManager.instance.Currency);
		Assert.Equal("No patients were discharged today. Tomorrow will be better.", ui.resultText.Text);

		ui.SendMessage("OnNextDayButton");
		Assert.Equal(ui.stubPanel, ui.panelManager.CurrentPanel);
		// The next day resets: the day is running again and the points are back to 0.
		Assert.False(s.Day.DayIsOver);
		Assert.True(EngineLoop.RunUntil(() => s.Day.TotalSeconds > 0, 2f));
		Assert.Equal(0, s.Hospital.Points);

		ui.SendMessage("OnWorldButton");
		Assert.Equal("world", LoadLevelChainer.instance.NextLevel);
		// One step later the chainer has loaded the loading scene rather than the world itself.
		EngineLoop.Step();
		Assert.Equal("loading-world-in", Application.loadedLevelName);
	}

	// The best day scores are statistics 13..17 (MedSchool, DocOffice, LocalClinic, Metro, Research).
	[Fact]
	public void EachHealingCentresEndOfDayShowsItsOwnBestDayScore() {
		Def.HealingCenterType[] types = { Def.HealingCenterType.MedicalSchool, Def.HealingCenterType.DoctorsOffice,
			Def.HealingCenterType.LocalClinic, Def.HealingCenterType.MetroHospital, Def.HealingCenterType.ResearchCenter };
		HospitalScene.Managers();
		for (int i = 0; i < types.Length; i++)
			StatisticsManager.instance.statistics[StatisticsManager.highestMedSchoolDayScore + i] = 1300 + 100 * i;
		for (int i = 0; i < types.Length; i++) {
			// Loading the level and stepping once makes the loaded level name match the centre
			// built next.
			Application.LoadLevel(types[i].ToString().ToLower());
			EngineLoop.Step();
			var s = HospitalScene.Build(types[i], types[i].ToString().ToLower());
			// With one second left, the 2.5-second run ends the day and shows the panel.
			s.Day.RemaingSeconds = 1;
			EngineLoop.Run(2.5f);
			Assert.Equal((1300 + 100 * i).ToString(), s.EndOfDay.bestPointsText.Text);
		}
	}
}
