/*
 * Drives the title, avatar and skill screens through the messages their buttons send, checking
 * what each screen shows and that the choice is still there after a Restart and a fresh world
 * boot. Each test boots the world, grants goods or levels, builds the screen with Add, steps it,
 * then deactivates its GameObject to close it before restarting.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// Profile jobs: choose a title, choose an avatar, spend skill points.
public class ProfileTests : EngineTest {

	/// <summary>
	/// Grants one unit of the named good; owning it is what lets the screens below offer that title
	/// or avatar.
	/// </summary>
	static void Own(string id) { VirtualGoodsManager.instance.FindGoodByName(id).Give(1); }

	static TitleSelectionController OpenTitles() {
		// Gives the screen its own text objects for the title, its shadow and the description,
		// which the assertions then read.
		return Add<TitleSelectionController>("Titles", s => {
			s.titleText = new GameObject("Title").AddComponent<SpriteText>();
			s.titleShadowText = new GameObject("Shadow").AddComponent<SpriteText>();
			s.descriptionText = new GameObject("Description").AddComponent<SpriteText>();
		});
	}

	[Fact]
	public void TheTitleScreenCyclesTheOwnedTitlesAndKeepsTheChoice() {
		WorldScene.Boot(1);
		Own("title_surgeon");	// "Master Chef" is not owned
		TitleSelectionController screen = OpenTitles();
		// The owned titles here are Intern and Surgeon, so Next moves from Intern to Surgeon and
		// back again.
		screen.SendMessage("OnNextTitle");
		Assert.Equal("Surgeon", screen.titleText.Text);
		screen.SendMessage("OnNextTitle");
		Assert.Equal("Intern", screen.titleText.Text);	// wrapped
		screen.SendMessage("OnPreviousTitle");
		Assert.Equal("Surgeon", screen.titleText.Text);
		screen.gameObject.active = false;	// closed
		Assert.Equal("Surgeon", GameManager.instance.DoctorTitle);

		Application.Quit();
		Restart();
		WorldScene.Boot(1);
		Assert.Equal("Surgeon", OpenTitles().titleText.Text);
	}

	[Fact]
	public void TheAvatarScreenShowsOnlyOwnedAvatarsAndSavesTheChoice() {
		WorldScene.Boot(3);
		Own("doctor-male-whiteskin-brownhair");	// the dark-haired doctor is not owned
		PackedSprite sprite = new GameObject("Avatar").AddComponent<PackedSprite>();
		sprite.animations = new UVAnimation[] { new UVAnimation("doctor-female-whiteskin-blondehair", 1, 15),
			new UVAnimation("doctor-male-darkskin-blackhair", 1, 15), new UVAnimation("doctor-male-whiteskin-brownhair", 1, 15) };
		AvatarSelectionController screen = Add<AvatarSelectionController>("Avatars", s => s.avatarSprite = sprite);
		// Index 1 is the avatar that is not owned, so Next goes from 0 to 2, wraps back to 0, and
		// Previous goes back to 2.
		Assert.Equal(0, sprite.CurAnimIndex);
		screen.SendMessage("OnNextAvatar");
		Assert.Equal(2, sprite.CurAnimIndex);
		screen.SendMessage("OnNextAvatar");
		Assert.Equal(0, sprite.CurAnimIndex);
		screen.SendMessage("OnPreviousAvatar");
		Assert.Equal(2, sprite.CurAnimIndex);
		screen.gameObject.active = false;	// closed

		Restart();
		WorldScene.Boot(3);
		// The avatar chosen before closing is what the fresh boot reports as current.
		Assert.Equal("doctor-male-whiteskin-brownhair", AvatarManager.CurrentDoctorAvatar());
	}

	[Fact]
	public void SkillPointsSpentAreSavedWhenTheScreenCloses() {
		WorldScene.Boot(1);
		GameManager.instance.LevelUp(2);	// 2 points a level
		SkillSelectionController screen = Add<SkillSelectionController>("Skills", s => {
			// Fills every public SpriteText field, so each counter the screen writes to exists.
			foreach (FieldInfo f in typeof(SkillSelectionController).GetFields())
				if (f.FieldType == typeof(SpriteText)) f.SetValue(s, new GameObject(f.Name).AddComponent<SpriteText>());
		});
		Assert.Equal("4", screen.remainingPointsText.Text);
		// Four increases use all 4 points (walk 4). The decrease gives one back (walk 3, 1 left),
		// and the checkup increase spends it, leaving 0.
		for (int i = 0; i < 5; i++) screen.SendMessage("OnDoctorWalkSpeedIncreased");	// the fifth finds none left
		screen.SendMessage("OnDoctorWalkSpeedDecreased");
		screen.SendMessage("OnCheckupSpeedIncreased");
		Assert.Equal("0", screen.remainingPointsText.Text);
		Assert.Equal("3", screen.doctorWalkSpeedText.Text);
		Assert.Equal("1", screen.checkupSpeedText.Text);
		Assert.Equal(0, SkillManager.Recall(SkillManager.SKILL_DOCTOR_WALK));	// nothing kept while open
		screen.gameObject.active = false;	// closed

		Restart();
		WorldScene.Boot(1);
		// The points and both skill levels are only read back after the restart.
		Assert.Equal(0, SkillManager.Recall(SkillManager.SKILL_POINTS_REMAIN));
		Assert.Equal(3, SkillManager.Recall(SkillManager.SKILL_DOCTOR_WALK));
		Assert.Equal(1, SkillManager.Recall(SkillManager.SKILL_CHECKUP));
	}
}
