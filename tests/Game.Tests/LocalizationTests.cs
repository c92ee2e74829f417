using Xunit;

// The rules every screen's text rests on (the screens' own tests check the texts they show).
public class LocalizationTests : EngineTest {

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

	[Fact]
	public void ALanguageWithNoStringsFileFallsBackToEnglish() {
		LocalizationManager lm = Add<LocalizationManager>("Localization", l => l.language = "fr");
		Assert.Equal("Leave the hospital and go back to the world map? Today's progress will be lost.", lm.Get(719));
		Assert.Equal("en", lm.Language);
	}
}
