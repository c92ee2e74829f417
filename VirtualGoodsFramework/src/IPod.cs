/*
 * Hides its renderer and removes itself on Awake; its interaction handler switches between the
 * device media player and the game's own music, stopping one whenever it starts the other.
 */
using UnityEngine;

public class IPod : MonoBehaviour {
	public string[] playlistNames;

    private static MediaPlayerPlaylist playlist = null;

    private void Awake() {
        renderer.enabled = false;
        Destroy(this);
    }

    void ObjectInteracted() {
        HandleIPod();
    }
    private void HandleIPod() {
        bool isMusicPlaying = GameManager.IsMusicPlaying;
        bool mediaPlayerIsPlaying = MediaPlayerBinding.isPlaying();

        // Device playback wins: when it is running it is stopped and game music fades back in,
        // regardless of the game music flag.
        if (mediaPlayerIsPlaying) {
            MediaPlayerBinding.stop();
            GameManager.FadeMusicIn();
        } else if (playlist != null && isMusicPlaying) {
            MediaPlayerBinding.playPlaylist(playlist.playlistId);
            GameManager.StopMusic();
        } else if (isMusicPlaying) {
            MediaPlayerBinding.showMediaPicker();
            GameManager.StopMusic();
        } else {
            GameManager.FadeMusicIn();
        }
    }
}
