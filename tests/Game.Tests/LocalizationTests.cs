using System;
using UnityEngine;
using Xunit;

public class LocalizationTests : EngineTest {

	[Fact]
	public void TheQuitButtonAsksInEnglishForALanguageWithNoStringsAndYesHeadsForTheWorld() {
		FirstScene.Build();
		LocalizationManager.instance.language = "fr";
		QuitToWorldButton quit = Add<QuitToWorldButton>("QuitToWorld");
		string asked = null;
		Action<string> onAsk = name => asked = name;
		Application.OnLevelLoadRequested += onAsk;
		try {
			quit.ButtonPushed();
			PopupUIController popup = GameObject.FindGameObjectWithTag("UI-Popup").GetComponent<PopupUIController>();
			Assert.Equal("Leave the hospital and go back to the world map? Today's progress will be lost.", popup.messageText.Text);
			Assert.Equal("en", LocalizationManager.instance.Language);
			Assert.True(popup.yesButton.gameObject.active);

			popup.SendMessage("OnYesButtonPressed");
			Assert.Equal("loading-world-in", asked);
			Assert.Equal("world", LoadLevelChainer.instance.NextLevel);
		} finally {
			Application.OnLevelLoadRequested -= onAsk;
		}
	}

	[Fact]
	public void IntEnumAndStringKeysGiveTheFilesTextAndAKeyTheFileLacksGivesItsName() {
		LocalizationManager lm = Add<LocalizationManager>("Localization");
		Assert.Equal("Contacting the store...", lm.Get(597));
		Assert.Equal("Contacting the store...", lm.Get(LocalizedTags.Text.T_UI_PURCHASE_IN_PROGRESS));
		Assert.Equal("Day Over", lm.Get("ui.EndOfDay.title"));

		Assert.Equal("T_ASGN_CRAZYGUY_4", lm.Get(LocalizedTags.Text.T_ASGN_CRAZYGUY_4));
		Assert.Equal("T_ASGN_CRAZYGUY_4", lm.Get(556));
		Assert.Equal("99999", lm.Get(99999));
		Assert.Equal("ui.EndOfDay.nothing", lm.Get("ui.EndOfDay.nothing"));
	}
}
