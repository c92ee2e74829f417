/*
 * Runs an in-game debug console drawn with Unity's immediate-mode GUI. Text typed into its field,
 * or into the touch keyboard on mobile, is split on spaces; the first word is looked up
 * case-insensitively in a command table, and the matching callback receives the remaining words
 * lower-cased. Log entries are kept in a list and rebuilt into one display string that shows at
 * most the last maxLinesForDisplay entries, and a second mode lists registered WatchVar objects
 * with their live values. Open state, window position and the slide animation sit in static
 * fields, so Update advances the slide and OnGUI draws from it, and WatchVar subclasses add
 * themselves to the console as they are constructed.
 */
using System;
using System.Text;
using System.Collections;

using UnityEngine;

/// <summary>
/// An In-Game Debug Console for Unity3D
/// </summary>

public class Console : MonoBehaviour
{
    /// <summary>
    /// Signature every command callback takes; args hold the words after the command name, already
    /// lower-cased, and the array is empty when only the name was typed.
    /// </summary>
    public delegate void DebugCommand(params string[] args);
    /// <summary>
    /// Passed to GUI.Window, GUI.FocusWindow and GUI.BringWindowToFront, so all three act on the
    /// same window.
    /// </summary>
    private const int WINDOW_ID = -1111;


    public enum MessageTypes
    {
        Normal,
        Error,
        Warning
    }
	
	public enum Mode
	{
		Log,
		WatchVars
	}
	
	
	
	public GUISkin skin;
	
	public bool enabledForDebug;
	public bool displayEnterButton;

    /// <summary>
    /// Only the newest this many entries are rendered; older ones stay in logList and are never
    /// dropped.
    /// </summary>
    public int maxLinesForDisplay = 500;

    public bool enableSmoothDisplay = true;
    public float slideSpeed = 1.0f;

    public bool keyboardOnlyOnMobile = true;

    public string title = "Command Console";

    /// <summary>
    /// Reference layout size: OnGUI scales everything by Screen.height over the vertical value, and
    /// the window is this wide and a third of this tall.
    /// </summary>
    public float nativeHorizontalResolution = 480;
    public float nativeVerticalResolution = 320;

    public bool closeAfterOneCommand = false;

    public bool autoDestroyAfterClosed = false;

    // cheats are automatically on in debug builds, else a pass command is needed
    private bool cheatsEnabled = false; 

    /// <summary>
    /// Set only by its own unlock command and checked only by the phload command.
    /// </summary>
    private bool playHavenInternalEnabled = false;

	private Mode mode = Mode.Log;

    /// <summary>
    /// Last evaluated input that did not start with '.', replayed by the "." command.
    /// </summary>
    private string lastCommand = string.Empty;

    /// <summary>
    /// Static so the static IsOpen setter can read the window's current y as the start of a new
    /// slide.
    /// </summary>
    private static Rect windowRect;

    /// <summary>
    /// Keys are lower-cased command names; Hashtable.Add throws on a duplicate key, so each name
    /// can be registered only once until it is unregistered.
    /// </summary>
    private Hashtable cmdTable = new Hashtable();
    /// <summary>
    /// Keyed by the exact, case-sensitive name given at registration; values are WatchVar objects.
    /// </summary>
    private Hashtable watchVarTable = new Hashtable();

    private ArrayList logList = new ArrayList();
    private StringBuilder displayString = new StringBuilder();

    private static string inputString = string.Empty;

    private static bool isSmoothDisplay;

    /// <summary>
    /// closedY is negative, which puts the window above the top edge, while openedY is 0; fromY and
    /// destY are the ends of the current slide and currentY is where OnGUI places the window.
    /// </summary>
    private static float closedY;
    private static float openedY;
    private static float currentY;
    private static float fromY;
    private static float destY;

    private static bool isMobilePlatform;

    private static bool isKeyboardOnly;

    private static TouchScreenKeyboard keyboard;

    private Vector3 scaleVector;

    private static bool isOpen = false;
    /// <summary>
    /// True while a slide is running; OnGUI keeps drawing during it even after closing, so the
    /// closing slide can be seen.
    /// </summary>
    static private bool doLerp;
    private static float startTime;
    private float currTime;

    /// <summary>
    /// Listener volume saved by mute so that "mute off" can restore it.
    /// </summary>
    private float volume;

    private Vector2 logScrollPos = Vector2.zero;
	private Vector2 watchVarsScrollPos = Vector2.zero;
    private static Console _instance = null;

    /// <summary>
    /// Returns the cached console, otherwise looks for one already in the scene, otherwise creates
    /// a GameObject named "Console" with this component and searches again, so static callers
    /// always get a console.
    /// </summary>
    public static Console Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Console)) as Console;

                if (_instance == null)
                {
                    GameObject console = new GameObject();
                    console.AddComponent(typeof(Console));
                    console.name = "Console";

                    _instance = FindObjectOfType(typeof(Console)) as Console;
                }
            }

            return _instance;
        }
    }

    void Awake()
    {
        // Destroy takes effect only after the current frame, so the rest of Awake still runs in
        // non-debug builds.
        if (!Debug.isDebugBuild)
        {
            // makes it like it not here
            Destroy(gameObject);
        }

        _instance = this;

        isKeyboardOnly = keyboardOnlyOnMobile;

        isMobilePlatform = Application.platform == RuntimePlatform.IPhonePlayer
                           || Application.platform == RuntimePlatform.Android;

        cheatsEnabled = Debug.isDebugBuild;

        isSmoothDisplay = enableSmoothDisplay;

        // Integer division of the screen height: at 320 pixels high, closedY is -80.
        closedY = -Screen.height / 4;

        windowRect = new Rect(0, closedY, nativeHorizontalResolution, nativeVerticalResolution / 3);

        openedY = 0;

        // With smooth display the window starts closed and waits for a slide; without it, the
        // window sits at the open position and the component stays enabled only in the editor or
        // web player, and is enabled again by the gesture handler.
        if (isSmoothDisplay)
        {
            currentY = closedY;
            destY = currentY;
        }
        else
        {
            currentY = openedY;

            enabled = (Application.isEditor || Application.isWebPlayer);
        }

        // Uniform scale taken from the height only: a 640-pixel-high screen with the default 320
        // gives a factor of 2 on x and y.
        scaleVector = new Vector3(Screen.height / nativeVerticalResolution, Screen.height / nativeVerticalResolution, 1);

        RegisterCommandCallback("close", CMDClose);
        RegisterCommandCallback("clear", CMDClear);
        RegisterCommandCallback("quit", CMDQuit);
        RegisterCommandCallback("mute", CMDMute);
        RegisterCommandCallback("award", CMDAward);
        RegisterCommandCallback("clean", CMDClean);
        RegisterCommandCallback("world", CMDWorld);
        RegisterCommandCallback("reload", CMDReload);
        RegisterCommandCallback("multiply", CMDMultiply);
        RegisterCommandCallback("wr", CMDWaitingRoom);
        RegisterCommandCallback("spawn", CMDSpawn);
        RegisterCommandCallback("despawn", CMDDeSpawn);
        RegisterCommandCallback("clock", CMDClock);
        // "x" is a second name for the close command.
        RegisterCommandCallback("x", CMDClose);
        RegisterCommandCallback("poof", CMDPoof);
        RegisterCommandCallback("xcache", CMDResetCache);
        RegisterCommandCallback("free", CMDFree);
        RegisterCommandCallback("skillreset", CMDSkillReset);
        RegisterCommandCallback("resethc", CMDResetHC);

        // "." replays lastCommand.
        RegisterCommandCallback(".", CMDLastCommand);
		
		// enable command
		RegisterCommandCallback("CHEAT_CODE_PLACEHOLDER", CMDEnableCheats);

        RegisterCommandCallback("__playhav3n__", CMDEnablePlayHavenInternal);

        RegisterCommandCallback("phload", CMDPHLoad);

        // Unsubscribed in OnDestroy so the static event stops calling into a destroyed console.
        InteractionInputManager.OnOneHoldTwoDoubleTap += HandleInteractionInputManagerOnOneHoldTwoDoubleTap;
    }

    void OnDestroy()
    {
        InteractionInputManager.OnOneHoldTwoDoubleTap -= HandleInteractionInputManagerOnOneHoldTwoDoubleTap;
    }

    /// <summary>
    /// Opens only when closed, first re-enabling the component in the modes where CMDClose or Awake
    /// may have disabled it, because a disabled behaviour gets no Update or OnGUI calls.
    /// </summary>
    private void HandleInteractionInputManagerOnOneHoldTwoDoubleTap(int count)
    {
        if (!IsOpen)
        {
            if (!enableSmoothDisplay || (isKeyboardOnly && isMobilePlatform))
            {
                enabled = true;
            }

            Open();
        }
    }

    /// <summary>
    /// The setter clears pending input and, with smooth display, starts a slide from the window's
    /// current y toward the open or closed y, so reversing in mid-slide starts from where the
    /// window is. In mobile keyboard mode, opening also shows the touch keyboard.
    /// </summary>
    public static bool IsOpen
    {
        set
        {
            isOpen = value;

            // reset this post toggle
            inputString = string.Empty;

            if (isSmoothDisplay)
            {
                fromY = windowRect.y;

                if (isOpen)
                {
                    destY = openedY;
                }
                else
                {
                    destY = closedY;
                }

                doLerp = true;
                startTime = Time.time;
            }

            if (value && isKeyboardOnly && isMobilePlatform)
            {
                keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.ASCIICapable, false);
            }
        }

        get
        {
            return isOpen;
        }
    }

    public void Open()
    {
        if (!IsOpen)
        {
            IsOpen = true;
        }
    }

    void Update()
    {
        // if using keyboard only on mobile then show keyboard and disable keyboard processing
        // destroy and set to null for continual get called

        if (isKeyboardOnly && isMobilePlatform)
        {
            // The keyboard reference is cleared after its text is evaluated, so a finished
            // keyboard is handled once; in this mode the key handling and slide code below never
            // run.
            if (keyboard != null && keyboard.done)
            {
                EvalInputString(keyboard.text);

                keyboard = null;
            }
        }
        else
        {
            // check for open console command
            if (isOpen && Input.GetKeyDown(KeyCode.Return))
            {
                EvalInputString(inputString);

                inputString = string.Empty;
            }

            // hot key open console command
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                // Shift together with the back-quote key toggles the console.
                if (Input.GetKeyDown(KeyCode.BackQuote))
                {
                    IsOpen = !IsOpen;
                }
            }

            if (doLerp)
            {
                // Normalised slide progress: with slideSpeed 2, a quarter second after the start
                // currTime is 0.5 and the window is halfway. Mathf.Lerp clamps t to 0..1, so once
                // past 1 the window rests at destY, the slide stops, and a closed console is
                // destroyed if autoDestroyAfterClosed is set.
                currTime = (Time.time - startTime) * slideSpeed;

                currentY = Mathf.Lerp(fromY, destY, currTime);

                if (currTime > 1.0f)
                {
                    doLerp = false;

                    if (!IsOpen && autoDestroyAfterClosed)
                    {
                        UnityEngine.Object.Destroy(gameObject);
                    }
                }
            }
        }
    }

    void OnGUI()
    {
        // Drawn while open outside mobile keyboard mode, or during any slide; in mobile keyboard
        // mode only the slide itself is drawn.
        if (((isKeyboardOnly && isMobilePlatform) == false && isOpen) || doLerp)
        {
            if (skin)
            {
                GUI.skin = skin;
            }

            // Scales all GUI coordinates, so windowRect and currentY are in native-resolution
            // units.
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scaleVector);

            // Reset every frame from currentY, so the slide decides the y each frame even though
            // GUI.Window may return a dragged rect.
            windowRect.x = 0;
            windowRect.y = currentY;

            windowRect = GUI.Window(WINDOW_ID, windowRect, MainWindow, title);

            GUI.BringWindowToFront(WINDOW_ID);
        }
    }

    /// <summary>
    /// Window callback that draws either the log view with its input field or the watch-variable
    /// list, depending on mode.
    /// </summary>
    private void MainWindow(int windowID)
    {
        GUI.FocusWindow(WINDOW_ID);

        if (mode == Mode.Log)
        {
            // Focuses the control given this name further down with SetNextControlName, so typing
            // always goes to the input field.
            GUI.FocusControl("CommandInputField");

            GUILayout.BeginHorizontal();

            GUILayout.BeginVertical();

            logScrollPos = GUILayout.BeginScrollView(logScrollPos);

            GUILayout.TextArea(displayString.ToString(), GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));

            GUILayout.EndScrollView();

            GUILayout.BeginHorizontal();

            GUI.SetNextControlName("CommandInputField");

            inputString = GUILayout.TextField(inputString);

            if (displayEnterButton)
            {
                if (GUILayout.Button("Enter", GUILayout.Width(70), GUILayout.Height(20)))
                {
                    EvalInputString(inputString);
                    inputString = string.Empty;
                }
            }

            GUILayout.EndHorizontal();
			
			// The switch to the watch view appears only when enabledForDebug is set.
			if ( enabledForDebug )
			{
				if (GUILayout.Button("Watch", GUILayout.Width(95), GUILayout.Height(20)))
				{
					mode = Mode.WatchVars;
				}
			}

            GUILayout.EndVertical();

            GUILayout.EndHorizontal();
        }
        else if (mode == Mode.WatchVars)
        {
			GUILayout.BeginHorizontal();
			
			GUILayout.Space(5);
			
			GUILayout.BeginVertical();

			GUILayout.Space(5);	// Dodge the TitleBar
			
			GUILayout.Label( "Watched Vars:" );
			
			watchVarsScrollPos = GUILayout.BeginScrollView(watchVarsScrollPos);
			// Each row calls GetValue every GUI pass, so the values shown are the current ones.
			foreach (string varName in watchVarTable.Keys)
			{
				GUILayout.Space(2);
				GUILayout.BeginHorizontal();
				GUILayout.Label(((WatchVar)watchVarTable[varName]).Name);
				GUILayout.FlexibleSpace();
				GUILayout.Label(((WatchVar)watchVarTable[varName]).GetValue().ToString());
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			}
			GUILayout.EndScrollView();
			
			GUILayout.Space(2);
			if (GUILayout.Button("Log", GUILayout.Width(95), GUILayout.Height(20)))
			{
				mode = Mode.Log;
			}
		
			GUILayout.EndVertical();
			
			GUILayout.EndHorizontal();
        }

        GUI.DragWindow();
    }

    /// <summary>
    /// The static helpers go through Instance, so logging creates a console if none exists.
    /// </summary>
    static public void Log(string text)
    {
        Instance.LogMessage(text);
    }

    /// <summary>
    /// Appends, rebuilds the whole display string, then pushes the scroll position past the end so
    /// the view shows the newest line.
    /// </summary>
    public void LogMessage(string text)
    {
        this.logList.Add(text);

        this.UpdateDisplayString();

        // set scroll position to bottom to automatically scroll
        logScrollPos = new Vector2(logScrollPos.x, 5000.0f);
    }

    static public void Clear()
    {
        Instance.ClearLog();
    }

    public void ClearLog()
    {
        this.logList.Clear();

        this.UpdateDisplayString();
    }

    static public void RegisterCommand(string commandString, DebugCommand commandCallback)
    {
        Instance.RegisterCommandCallback(commandString, commandCallback);
    }

    public void RegisterCommandCallback(string commandString, DebugCommand commandCallback)
    {
        // The name is lower-cased so that it matches the lower-cased lookup in EvalInputString.
        this.cmdTable.Add(commandString.ToLower(), new DebugCommand(commandCallback));
    }

    static public void UnRegisterCommand(string commandString)
    {
        Instance.UnRegisterCommandCallback(commandString);
    }

    /// <summary>
    /// Does nothing when the name is not registered.
    /// </summary>
    public void UnRegisterCommandCallback(string commandString)
    {
        if (this.cmdTable.ContainsKey(commandString.ToLower()))
        {
            this.cmdTable.Remove(commandString.ToLower());
        }
    }
	
	static public void RegisterWatchVar(string name, WatchVar watchVar)
    {
		Instance.AddWatchVarToTable(name, watchVar);
    }
	
	public void AddWatchVarToTable(string name, WatchVar watchVar)
    {
        // Hashtable.Add throws if the name is already present.
        this.watchVarTable.Add(name, watchVar);
    }

    static public void UnRegisterWatchVar(string name)
    {
        Instance.RemoveWatchVarFromTable(name);
    }
	
	public void RemoveWatchVarFromTable(string name)
    {
        if (this.watchVarTable.ContainsKey(name))
        {
            this.watchVarTable.Remove(name);
        }
    }

    /// <summary>
    /// Rebuilds the text from logList, each entry prefixed with "&gt;&gt; ". With 520 entries and a
    /// maximum of 500, the loop starts at 20 and renders entries 20 through 519.
    /// </summary>
    private void UpdateDisplayString()
    {
        // clear stringbuilder
        this.displayString.Remove(0, displayString.Length);

        if (this.logList.Count > maxLinesForDisplay)
        {
            for (int i = (this.logList.Count - this.maxLinesForDisplay); i < this.logList.Count; i++)
            {
                this.displayString.AppendLine(">> " + this.logList[i]);
            }
        }
        else
        {
            for (int i = 0, l = this.logList.Count; i < l; i++)
            {
                this.displayString.AppendLine(">> " + this.logList[i]);
            }
        }
    }

    private void EvalInputString(string inputString)
    {
        // Inputs starting with '.' are not saved, so "." replays the previous real command instead
        // of itself.
        if (inputString.StartsWith(".") == false)
        {
            lastCommand = inputString;
        }

        // "/?" logs every registered command name and stops without running anything.
        if (inputString.ToLower() == "/?")
        {
            Log("Command List: ");

            foreach (string command in this.cmdTable.Keys)
            {
                Log(command);
            }

            Log("End Of Command List");

            return;
        }

        // parse for a single space
        string[] commandBuffer = inputString.Split(new string[] { " " }, StringSplitOptions.None);

        string[] commandArgs = new string[commandBuffer.Length - 1];

        for (int i = 0; i < commandArgs.Length; i++)
        {
            commandArgs[i] = commandBuffer[i + 1].ToLower();
        }

        if (this.cmdTable.ContainsKey(commandBuffer[0].ToLower()))
        {
            // Known commands are echoed to the log before they run.
            Log(inputString);

            ((DebugCommand)this.cmdTable[commandBuffer[0].ToLower()])(commandArgs);

            if (closeAfterOneCommand)
            {
                CMDClose();
            }
        }
        else
        {
            Log("*** Unknown Command ***");
        }
    }

    /// <summary>
    /// Starts the closing slide, then disables the component in mobile keyboard mode or, without
    /// smooth display, outside the editor and web player, to match the enabled state Awake sets up.
    /// </summary>
    public void CMDClose(params string[] args)
    {
        IsOpen = false;

        if (isKeyboardOnly && isMobilePlatform)
        {
            enabled = false;
        }
        else if (!enableSmoothDisplay)
        {
            enabled = (Application.isEditor || Application.isWebPlayer);
        }
    }

    public void CMDClear(params string[] args)
    {
        this.ClearLog();
    }

    public void CMDQuit(params string[] args)
    {
        Application.Quit();
    }

    /// <summary>
    /// No argument or "on" saves the current volume and mutes. "off" restores the saved volume only
    /// while the volume is 0 or below, so "off" without an earlier mute changes nothing.
    /// </summary>
    public void CMDMute(params string[] args)
    {
        if (args.Length == 0)
        {
            volume = AudioListener.volume;

            AudioListener.volume = 0;
        }
        else if (args[0].ToLower() == "on")
        {
            volume = AudioListener.volume;

            AudioListener.volume = 0;
        }
        else if (args[0].ToLower() == "off")
        {
            if (AudioListener.volume <= 0)
            {
                AudioListener.volume = volume;
            }
        }
    }

    public void CMDEnableCheats(params string[] args)
    {
        cheatsEnabled = true;
    }

    public void CMDEnablePlayHavenInternal(params string[] args)
    {
        playHavenInternalEnabled = true;
    }

    /// <summary>
    /// Runs several award commands and then world through EvalInputString, so each one is echoed to
    /// the log as if typed.
    /// </summary>
    public void CMDPoof(params string[] args)
    {
        if (!cheatsEnabled) { return; }
        EvalInputString("award level 49");
        EvalInputString("award coins 10000");
        EvalInputString("award muffins 5000");
        EvalInputString("award stars 1000");
        EvalInputString("world");
    }

    public void CMDResetCache(params string[] args)
    {
        AssetManager assetManager = AssetManager.instance;

        if (assetManager != null)
        {
            assetManager.ResetCache();
        }
    }

    /// <summary>
    /// Needs exactly two arguments, a type and an integer amount; Convert.ToInt32 throws on a
    /// non-numeric amount, and an unmatched type changes nothing.
    /// </summary>
    public void CMDAward(params string[] args)
    {
        if (!cheatsEnabled) { return; }

        if (args.Length == 2)
        {
            string type = args[0];

            int value = Convert.ToInt32(args[1]);

            if (type == "xp")
            {
                GameManager.instance.XP += value;
            }
            else if (type == "coins")
            {
                GameManager.instance.Currency += value;
            }
            else if (type == "muffins")
            {
                GameManager.instance.Muffins += value;
            }
            else if (type == "level")
            {
                GameManager.instance.LevelUp(value);
            }
            else if (type == "points")
            {
                HospitalManager.instance.Points += value;
            }
            else if (type == "stars")
            {
                GameManager.instance.Stars += value;
            }
        }
    }

    public void CMDMultiply(params string[] args)
    {
        if (!cheatsEnabled) { return; }

        if (args.Length == 2)
        {
            string type = args[0];

            // The sign is dropped, so "multiply xp -2" sets a multiplier of 2.
            float multiplier = Mathf.Abs(Convert.ToSingle(args[1]));

            if (type == "xp")
            {
                GameManager.instance.xpMultiplier = multiplier;
            }
            else if (type == "coins")
            {
                GameManager.instance.coinMultiplier = multiplier;
            }
        }
    }

    public void CMDSkillReset(params string[] args)
    {
        SkillManager.Reset();
    }

    /// <summary>
    /// Deletes the stored key "scene-" followed by the single argument.
    /// </summary>
    public void CMDResetHC(params string[] args)
    {
        if (args.Length == 1)
        {
            string key = args[0];

            DataManager dataManager = DataManager.instance;

            if (dataManager != null)
            {
                dataManager.DeleteKey("scene-" + key);
            }
        }
    }

    public void CMDFree(params string[] args)
    {
        if (!cheatsEnabled) { return; }
        VirtualGoodsManager.instance.CurrencyProductsForFree = true;
    }

    public void CMDLastCommand(params string[] args)
    {
        if (lastCommand.Length > 0)
        {
            EvalInputString(lastCommand);
        }
    }

    public void CMDClean(params string[] args)
    {
        if (!cheatsEnabled) { return; }

        if (args[0] == "freeze")
        {
        }
        else if (args[0] == "unfreeze")
        {
        }
    }

    public void CMDClock(params string[] args)
    {
        if (!cheatsEnabled) { return; }

        DayManager dayManager = DayManager.instance;

        if (dayManager != null)
        {
            // The clock accepts one argument as plain seconds or "m:ss", or two arguments as
            // minutes and seconds. For example, "clock 2:30" and "clock 2 30" both set 150
            // seconds.
            int minutes;
            int seconds;

            if (args.Length == 1)
            {
                string[] buffer = args[0].Split(":"[0]);

                if (buffer.Length == 1)
                {
                    seconds = Convert.ToInt32(buffer[0]);
                }
                else
                {
                    minutes = Convert.ToInt32(buffer[0]);
                    seconds = Convert.ToInt32(buffer[1]);

                    seconds += (minutes * 60);    // convert minutes to seconds
                }

                dayManager.RemaingSeconds = seconds;
            }
            else if (args.Length == 2)
            {
                minutes = Convert.ToInt32(args[0]);
                seconds = Convert.ToInt32(args[1]);

                seconds += (minutes * 60);    // convert minutes to seconds

                dayManager.RemaingSeconds = seconds;
            }
        }
    }

    public void CMDWorld(params string[] args)
    {
        GameManager.instance.LoadWorld();
    }

    public void CMDPHLoad(params string[] args)
    {
        if (!playHavenInternalEnabled) { return; }
        GameManager.instance.LoadSpecificScene(args[0]);
    }

    public void CMDReload(params string[] args)
    {
        if (!cheatsEnabled) { return; }
        GameManager.instance.ReloadCurrentScene();
    }

    public void CMDWaitingRoom(params string[] args)
    {
        if (!cheatsEnabled) { return; }

        if (args.Length > 0)
        {
            WaitingRoom waitingRoom = WaitingRoom.instance;

            if (waitingRoom != null)
            {
                // "on" enables the waiting room; any other first argument disables it.
                waitingRoom.Enable(args[0] == "on");
            }
        }
    }

    /// <summary>
    /// Spawn a NPC character in the Waiting Room
    /// </summary>
    /// <param name="args">
    /// skin e.g. HeadChicken
    /// </param>
    public void CMDSpawn(params string[] args)
    {
        if (!cheatsEnabled) { return; }

        if (args.Length > 0)
        {
            WaitingRoom waitingRoom = WaitingRoom.instance;

            if (waitingRoom != null)
            {
                waitingRoom.SpawnPatient(args[0]);
            }
        }
    }

    public void CMDDeSpawn(params string[] args)
    {
        if (!cheatsEnabled) { return; }
    }
}

/// <summary>
/// Base for a value shown in the console's watch view. The constructor registers the new object
/// with Console under its name, which creates a console if none exists, and Hashtable.Add throws on
/// a repeated name. Changing Name later changes the label shown but not the table key.
/// </summary>
public abstract class WatchVar
{
    private string _name = "Default WatchFloat";

    public WatchVar(string name)
    {
        _name = name;

        Console.RegisterWatchVar(_name, this);
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public abstract object GetValue();
}

/// <summary>
/// The owner writes Value, and GetValue boxes the current value for the watch view to print.
/// </summary>
public class WatchFloat : WatchVar
{
    private float _value;
    public WatchFloat(string name) : base(name)
    {
    }

    public float Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override object GetValue()
    {
        return _value;
    }
}

public class WatchInt : WatchVar
{
    private int _value;
    public WatchInt(string name) : base(name)
    {
    }

    public int Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override object GetValue()
    {
        return _value;
    }
}

public class WatchBool : WatchVar
{
    private bool _value;
    public WatchBool(string name) : base(name)
    {
    }

    public bool Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override object GetValue()
    {
        return _value;
    }
}
