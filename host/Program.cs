// The start: does the engine's part for the game's first scene, runs frames until the game asks for the world map,
// then quits as the player would (quit handlers save). Arguments: [data folder (default ./data)] [Resources folder]
// [news feed address, e.g. file:///tmp/news.xml or a loopback http address].
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Application.SetDataFolder(args.Length > 0 ? args[0] : "data");
		if (args.Length > 1) Resources.Folder = args[1];
		if (Resources.Folder == null) {
			System.Console.Error.WriteLine("no VirtualGoodsFramework/Resources found; give the Resources folder as the second argument");
			return 2;
		}
		System.Console.WriteLine("data folder: " + Application.persistentDataPath + ", resources: " + Resources.Folder);

		string asked = null;
		Application.OnLevelLoadRequested += name => asked = name;
		Bootstrapper boot = FirstScene.Build(args.Length > 2 ? args[2] : null);

		// what the loading screen and the popup show
		SpriteText screen = boot.loadingScreen.loadingText;
		SpriteText popup = GameObject.FindGameObjectWithTag("UI-Popup").GetComponent<PopupUIController>().messageText;
		string shown = "", message = "";
		// frames on the real clock, as the engine runs them: a frame's time passes before the next frame
		EngineLoop.RunUntil(() => {
			System.Threading.Thread.Sleep((int)(EngineLoop.DeltaTime * 1000f));
			if (screen.Text != shown) System.Console.WriteLine("[Screen] " + (shown = screen.Text));
			if (popup.Text != message) System.Console.WriteLine("[Popup] " + (message = popup.Text));
			return asked == "world" || message.Length > 0;
		}, 60f);

		bool world = asked == "world";
		if (world) {
			GameManager gm = GameManager.instance;
			System.Console.WriteLine("player: level " + gm.Level + ", xp " + gm.XP + ", coins " + gm.Currency + ", muffins " + gm.Muffins + ", stars " + gm.Stars);
			if (RSSFeedReader.instance.HasData)
				foreach (RSSFeedReader.FeedItem item in RSSFeedReader.instance.FeedItems) System.Console.WriteLine("[News] " + item.title);
		}
		Application.Quit();
		System.Console.WriteLine(world ? "boot done: the game asked for level world; progress saved in " + Application.persistentDataPath : "boot stopped before level world");
		return world ? 0 : 1;
	}
}
