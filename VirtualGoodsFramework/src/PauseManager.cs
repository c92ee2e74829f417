using UnityEngine;

/// <summary>
/// pause game behaviour and fires off delegates so custom things can run... this is cross-platform to
/// make sure it works consistently everywhere
/// </summary>
public class PauseManager : MonoBehaviour {

    /// <summary>
    /// whether the game is currently paused or not
    /// </summary>
    private bool paused;

    /// <summary>
    /// singleton instance requester
    /// </summary>
    static private PauseManager _instance;

    /// <summary>
    /// whether an init warning has been issued or not
    /// </summary>
    static private bool warned;

    /// <summary>
    /// simple singleton getter method... lazy loads to see if the game is already paused
    /// </summary>
    public static PauseManager instance {
        get {
            if (_instance == null) {
                // Lookup order is an existing component in the scene, then a new one on the main
                // camera. The result is cached.
                _instance = FindObjectOfType(typeof(PauseManager)) as PauseManager;
                if (_instance == null && Camera.main != null) {
                    if (Application.isEditor) {
                        Debug.Log("creating PauseManager on main camera");
                    }
                    _instance = Camera.main.gameObject.AddComponent(typeof(PauseManager)) as PauseManager;
                } 

                // With no instance and no main camera the error is logged only once per run. The
                // getter returns null and searches again on the next call.
                if (_instance == null && warned == false) {
                    warned = true;
                    Debug.LogError("unable to locate PauseManager in scene");
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// handler for PauseManager delegates
    /// </summary>
    public delegate void PauseManagerHandler(PauseManager manager);

    /// <summary>
    /// whether the UI should be shown or not... the game can be paused but the UI still shown, necessary on mobile for the native webpage to show while
    /// the game is paused
    /// </summary>
    private bool showUI = true;

    /// <summary>
    /// handler to fire when the game is paused
    /// </summary>
    public static event PauseManagerHandler OnPaused;

    /// <summary>
    /// handler to fire when the game is resumed
    /// </summary>
    public static event PauseManagerHandler OnResumed;

    /// <summary>
    /// getter to determine if the ui should be shown or not
    /// </summary>
    public bool ShowUI {
        get {
            return showUI;
        }
    }

    /// <summary>
    /// pause the game and set whether the UI should show or not
    /// </summary>
    public void Pause(bool pause, bool showUI) {
        // check to see if the game is paused already
        if (pause == paused) {
            // An unchanged state returns here, so no event fires and showUI is left unchanged.
            return;
        }
        // setup the manager with whether it is paused and if to show ui
        paused = pause;
        // showUI only changes together with a real pause or resume.
        this.showUI = showUI;
        // Resuming always sets the time scale to 1, not to whatever scale was in use before the
        // pause.
        if (paused) {
            // pause the game, fire off the paused delgate if it is not null
            Time.timeScale = 0;
            // The events are static, so every subscriber hears every PauseManager. With no
            // subscribers the event is null.
            if (OnPaused != null) {
                OnPaused(this);
            }
        } else {
            // resume the game, fire off the resumed delegate if it is not null
            Time.timeScale = 1f;
            if (OnResumed != null) {
                OnResumed(this);
            }
        }
    }

    /// <summary>
    /// toggle the paused state of the game without changing the UI
    /// </summary>
    public void Pause(bool pause) {
        // This overload always shows the UI.
        Pause(pause, true);
    }

    /// <summary>
    /// getter to return true when in a paused state
    /// </summary>
    public bool IsPaused {
        get {
            return paused;
        }
    }
}
