using System.Linq;
using UnityEngine;
using Xunit;

public class MendTests : EngineTest {

	// A saved game whose best days are 1300..1700 at the statistics' indices 13..17 (MedSchool, DocOffice, LocalClinic,
	// Metro, Research) boots; then in each healing centre a career day of 250 points ends (the debug console's "time 1"):
	// the end-of-day screen shows that centre's saved best, and HospitalManager's bonus (points / 100) is credited.
	[Fact]
	public void TheEndOfDayShowsEachHealingCentresSavedBestAndCreditsTheCoinBonus() {
		Add<DataManager>("DataManager").SetData(StatisticsManager.STATISTICS_KEY,
			string.Join(",", Enumerable.Range(0, 38).Select(k => k >= 13 && k <= 17 ? 100 * k : 0)));
		Restart();
		BootTests.Boot();

		Def.HealingCenterType[] types = { Def.HealingCenterType.MedicalSchool, Def.HealingCenterType.DoctorsOffice,
			Def.HealingCenterType.LocalClinic, Def.HealingCenterType.MetroHospital, Def.HealingCenterType.ResearchCenter };
		for (int i = 0; i < types.Length; i++) {
			Application.LoadLevel(types[i].ToString().ToLower());
			EngineLoop.Step();
			HospitalScene.Parts s = HospitalScene.Build(types[i], types[i].ToString().ToLower());
			int coins = GameManager.instance.Currency;
			s.Hospital.Points = 250;
			s.Day.RemaingSeconds = 1;
			EngineLoop.Run(2.5f);
			Assert.Equal("Day Over", s.EndOfDay.titleText.Text);
			Assert.Equal((1300 + 100 * i).ToString(), s.EndOfDay.bestPointsText.Text);
			Assert.Equal("2", s.EndOfDay.coinRewardText.Text);
			Assert.Equal(coins + 2, GameManager.instance.Currency);
		}
	}
}
