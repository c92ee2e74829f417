/*
 * Checks that DataManager writes player and state mechanics data to files under GameData and reads
 * them back after a restart, and that a record whose file was edited afterwards reads back as an
 * empty string.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests : EngineTest {

	DataManager NewDataManager(bool autoLoadProgress = true) {
		// Each DataManager gets four player and four state mechanics keys, and passing false
		// models a scene that does not load progress itself.
		return Add<DataManager>("DataManager", dm => { dm.numPlayerMechanicsKeys = 4; dm.numStateMechanicsKeys = 4; dm.autoLoadProgress = autoLoadProgress; });
	}

	[Fact]
	public void MechanicsDataIsSavedAndReadBackAfterARestart() {
		var dm = NewDataManager();
		dm.Player.SetMechanicsData("xp", 120);
		dm.Player.SetMechanicsData("name", "Zoë");
		dm.State.mechanics["scenario"] = "tutorial1";
		dm.SaveProgress();
		// The record name is the assert message, so a failure names the missing file.
		foreach (string record in new[] { "Game", "Player0", "StatePlayer0" })
			Assert.True(File.Exists(Path.Combine(DataFolder, "GameData", record)), record);

		Restart();
		var again = NewDataManager();
		Assert.Equal("120", again.Player.GetMechanicsData("xp"));
		Assert.Equal("Zoë", again.Player.GetMechanicsData("name"));
		Assert.Equal("tutorial1", again.State.mechanics["scenario"]);

		// a pause before a scene that does not load progress itself keeps the stored progress
		Restart();
		NewDataManager(false).SendMessage("OnApplicationPause");
		Restart();
		Assert.Equal("tutorial1", NewDataManager().State.mechanics["scenario"]);
	}

	[Fact]
	public void GameDataWhoseChecksumNoLongerMatchesIsRefused() {
		NewDataManager();
		Assert.True(DataManager.WriteToGameData("<coins>10</coins>", "wallet"));
		Assert.Equal("<coins>10</coins>", DataManager.ReadFromGameData("wallet"));
		// A value with a newline must come back unchanged.
		Assert.True(DataManager.WriteToGameData("<coins>10</coins>\n<coins>20</coins>", "wallets"));
		Assert.Equal("<coins>10</coins>\n<coins>20</coins>", DataManager.ReadFromGameData("wallets"));
		Assert.True(DataManager.WriteToGameData("<coins>10</coins>\n<coins>20</coins>", "download", false));	// a cached download
		Assert.Equal("<coins>10</coins>\n<coins>20</coins>", DataManager.ReadFromGameData("download", false));

		string path = Path.Combine(DataFolder, "GameData", "wallet");
		// The edit changes the stored content, so the read below returns "" rather than the edited
		// value.
		File.WriteAllText(path, File.ReadAllText(path).Replace("10", "9999"));
		Assert.Equal("", DataManager.ReadFromGameData("wallet"));
	}
}
