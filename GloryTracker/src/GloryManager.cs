using System;
using System.Collections.Generic;
using UnityEngine;
using GloryTracker;

/// <summary>
/// A tree structure for tracking Achievements/Statistics (Glories). Deals with the aggregation of Awards with the
/// communication of achievements (either to the player via GUI or social networks via their APIs.)
/// </summary>
public class GloryManager : MonoBehaviour 
{
	public delegate void GloryManagerAchievementHandler(string achievementId);
	public static event GloryManagerAchievementHandler OnAchievementAwarded;
	public const string OnAchievementAward = "OnAchievementAward";
	public const string OnLeaderboardAward = "OnLeaderboardAward";
	public const string OnHighScoreAward = "OnHighScoreAward";

	/// <summary>
	/// When to load the glory data from local. Manual suggests you load it yourself with a call to LoadFromLocal(). Start
	/// loads the data in the "Start" method of the GloryManager for the game.
	/// </summary>
	public enum LocalLoadWhen { Manual, Start }
	/// <summary>
	/// How to alert the user of an achievement being awarded: Quiet mode logs it to the console only, Custom mode broadcasts a message which
	/// can be handled by whatever displays the awarded achievement, and GameCenter mode interfaces with Apple's GameCenter directly.
	/// </summary>
	public enum DisplayMode { Quiet, Custom, GameCenter }
	
	public bool dontDestroyOnLoad = true;
	
	public string persistKey = "glory";
	public LocalLoadWhen whenToLoadFromLocal = LocalLoadWhen.Start;
	public bool saveOnApplicationQuit = true;
	public bool saveOnApplicationPause = true;
	
	public DisplayMode displayModeEditor = DisplayMode.Quiet;
	public DisplayMode displayModePC = DisplayMode.Quiet;
	public DisplayMode displayModeMac = DisplayMode.Quiet;
	public DisplayMode displayModeWeb = DisplayMode.Quiet;
	public DisplayMode displayModeIDevice = DisplayMode.GameCenter;
	
	/// <summary>
	/// Sets the default audio clip for all glories. If they don't have an individual audio clip (in which case they will never
	/// play this one) they will play this clip.
	/// </summary>
	public AudioClip defaultAudioClip;
	
	#region Glamour and Group properties
	/// <summary>
	/// Everything is stored in a directionary for fast and easy lookup
	/// </summary>
	private Dictionary<string, Glory> glamour = new Dictionary<string, Glory>(32);
	
	/// <summary>
	/// We store all glories that are part of a group in a sepearte list of their own for easy updating when shared achievements
	/// are earned.
	/// </summary>
	private Dictionary<string, List<Glory>> groups = new Dictionary<string, List<Glory>>(4);
	#endregion
	
	private List<GameObject> customListeners;
	private bool autoSavingEnabled;
	
	private bool dirty;
	
	private void Awake()
	{
		if(dontDestroyOnLoad)
			DontDestroyOnLoad(gameObject);
	}
	
	private void Start()
	{
		if(whenToLoadFromLocal == LocalLoadWhen.Start)
			LoadFromLocal();
	}
	
	private static GloryManager mInstance = null;

    public static GloryManager instance {
    	get 
		{
			if(mInstance == null) 
			{
				mInstance = FindObjectOfType(typeof (GloryManager)) as GloryManager;
				if (mInstance == null)
					Debug.Log("Could not locate a GloryManager object. You have to have exactly one GloryManager in the scene.");
			}
			return mInstance;
		}
    }
	
	public bool LoadFromLocal()
	{
		bool loadOk = true;
		
		// Make a copy of the glory values. Using a foreach loop directly failes because the Glory will be removed from_ the
		// glamour dictionary when it's awarded.
		Glory[] copyOfGlory = new Glory[glamour.Values.Count];
		glamour.Values.CopyTo(copyOfGlory, 0);
		
		foreach(Glory glory in copyOfGlory)
		{
			loadOk &= glory.LoadFromLocal();
		}
		
		return loadOk;
	}
	
	public bool SaveToLocal()
	{
		bool saveOk = true;
		
		foreach(Glory glory in glamour.Values)
		{
			saveOk &= glory.SaveToLocal();
		}
		
		return saveOk;
	}
	
	private void OnApplicationPause()
	{
		if(dirty && saveOnApplicationPause)
			SaveToLocal();
	}
	
	private void OnApplicationQuit()
	{
		if(dirty && saveOnApplicationQuit)
			SaveToLocal();
	}

	#region Custom Event System
	public void AddCustomListenter(GameObject listener)
	{
		if(customListeners == null)
			customListeners = new List<GameObject>(4);
		
		customListeners.Add(listener);
		
		if(Application.isEditor)
			Debug.Log("custom listener added to glory manager: "+listener.name);
	}
	#endregion
	
	#region Glory Manager
	/// <summary>
	/// Adds the glory to a master Dictionary for easy lookup as well as to a shared Dictionary if it has been assigned
	/// to any groups.
	/// </summary>
	/// <param name="glory">The Glory that needs to be added.</param>
	public void AddGlory(Glory glory)
	{
		if(glamour.ContainsKey(glory.id))
		{
			Debug.LogError("glory manager already contains glory by this id: "+glory.id);
		}
		else
		{
			// Revert this glory's audio clip to default manager glclip if they don't have their own and the option is enabled
			if(glory.revertToDefaultAudio && glory.audioClip == null)
				glory.audioClip = defaultAudioClip;
			
			//Add it to the master library for lookup
			glamour.Add(glory.id, glory);
			
			if(Application.isEditor)
				Debug.Log("glory registered with manager: "+glory.id);
			
			//Register it with any & all groups it belongs to for easy shared glory access
			foreach(string groupName in glory.groups)
			{
				if(groupName.Length > 0)
				{
					// Create a group for this glory to subscribe to for shared events if it doesn't already exist
					if(!groups.ContainsKey(groupName))
						groups.Add(groupName, new List<Glory>(4));

					// Subscribe to the group
					if(!groups[groupName].Contains(glory))
					{
						groups[groupName].Add(glory);
						
						if(Application.isEditor)
							Debug.Log("glory registered with group: ("+glory.id+") "+groupName);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Removes the glory. Generally should not be used, but exists to keep removing Awarded gloryies from 
	/// Glamour even if they are mere members of groups, in which the collection would have to be searched for removal.
	/// </summary>
	/// <param name="glory">The Glory that needs to be removed.</param>
	public void RemoveGlory(Glory glory)
	{
		if(glamour.ContainsKey(glory.id))
			glamour.Remove(glory.id);
		
		foreach(string groupName in glory.groups)
		{
			if(groups.ContainsKey(groupName) && groups[groupName].Contains(glory))
				groups[groupName].Remove(glory);
		}
		
		if(Application.isEditor)
			Debug.Log("removed glory from manager: "+glory.id);
	}
	
	/// <summary>
	/// Gets the Glory by identifier. Generally should never be called in production code! The whole architecture here
	/// is designed so the calling code does not have to know whether its catching the achievement/stat/whatever or not,
	/// but it's available for debugging and development. There should always be a design solution that doesn't include calling this.
	/// </summary>
	/// <returns>
	/// The Glory by identifier.
	/// </returns>
	/// <param name='id'>
	/// The Glory's id.
	/// </param>
	public Glory GetGloryById(string id)
	{
		if(glamour.ContainsKey(id))
			return glamour[id];
		else
			return null;
	}
	
	/// <summary>
	/// This is the ideal way to update individual glories when a new value comes in.
	/// </summary>
	/// <param name="id">The ID of the glory getting new data.</param>
	/// <param name="data">The new data, as any object.</param>
	public void UpdateGlory(string id, object data)
	{
		if(glamour.ContainsKey(id))
		{
			Glory glory = glamour[id];
			
			if(!glory.IsAwarded)
			{
				glory.AcceptData(data);
				dirty = true;
			}
		}
		else if(Application.isEditor)
			Debug.LogWarning("glory item does not exist. id = "+id);
	}
	
	/// <summary>
	/// Gets the glory's data by the specified id.
	/// </summary>
	/// <returns>
	/// The data stored representing "value" in object form.
	/// </returns>
	/// <param name='id'>
	/// The Glory's Id
	/// </param>
	public object GetGloryData(string id)
	{
		object obj = null;
		
		if(glamour.ContainsKey(id))
		{
			Glory glory = glamour[id];
			obj = glory.GetData();
		}
		else if(Application.isEditor)
			Debug.LogWarning("glory item does not exist. id = "+id);
		
		return obj;
	}
	
	/// <summary>
	/// This method is used by source code to notify the Glory System that a shared event has taken place (such as a player
	/// collecting coins) that will get passed to multiple statistics or achievements.
	/// </summary>
	/// <param name="grp">The group's name, which will be matched to a group ID in a Glory item.</param>
	/// <param name="data">The new data, as any object.</param>
	public void UpdateSharedGlory(string grp, object data)
	{
		if(groups.ContainsKey(grp))
		{
			foreach(Glory glory in groups[grp])
			{
				if(!glory.IsAwarded)
				{
					glory.AcceptData(data);
					dirty = true;
				}
			}
		}
		else if(Application.isEditor)
			Debug.LogWarning("glory group does not exist.  group = "+grp);
	}
	#endregion
	
	#region Award Notification
	
	/// <summary>
	/// Notifies the back end player that a native Achievement has been awarded. The Achievement must already be flagged as Awarded=true 
	/// and taken out of the pool of possibilitites (ie, RemoveGlory() must have been called.) This method takes care of communicating it
	/// to the player interface (if desired) or passing it along to an outside platform such as Apple's GameCenter, etc.
	/// </summary>
	/// <param name="achievement">The Glory/Achievement item which is being awarded.</param>
	public	void NotifyAchiementAward(Glory glory)
	{
		if(glory.GloryType == Glory.Type.Achievement)
		{
			#region platform specific code
			DisplayMode displayMode = DisplayMode.Quiet;
			
			switch(Application.platform)
			{
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.WindowsEditor:
					displayMode = displayModeEditor;
					break;
				
				case RuntimePlatform.IPhonePlayer:
					displayMode = displayModeIDevice;
					break;				
				
				case RuntimePlatform.OSXPlayer:
					displayMode = displayModeMac;
					break;
				
				case RuntimePlatform.WindowsPlayer:
					displayMode = displayModePC;
					break;
				
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					displayMode = displayModeWeb;
					break;
			}
			#endregion
			
			switch(displayMode)
			{
				case DisplayMode.Custom:
					if(customListeners != null)
					{
						customListeners.RemoveAll(l => l == null);
						foreach(GameObject listener in customListeners)
						{
							listener.SendMessage(OnAchievementAward, glory, SendMessageOptions.DontRequireReceiver);
						}
					}
					break;
					
				case DisplayMode.GameCenter:
					if(Application.platform == RuntimePlatform.IPhonePlayer && Social.localUser.authenticated)
					{
						if(glory is AchievementTiered)
						{
							AchievementTiered tieredGlory = (AchievementTiered)glory;
							int tier = tieredGlory.AwardIndex;
							
							if(tieredGlory.achievements[tier].cloudPlatformId.Length > 0)
								Social.ReportProgress(tieredGlory.achievements[tier].cloudPlatformId, 1.0, null);
						}
						else if(glory.cloudPlatformId.Length > 0)
							Social.ReportProgress(glory.cloudPlatformId, 1.0, null);
					}
					break;
				
				default:
					Debug.Log("[achievement] "+glory.id);
					break;
			}
			
			if(OnAchievementAwarded != null)
				OnAchievementAwarded(glory.id);
		}
		else Debug.LogError("glory is not an achievement type");
	}
	
	/// <summary>
	/// Notifies the back end player that a native Leaderboard has been updated. Should be called after every ProcessData call to recalculate
	/// the leaderboard's position and send the updated data to the player or external service. 
	/// </summary>
	/// <param name="leaderboard">Leaderboard.</param>
	public void NotifyLeaderboardAward(Glory glory, bool silent)
	{
		if(glory.GloryType == Glory.Type.Leaderboard)
		{
			#region platform specific code
			DisplayMode displayMode = DisplayMode.Quiet;
			
			switch(Application.platform)
			{
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.WindowsEditor:
					displayMode = displayModeEditor;
					break;
				
				case RuntimePlatform.IPhonePlayer:
					displayMode = displayModeIDevice;
					break;				
				
				case RuntimePlatform.OSXPlayer:
					displayMode = displayModeMac;
					break;
				
				case RuntimePlatform.WindowsPlayer:
					displayMode = displayModePC;
					break;
				
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					displayMode = displayModeWeb;
					break;
			}
			#endregion

			switch(displayMode)
			{
				case DisplayMode.Custom:
					if(customListeners != null)
					{
						customListeners.RemoveAll(l => l == null);
						foreach(GameObject listener in customListeners)
						{
							listener.SendMessage(OnLeaderboardAward, glory, SendMessageOptions.DontRequireReceiver);
						}
					}
					break;
					
				case DisplayMode.GameCenter:
					if(Application.platform == RuntimePlatform.IPhonePlayer && glory.cloudPlatformId.Length > 0 && Social.localUser.authenticated)
					{
						Social.ReportScore(glory.Value, glory.cloudPlatformId, null);
					}
					break;
				
				default:
					Debug.Log("[leaderboard] "+glory.id+", "+glory.Value);
					break;
			}
		}
		else Debug.LogError("glory is not an leaderboard type");
	}
	
	/// <summary>
	/// Notifies the back end player that a native High Score has been updated. Should be called after every ProcessData call to recalculate
	/// the high score's position and send the updated data to the player or external service. 
	/// </summary>
	/// <param name="highscore">Leaderboard.</param>
	public void NotifyHighScoreAward(Glory glory)
	{
		if(glory.GloryType == Glory.Type.HighScore)
		{
			#region platform specific code
			DisplayMode displayMode = DisplayMode.Quiet;
			
			switch(Application.platform)
			{
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.WindowsEditor:
					displayMode = displayModeEditor;
					break;
				
				case RuntimePlatform.IPhonePlayer:
					displayMode = displayModeIDevice;
					break;				
				
				case RuntimePlatform.OSXPlayer:
					displayMode = displayModeMac;
					break;
				
				case RuntimePlatform.WindowsPlayer:
					displayMode = displayModePC;
					break;
				
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					displayMode = displayModeWeb;
					break;
			}
			#endregion

			switch(displayMode)
			{
				case DisplayMode.Custom:
					if(customListeners != null)
					{
						customListeners.RemoveAll(l => l == null);
						foreach(GameObject listener in customListeners)
						{
							listener.SendMessage(OnHighScoreAward, glory, SendMessageOptions.DontRequireReceiver);
						}
					}
					break;
					
				case DisplayMode.GameCenter:
					if(Application.platform == RuntimePlatform.IPhonePlayer && glory.cloudPlatformId.Length > 0 && Social.localUser.authenticated)
					{
						Social.ReportScore(glory.Value, glory.cloudPlatformId, null);
					}
					break;
				
				default:
					Debug.Log("[highscore] "+glory.id+", "+glory.Value);
					break;
			}
		}
		else Debug.LogError("glory is not a high score type");
	}
	#endregion
	
	public void ResetAll()
	{
		PlayerPrefs.DeleteKey(persistKey);
	}
}
