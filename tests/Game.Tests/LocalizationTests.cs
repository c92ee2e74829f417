/*
 * Checks LocalizationManager lookups by tag or string key. Known keys give the strings file's
 * text, unknown ones give the tag's own name, and a language with no strings file falls back to
 * English.
 */
using Xunit;

// The rules every screen's text rests on (the screens' own tests check the texts they show).
public class LocalizationTests : EngineTest {

	[Fact]
	public void ATagAndAStringKeyGiveTheFilesTextAndAKeyTheFileLacksGivesItsName() {
		LocalizationManager lm = Add<LocalizationManager>("Localization");
		Assert.Equal("Contacting the store...", lm.Get(LocalizedTags.Text.T_UI_PURCHASE_IN_PROGRESS));
		Assert.Equal("Day Over", lm.Get("ui.EndOfDay.title"));
		// A tag that the English file lacks comes back as its own name rather than as empty text.
		Assert.Equal("T_ASGN_CRAZYGUY_4", lm.Get(LocalizedTags.Text.T_ASGN_CRAZYGUY_4));
	}

	[Fact]
	public void ALanguageWithNoStringsFileFallsBackToEnglish() {
		LocalizationManager lm = Add<LocalizationManager>("Localization", l => l.language = "fr");
		Assert.Equal("Leave the hospital and go back to the world map? Today's progress will be lost.", lm.Get(LocalizedTags.T_UI_EXIT_HOSPITAL_CONFIRM));
		Assert.Equal("en", lm.Language);
	}
}
