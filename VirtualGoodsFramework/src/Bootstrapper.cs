/*
 * Runs game startup as one coroutine that Start launches. It steps through localization, the
 * network and version checks, analytics, data, glory, virtual goods, the app store, assets, the
 * news feed and PlayHaven, then the asset bootstrapper and the game manager, and finally hands off
 * to the loading screen. Each Init method returns whether Bootstrap must wait. If it must, the
 * shared waiting flag stays true until an event handler clears it, and Bootstrap polls it every
 * 0.1 seconds. If the network is unreachable or the version is outdated, a popup appears and
 * dismissing it quits the app.
 */
using UnityEngine;
using System.Collections;

public class Bootstrapper : MonoBehaviour 
{
	// required references
	public LoadingScreen loadingScreen = null;
	public LoadingScreenProgressBar progressBar = null;
	public RSSFeedReader rssFeedReader = null;
	public PlayHavenManager playHavenManager = null;
	
	// skipping
	public bool skipRSSFeed = false;
	public bool skipFriends = false;
	
	// sneaky
	public bool enableTestFlight = true;
	/// <summary>
	/// When true, Bootstrap stops with a network-required popup if Awake found neither a LAN nor a
	/// carrier data connection.
	/// </summary>
	public bool requireNetworkFromStart = true;
	public int targetFrameRate = 45;
	
	// for debugging only
	public bool skipPlayHaven = false;
	/// <summary>
	/// Forces networkReachable to false in Awake, which skips every step that checks it and,
	/// together with requireNetworkFromStart, halts startup.
	/// </summary>
	public bool maskNetworkReachable = false;
	
	// version test
	private string versionString = null;
	/// <summary>
	/// The version test fetches this base plus "/android/index.html". It runs only when this string
	/// is non-empty and bypassVersionTest is false.
	/// </summary>
	public string versionTestBaseUrl = default(string);
	public bool bypassVersionTest = false;
	/// <summary>
	/// In the editor, this makes the fetched version always count as current.
	/// </summary>
	public bool maskVersionTestInEditor = true;
	
	// resources
	public string appleId = null;
	public string androidPublicKey = null;
	
	// status
	private bool waiting = false;
	private LocalizationManager lm = null;
	private int stepNum = 0;
	private bool networkReachable = true;
	/// <summary>
	/// Cleared only by _VersionTest, when the fetched first line differs from versionString. A
	/// failed fetch leaves it true, so startup goes on.
	/// </summary>
	private bool isMostRecentVersion = true;
	
	// constants
	private const float PROGRESS_PER_STEP = 0.02f;
	/// <summary>
	/// Bar position where asset bootstrap progress begins. The progressed handler adds up to 0.7 to
	/// it, reaching 0.96 when all assets are done.
	/// </summary>
	private const float WHEN_ASSET_BOOTSTRAP_STARTS = 0.26f;
	private const float WHEN_ASSET_BOOTSTRAP_ENDS = 0.96f;
	
	/// <summary>
	/// Set by the bootstrap start event and used as the divisor when assets completed are turned
	/// into a bar position.
	/// </summary>
	private int totalAssetsToBootstrap = 0;

	/// <summary>
	/// Runs before Start, so lm, versionString and networkReachable are ready when Bootstrap
	/// begins.
	/// </summary>
	void Awake()
	{
		// grab localization
		lm = LocalizationManager.instance;
		
		// initialize min version requirement
		versionString = BundleVersion.AsString();
		
		// determine if network is reachable
		networkReachable = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
		
		// for debugging
		networkReachable &= !maskNetworkReachable;
		
		// The same bundle version string is later compared against the version test's response.
		GameManager.Version = versionString;
		Application.targetFrameRate = targetFrameRate;
	}
	
	void Start()
	{
		StartCoroutine(Bootstrap());
	}

	/// <summary>
	/// Detaches the RSS, virtual goods and PlayHaven handlers in case their events never fired.
	/// Removing a handler that is not attached has no effect.
	/// </summary>
	void OnDisable()
	{
		RSSFeedReader.OnRSSFeedReaderError -= OnRSSFeedReaderError;
		RSSFeedReader.OnRSSFeedReaderDataFetched -= OnRSSFeedReaderDataFetched;
		VirtualGoodsManager.OnRemoteXMLDataFetchError -= HandleVirtualGoodsManagerOnRemoteXMLDataFetchError;
		VirtualGoodsManager.OnRemoteXMLDataFetchDone -= HandleVirtualGoodsManagerOnRemoteXMLDataFetchDone;
		
		// Unity's bool conversion also treats a destroyed manager as false.
		if(playHavenManager)
		{
			playHavenManager.OnSuccessOpenRequest -= HandlePlayHavenOnSuccessOpenRequest;
			playHavenManager.OnBadgeUpdate -= HandlePlayHavenOnBadgeUpdate;
		}
	}
	
	// member routines
	private IEnumerator Bootstrap()
	{		
		yield return new WaitForSeconds(1.0f);
		
		// get popup UI camera for error popups
		PopupUIController popupUI = null;
		// The popup is used only by the network and version failure paths below. Its camera is set
		// up now so it can render then.
		GameObject popupUIGO = GameObject.FindGameObjectWithTag("UI-Popup");
		if(popupUIGO)
		{
			popupUI = popupUIGO.GetComponent<PopupUIController>();
			ManagedCamera managedCamera = popupUIGO.GetComponentInChildren<ManagedCamera>();
			managedCamera.Setup();
		}
		else if(Application.isEditor)
		{
			Debug.LogError("unable to locate popup UI in scene");
		}
		
		// loading start
		float progress = 0.0f;
		{
			// loading text
			loadingScreen.LoadingText = "Initializing Game";
			
			// sneaky
			if(enableTestFlight == true)
			{
				TestFlight.Initialize();
			}
			
			// hack: disable the dialog so that if player reenters game the game just picks up where it left off without bugging the player
			PlayerPrefs.SetInt("hospital_buy_reminder", 0);
			
			// reset asset manager
			var am = AssetManager.instance;
			if (am != null)
			{
				am.ResetCache();
			}
		}
		
		// initialize localization
		waiting = InitLocalization();
		while(waiting) yield return new WaitForSeconds(0.1f);
		
		// progress
		progress += PROGRESS_PER_STEP;
		// Each finished stage adds 0.02, so the bar reads 0.02 after localization and 0.04 after a
		// version test.
		progressBar.SetProgress(progress);
		++stepNum;
		
		// check network reachability
		if(requireNetworkFromStart == true && !networkReachable)
		{
			// The handler is subscribed before the popup appears so that dismissing it quits. The
			// yield break then ends Bootstrap, leaving the app on the popup.
			PopupUIController.OnDismissButtonPressed += HandlePopupUIControllerOnDismissButtonPressed;
			popupUI.PopupWithMessage(lm.Get(LocalizedTags.T_UI_NETWORK_REQUIRED) /* Network is unreachablel */, PopupUIController.Control.DismissButton);
			yield return null;
			yield break;
		}
		
		// do quick version check
		if(bypassVersionTest == false && versionTestBaseUrl.Length > 0)
		{
			// VersionTest starts _VersionTest and returns true. The coroutine clears waiting on
			// both success and error.
			waiting = VersionTest();
			while (waiting) yield return new WaitForSeconds(0.1f);
			progress += PROGRESS_PER_STEP;
			progressBar.SetProgress(progress);
		}
		// The step counter advances even when the version test was skipped.
		++stepNum;
		
		// check for latest version and halt if not
		if(isMostRecentVersion == false)
		{
			// Outdated versions stop here. Dismissing the popup runs the handler that logs and
			// quits.
			PopupUIController.OnDismissButtonPressed += HandlePopupUIControllerNotLatestVersionOnDismissButtonPressed;
			popupUI.PopupWithMessage(lm.Get(LocalizedTags.T_UI_NOT_LATEST_VERSION) /* This version is outdated */, PopupUIController.Control.DismissButton);			
			yield return null;
			yield break;
		}
		
		// initialize analytics
		waiting = InitAnalytics();
		while(waiting) yield return new WaitForSeconds(0.1f);
		
		// progress
		progress += PROGRESS_PER_STEP;
		progressBar.SetProgress(progress);
		++stepNum;
		
		// initialize iPod
		waiting = InitIPod();
		while(waiting) yield return new WaitForSeconds(0.1f);
		
		// progress
		progress += PROGRESS_PER_STEP;
		progressBar.SetProgress(progress);
		++stepNum;

		// initialize data manager
		waiting = InitDataManager();
		while(waiting) yield return new WaitForSeconds(0.1f);
		
		// progress
		progress += PROGRESS_PER_STEP;
		progressBar.SetProgress(progress);
		++stepNum;
		
		// initialize glory
		waiting = InitGlory();
		while (waiting) yield return new WaitForSeconds(0.1f);
		
		// progress
		progress += PROGRESS_PER_STEP;
		progressBar.SetProgress(progress);
		++stepNum;
		
		// initialize VGF
		waiting = InitVGF();
		while (waiting) yield return new WaitForSeconds(0.1f);

		// progress
		progress += PROGRESS_PER_STEP;
		progressBar.SetProgress(progress);
		++stepNum;
		
		// initialize app store
		waiting = InitAppStore();
		while (waiting) yield return new WaitForSeconds(0.1f);

		// progress
		progress += PROGRESS_PER_STEP;
		progressBar.SetProgress(progress);
		++stepNum;

		// NOTE this must be initialized before AssetBootstrapper
		waiting = InitAssetManager();
		while(waiting) yield return new WaitForSeconds(0.1f);
		
		// progress
		progress += PROGRESS_PER_STEP;
		progressBar.SetProgress(progress);
		++stepNum;
		
		// initialize RSS feed
		if(skipRSSFeed == false && PlayerPrefs.GetInt("download_news", 1) != 0)
		{
			// This runs only when the "download_news" pref is not 0. A missing key reads as 1, so
			// news is fetched by default.
			waiting = InitRSSFeed();
			while(waiting) yield return new WaitForSeconds(0.1f);
		}
		
		// progress
		progress += PROGRESS_PER_STEP;
		progressBar.SetProgress(progress);
		++stepNum;
		
		
		// progress
		progress += PROGRESS_PER_STEP;
		// Advances the bar another step without a stage of its own.
		progressBar.SetProgress(progress);
		++stepNum;

		// initialize PlayHaven
		if(skipPlayHaven == false)
		{
			// InitPlayHaven never makes Bootstrap wait. The badge arrives later through the
			// chained handlers.
			waiting = InitPlayHaven();
			while(waiting) yield return new WaitForSeconds(0.1f);
		}
		
		// meet minimum load time
		yield return new WaitForSeconds(0.5f);
		
		// progress
		progress += PROGRESS_PER_STEP;
		progressBar.SetProgress(progress);
		++stepNum;
		
		// check for bootstrap needs
		AssetBootstrapper assetBootstrapper = FindObjectOfType(typeof(AssetBootstrapper)) as AssetBootstrapper;
		// Progress handlers are attached before Initialize so that the start count is captured.
		// Yielding on the started coroutine holds Bootstrap until BootstrapAssets finishes.
		if(assetBootstrapper != null)
		{
			// listen for bootstrapper
			AssetBootstrapper.OnBootstrapStart += HandleAssetBootstrapperOnBootstrapStart;
			AssetBootstrapper.OnBootstrapProgressed += HandleAssetBootstrapperOnBootstrapProgressed;

			// initialize bootstrapper
			assetBootstrapper.Initialize();
			
			// wait for bootstrapper to be done
			yield return StartCoroutine(assetBootstrapper.BootstrapAssets(false, false));
		}
		else if(Application.isEditor == true)
		{
			Debug.LogError("unable to locate asset bootstrapper");
		}
		
		// initialize game manager
		waiting = InitGameManager();
		while(waiting) yield return new WaitForSeconds(0.1f);
		
		// progress
		progress += PROGRESS_PER_STEP;
		// Last step before handing off to the loading screen.
		++stepNum;
		progressBar.SetProgress(progress);
		
		// load stuff
		LoadWorldMap();
	}
	
	private void HandleAssetBootstrapperOnBootstrapStart(int totalToBootstrap)
	{
		totalAssetsToBootstrap = totalToBootstrap;
	}

	private void HandleAssetBootstrapperOnBootstrapProgressed(int number, int progress)
	{
		// Maps the assets completed into the band from 0.26 to 0.96. With 50 assets and number 25,
		// 0.7/50*25 = 0.35, so the bar shows 0.61. The progress argument is not read.
		float assetCompletion = (0.7f / totalAssetsToBootstrap) * number;
		float p = WHEN_ASSET_BOOTSTRAP_STARTS + assetCompletion;
		progressBar.SetProgress(p);
	}
	
	private void HandlePopupUIControllerOnDismissButtonPressed(PopupUIController controller)
	{
		if(Application.isEditor)
		{
			Debug.Log("application quit");
		}
		// Reached only from the network-required popup, so the app closes instead of running
		// offline.
		Application.Quit();
	}
	
	private void HandlePopupUIControllerNotLatestVersionOnDismissButtonPressed(PopupUIController controller)
	{
		if(Application.isEditor)
		{
			Debug.Log("going to application store to download latest version");
		}
		
		// Logs the error and quits without opening any store.
		Debug.LogError("unable to load application store on Android device");
		Application.Quit();
	}
	
	private bool VersionTest()
	{
		StartCoroutine(_VersionTest());
		return true;
	}
	
	private IEnumerator _VersionTest()
	{
		// The response's first line is taken as the latest version. Exact string equality with
		// versionString decides whether this build is current.
		var www = new WWW(versionTestBaseUrl + "/android/index.html");
		yield return www;
		if(www.error == null)
		{
			var latestVersion = www.text.Split('\n');
			Debug.Log("latest version = " + latestVersion[0] + ", this version = " + versionString);
			isMostRecentVersion = ((Application.isEditor && maskVersionTestInEditor) || latestVersion[0] == versionString) ? true : false;
			waiting = false;
		}
		else
		{
			// Only clears waiting, so isMostRecentVersion stays true and startup continues.
			Debug.LogError("unable to determine if this is the latest version!");
			waiting = false;
		}
	}

	private bool InitAnalytics()
	{
		var ag = new AnalyticsFlurry();
		// Runs synchronously, so this step never waits.
		ag.Initialize(null);
		
		// do not wait
		return false;
	}

	/// <summary>
	/// Does no work and never makes Bootstrap wait.
	/// </summary>
	private bool InitIPod()
	{
		// do not wait
		return false;
	}
	
	private bool InitLocalization()
	{
		// A local variable shadows the lm field here.
		var lm = LocalizationManager.instance;
		lm.Initialize();
	
		// do not wait
		return false;
	}

	private bool InitDataManager()
	{
		// get data manager
		DataManager dm = DataManager.instance;
			
		// load progress
		dm.LoadProgress();
		
		// Seeds the doctor skin with the same default that AvatarManager.CurrentDoctorAvatar falls
		// back to.
		string skinId = dm.Player.GetMechanicsData("doctorskin");
		if (skinId.Length == 0)
		{
			dm.Player.SetMechanicsData( "doctorskin", "doctor-female-whiteskin-blondehair" );
		}
		
		// do not wait
		return false;
	}

	private bool InitGameManager()
	{
		// grab game manager
		var game = GameManager.instance;
		game.Initialize();
	
		// do not wait
		return false;
	}

	/// <summary>
	/// The fetch handlers are attached before Initialize. If Initialize returns false, local data
	/// loads right away and Bootstrap does not wait. If it returns true, one of the two handlers
	/// later loads local data and clears waiting.
	/// </summary>
	private bool InitVGF()
	{
		var vgf = VirtualGoodsManager.instance;
		
		// listen for vgf updates
		VirtualGoodsManager.OnRemoteXMLDataFetchError += HandleVirtualGoodsManagerOnRemoteXMLDataFetchError;
		VirtualGoodsManager.OnRemoteXMLDataFetchDone += HandleVirtualGoodsManagerOnRemoteXMLDataFetchDone;
		
		var result = vgf.Initialize();
		
		// fall back to local data
		if(result == false)
		{
			vgf.LoadFromLocal();
			vgf.AnalyticsFacilitator = AnalyticsFacilitator.instance;		
		}
		
		return result;
	}

	/// <summary>
	/// Success and error run the same steps, so startup continues whether or not the remote fetch
	/// worked.
	/// </summary>
	private void HandleVirtualGoodsManagerOnRemoteXMLDataFetchDone(VirtualGoodsManager vgm)
	{
		// remove this event
		VirtualGoodsManager.OnRemoteXMLDataFetchError -= HandleVirtualGoodsManagerOnRemoteXMLDataFetchError;
		VirtualGoodsManager.OnRemoteXMLDataFetchDone -= HandleVirtualGoodsManagerOnRemoteXMLDataFetchDone;

		// load vgf from local/remote
		vgm.LoadFromLocal();
		vgm.AnalyticsFacilitator = AnalyticsFacilitator.instance;
		
		// finished wait
		waiting = false;
	}

	private void HandleVirtualGoodsManagerOnRemoteXMLDataFetchError(VirtualGoodsManager vgm, string error)
	{	
		// remove this event
		VirtualGoodsManager.OnRemoteXMLDataFetchError -= HandleVirtualGoodsManagerOnRemoteXMLDataFetchError;
		VirtualGoodsManager.OnRemoteXMLDataFetchDone -= HandleVirtualGoodsManagerOnRemoteXMLDataFetchDone;
		
		vgm.LoadFromLocal();
		vgm.AnalyticsFacilitator = AnalyticsFacilitator.instance;
		waiting = false;
	}
	
	
	/// <summary>
	/// Loads glory data from local storage and does not wait.
	/// </summary>
	private bool InitGlory()
	{
		var gm = GloryManager.instance;
		gm.LoadFromLocal();
		
		// do not wait
		return false;
	}

	/// <summary>
	/// Must run after InitVGF because it reads the product lists. On Android with network, it
	/// starts a billing check and waits for the billing handler. Every currency and non-consumable
	/// product is marked cleared for sale before the answer arrives. In the editor the products are
	/// cleared without waiting. Elsewhere nothing is marked.
	/// </summary>
	private bool InitAppStore()
	{
		// grab vgf
		var vgf = VirtualGoodsManager.instance;
			
		// check if app store is available
		if(Application.platform == RuntimePlatform.Android && networkReachable)
		{
			// update status
			loadingScreen.LoadingText = "Baking Muffins";

			// setup
			IABAndroidManager.billingSupportedEvent += HandleIABAndroidManagerBillingSupportedEvent;
			IABAndroid.init(androidPublicKey);
			IABAndroid.startCheckBillingAvailableRequest();

			// set all products to be clearedForSale
			foreach(var p in vgf.currencyProducts)
			{
				p.clearedForSale = true;
			}
			
			foreach(var p in vgf.nonConsumableProducts)
			{
				p.clearedForSale = true;
			}
					
			// wait
			return true;
		}
		else if(Application.isEditor)
		{			
			// set all products to be clearedForSale
			foreach(var p in vgf.currencyProducts)
			{
				p.clearedForSale = true;
			}
			
			foreach(var p in vgf.nonConsumableProducts)
			{
				p.clearedForSale = true;
			}
		}
		
		// do not wait
		return false;
	}
	
	/// <summary>
	/// Records the billing result and releases the app store wait.
	/// </summary>
	private void HandleIABAndroidManagerBillingSupportedEvent(bool billingAvailable)
	{
		// store values
		VirtualGoodsManager.instance.IsBillingAvailable = billingAvailable;
		if(Debug.isDebugBuild == true)
		{
			Debug.Log("Is billing available: " + billingAvailable);
		}
		
		// finish wait
		waiting = false;
	}
	
	/// <summary>
	/// Bootstrap waits only when Initialize returns true. In that case the progress, complete and
	/// error handlers are attached here.
	/// </summary>
	private bool InitAssetManager()
	{
		// update status
		loadingScreen.LoadingText = "Fetching Content";
		
		// get manager
		var am = AssetManager.instance;
		
		var result = am.Initialize();
		if (result)
		{
			AssetManager.OnAssetManagerDataFetchProgressed += HandleAssetManagerOnAssetManagerDataFetchProgressed;
			AssetManager.OnAssetManagerDataFetchComplete += HandleAssetManagerOnAssetManagerDataFetchComplete;
			AssetManager.OnAssetManagerError += HandleAssetManagerOnAssetManagerError;
		}
		
		// might need to wait for download to finish and check server
		return result;
	}
	
	private void HandleAssetManagerOnAssetManagerDataFetchProgressed(AssetManager assetManager, float progress)
	{
		int p = (int)(progress * 100.0f);
		loadingScreen.LoadingText = "Fetching Content (" + p + "%)";
		// Maps fetch progress from 0 to 1 onto the bar range 0.6 to 0.7. For example, 0.5 shows
		// "50%" in the text and puts the bar at 0.65.
		progress = 0.6f + 0.1f * progress;
		progressBar.SetProgress(progress);
	}
	
	private void HandleAssetManagerOnAssetManagerDataFetchComplete(AssetManager assetManager)
	{
		AssetManager.OnAssetManagerDataFetchProgressed -= HandleAssetManagerOnAssetManagerDataFetchProgressed;
		AssetManager.OnAssetManagerDataFetchComplete -= HandleAssetManagerOnAssetManagerDataFetchComplete;
		AssetManager.OnAssetManagerError -= HandleAssetManagerOnAssetManagerError;
	
		waiting = false;
	}
	
	/// <summary>
	/// Same steps as completion, so an asset fetch error still lets startup continue.
	/// </summary>
	private void HandleAssetManagerOnAssetManagerError(AssetManager assetManager)
	{
		AssetManager.OnAssetManagerDataFetchProgressed -= HandleAssetManagerOnAssetManagerDataFetchProgressed;
		AssetManager.OnAssetManagerDataFetchComplete -= HandleAssetManagerOnAssetManagerDataFetchComplete;
		AssetManager.OnAssetManagerError -= HandleAssetManagerOnAssetManagerError;
		
		waiting = false;
	}
	
	/// <summary>
	/// Waits only when the network is reachable and a reader is assigned. Either RSS event clears
	/// the wait.
	/// </summary>
	private bool InitRSSFeed()
	{
		var result = false;
		if(networkReachable && rssFeedReader != null)
		{
			loadingScreen.LoadingText = "Fetching News Feed";
			
			RSSFeedReader.OnRSSFeedReaderError += OnRSSFeedReaderError;
			RSSFeedReader.OnRSSFeedReaderDataFetched += OnRSSFeedReaderDataFetched;
			
			rssFeedReader.FetchFeed();
			
			// need to wait
			result = true;
		}
		
		return result;
	}
	
	private void OnRSSFeedReaderError(RSSFeedReader rssFeedReader)
	{
		RSSFeedReader.OnRSSFeedReaderError -= OnRSSFeedReaderError;
		RSSFeedReader.OnRSSFeedReaderDataFetched -= OnRSSFeedReaderDataFetched;
		
		waiting = false;
	}
	
	private void OnRSSFeedReaderDataFetched(RSSFeedReader rssFeedReader)
	{
		RSSFeedReader.OnRSSFeedReaderError -= OnRSSFeedReaderError;
		RSSFeedReader.OnRSSFeedReaderDataFetched -= OnRSSFeedReaderDataFetched;
		
		waiting = false;
	}
	
	private bool InitPlayHaven()
	{
		// Starts a chain of requests: a successful open request triggers a badge request, whose
		// reply is stored in PlayHavenData.badge.
		if(playHavenManager && networkReachable)
		{
			playHavenManager.OnSuccessOpenRequest += HandlePlayHavenOnSuccessOpenRequest;
			playHavenManager.OpenNotification();
		}
		
		// do not wait
		return false;
	}
	
	private void HandlePlayHavenOnSuccessOpenRequest(int requestId)
	{
		// stop listening
		playHavenManager.OnSuccessOpenRequest -= HandlePlayHavenOnSuccessOpenRequest;		
		
		// start listening for badge update
		playHavenManager.OnBadgeUpdate += HandlePlayHavenOnBadgeUpdate;
		
		// submit request for badge update
		playHavenManager.BadgeRequest();
	}
	
	private void HandlePlayHavenOnBadgeUpdate(int requestId, string badge)
	{
		// stop listening for badge updates
		playHavenManager.OnBadgeUpdate -= HandlePlayHavenOnBadgeUpdate;		
		
		// store for later use
		PlayHavenData.badge = badge;
	}
	
	/// <summary>
	/// Destroy(this) removes only this component, which runs OnDisable and detaches its handlers.
	/// </summary>
	private void LoadWorldMap()
	{
		// update status
		loadingScreen.LoadingText = "Loading World";
		
		// fire up the loading screen
		loadingScreen.Do();
		
		// delete self
		Destroy(this);
	}
	
	/// <summary>
	/// Stops the billing service and ends the Flurry session on every platform.
	/// </summary>
	private void OnApplicationQuit()
	{
		IABAndroid.stopBillingService();
		FlurryAndroid.onEndSession();
		
		if(Debug.isDebugBuild == true)
		{
			Debug.Log("Flurry ended");
		}
	}
	
	/// <summary>
	/// The Flurry session ends only when pausing. Nothing here restarts it on resume.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if(pause == true)
		{
			FlurryAndroid.onEndSession();
			
			if(Debug.isDebugBuild == true)
			{
				Debug.Log("Flurry ended");
			}
		}
	}
}
