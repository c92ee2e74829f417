/*
 * Tests the glory system's local save. A counter achievement keeps its progress across restarts
 * and is awarded at its threshold. Tiered and multi-flag data decode what they encode and refuse
 * tampered or short strings. NewAchievement builds the data manager and a glory manager set to
 * load only when asked, so each test calls LoadFromLocal itself.
 */
using GloryTracker;
using UnityEngine;
using Xunit;

public class GloryTests : EngineTest {

	AchievementCounterToAward NewAchievement() {
		Add<DataManager>("DataManager");
		var go = new GameObject("glory");
		// The object stays inactive while the load mode, id and target are set, so they are in
		// place before Awake runs.
		go.active = false;
		var manager = go.AddComponent<GloryManager>();
		manager.whenToLoadFromLocal = GloryManager.LocalLoadWhen.Manual;
		var achievement = go.AddComponent<AchievementCounterToAward>();
		achievement.id = "heal-3";
		achievement.targetValue = 3;
		go.active = true;
		return achievement;
	}

	[Fact]
	public void AchievementProgressIsSavedAndAwardedAtItsThresholdAfterARestart() {
		string awarded = null;
		GloryManager.GloryManagerAchievementHandler onAward = id => awarded = id;
		// The event is static, so the handler is removed in finally.
		GloryManager.OnAchievementAwarded += onAward;
		try {
			NewAchievement();
			GloryManager.instance.UpdateGlory("heal-3", 2);
			Assert.Null(awarded);

			Restart();
			var achievement = NewAchievement();
			Assert.True(GloryManager.instance.LoadFromLocal());
			Assert.Equal(2, achievement.Value);
			// The saved 2 plus this 1 reaches the target of 3 and fires the award.
			GloryManager.instance.UpdateGlory("heal-3", 1);
			Assert.Equal("heal-3", awarded);
			Assert.True(achievement.IsAwarded);

			Restart();
			achievement = NewAchievement();
			GloryManager.instance.LoadFromLocal();
			Assert.True(achievement.IsAwarded);
			// After the award the manager no longer returns this id, though the achievement itself
			// still reads as awarded.
			Assert.Null(GloryManager.instance.GetGloryById("heal-3"));
		} finally {
			GloryManager.OnAchievementAwarded -= onAward;
		}
	}

	[Fact]
	public void TieredAndMultiFlagDataDecodeWhatTheyEncodeAndRefuseBadStrings() {
		var tiered = new TieredGloryData();
		tiered.Update(50);
		tiered.Award(1);
		var tieredBack = new TieredGloryData();
		Assert.True(tieredBack.Decode(tiered.Encode()));
		Assert.Equal(2, tieredBack.tierAwarded);
		Assert.Equal(50, tieredBack.data);

		var flags = new MultiFlaggedGloryData();
		flags.Award(0);
		flags.Award(2);
		flags.Award();
		var flagsBack = new MultiFlaggedGloryData();
		Assert.True(flagsBack.Decode(flags.Encode()));
		// Flags 0 and 2 give bits 1 and 4, so 5.
		Assert.Equal(5, flagsBack.flaggedAwarded);
		Assert.True(flagsBack.awarded);

		// A changed value no longer matches its hash; a string with too few parts cannot be read.
		string[] parts = tiered.Encode().Split(':');
		// Changing this part while keeping the rest must break the match with its hash.
		parts[3] = "5000";
		Assert.False(new TieredGloryData().Decode(string.Join(":", parts)));
		Assert.False(new MultiFlaggedGloryData().Decode("True:5:x:1:y:2:z"));
		Assert.False(new GloryData().Decode("True:1"));
	}
}
