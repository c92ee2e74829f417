using UnityEngine;
using Xunit;

// Job: leave the hospital for the world map, by the quit button or the device's back key, after a Yes/No question.
public class LeaveHospitalTests : EngineTest {

	// The hospital with its quit button, the back-key watcher and the shared popup (tag UI-Popup).
	static PopupUIController Hospital(out QuitToWorldButton quit) {
		PopupUIController popup = null;
		QuitToWorldButton q = null;
		HospitalScene.Build(Def.HealingCenterType.DoctorsOffice, "doctorsoffice", p => {
			popup = FirstScene.Popup((name, parent) => p.Add(name, parent));
			q = p.Add("Button-Quit", p.UI).AddComponent<QuitToWorldButton>();
			p.Add("AndroidInputManager").AddComponent<AndroidInputManager>();
		});
		quit = q;
		EngineLoop.RunFrames(2);
		return popup;
	}

	[Fact]
	public void TheQuitButtonAsksAndYesTakesThePlayerToTheWorldMap() {
		QuitToWorldButton quit;
		PopupUIController popup = Hospital(out quit);

		quit.ButtonPushed();
		Assert.StartsWith("Leave the hospital", popup.messageText.Text);
		Assert.True(popup.yesButton.gameObject.active);
		popup.SendMessage("OnYesButtonPressed");
		EngineLoop.RunFrames(2);
		Assert.Equal("loading-world-in", Application.loadedLevelName);
		Assert.Equal("world", LoadLevelChainer.instance.NextLevel);
	}

	[Fact]
	public void TheBackKeyAsksTooAndNoKeepsThePlayerInTheHospital() {
		QuitToWorldButton quit;
		PopupUIController popup = Hospital(out quit);

		Input.SetKeyDown(KeyCode.Escape);
		EngineLoop.Step();
		Assert.Equal(popup.panel, popup.panelManager.CurrentPanel);
		Assert.True(popup.noButton.gameObject.active);
		popup.SendMessage("OnNoButtonPressed");
		popup.SendMessage("OnYesButtonPressed");	// a later Yes of another question is not this one's
		EngineLoop.RunFrames(2);
		Assert.Equal("", Application.loadedLevelName);
		Assert.NotNull(HospitalManager.instance);
	}
}
