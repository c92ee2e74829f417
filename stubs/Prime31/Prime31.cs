// Stands in for the Prime31 Flurry (Android), Etcetera (Android rating prompt), GameCenter (iOS) and MediaPlayer (iOS)
// plug-ins: each call is logged; nothing is shown and no music of the device plays.
using System.Collections;
using UnityEngine;

public static class FlurryAndroid
{
	public static void logEvent(string eventName, Hashtable parameters) { Debug.Log("FlurryAndroid: event " + eventName); }
	public static void onEndSession() { Debug.Log("FlurryAndroid: end session"); }
}

public static class EtceteraAndroid
{
	public static void askForReview(int launchCount, int days, int hoursBetweenPrompts, string title, string message, string appPackageName, bool test)
	{
		Debug.Log("EtceteraAndroid: ask for review '" + title + "' (no prompt shown)");
	}
}

public enum GameCenterLeaderboardTimeScope { AllTime }

public static class GameCenterBinding
{
	public static void showAchievements() { Debug.Log("GameCenterBinding: show achievements (nothing shown)"); }
	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Debug.Log("GameCenterBinding: show leaderboard " + timeScope + " (nothing shown)");
	}
}

public class MediaPlayerPlaylist
{
	public string playlistId = "";
}

public static class MediaPlayerBinding
{
	public static bool isPlaying() { return false; }
	public static void stop() { Debug.Log("MediaPlayerBinding: stop"); }
	public static void playPlaylist(string playlistId) { Debug.Log("MediaPlayerBinding: play playlist " + playlistId + " (nothing plays)"); }
	public static void showMediaPicker() { Debug.Log("MediaPlayerBinding: show media picker (nothing shown)"); }
}
