using System;
using UnityEngine;

/// <summary>
/// The highest level class in Glory that defines a Glory object - A general term for a statistic or achievement earned in
/// a game, such as Awards, crates opened, etc. Subclasses of this object are suffixed with _ to keep all the items ordered
/// in the inspector.
/// </summary>
[RequireComponent(typeof(GloryManager))]
public abstract class Glory : MonoBehaviour, Persistable 
{
	public enum Type { NotSpecified, Achievement, HighScore, Leaderboard }
	
	#region Inspector Data
	/// <summary>
	/// The ID of the Glory - for instance "022".
	/// </summary>
	public string id;
	/// <summary>
	/// An array of string groups to which this Glory belongs
	/// </summary>
	public string[] groups;
	/// <summary>
	/// Whether this glory can be re-awarded, or whether the first data (whether a single int as a counter or true/false) 
	/// updates the value.
	/// </summary>
	public bool permitReAward = false;
	/// <summary>
	/// Whether this Glory should use an iOS Gamecenter (or Google Play Game) object to report this
	/// AKA this Achievement corresponds to an Acheivement in iTunes Connect. Make sure you add a GameCenter script (for iOS)
	/// or GooglePlay script (for GPG) to your game to authenticate users and report to their gamecenter/googleplay account.
	/// </summary>
	public string cloudPlatformId;
	/// <summary>
	/// User friendly name that will be displayed when the achievement is awarded and the event is copied for social sharing.
	/// </summary>
	public string displayName;
	/// <summary>
	/// A texture that will be displayed next to the award in a Glory panel
	/// </summary>
	public Texture icon;
	/// <summary>
	/// User friendly description of the Achievement that will be displayed when the event is copied to clipboard for social sharing.
	/// </summary>
	public string description;
	public int score = 0;
	/// <summary>
	/// The audio clip to play when this achievement is awarded. 
	/// </summary>
	public AudioClip audioClip;
	/// <summary>
	/// The name of a message to broadcast upon achieving this award (sent to all MonoBehaviours in this object).
	/// </summary>
	public string messageToSendOnAward;
	/// <summary>
	/// The path inside the Resources folder to the prefab associated with this award for easy spawning. For instance, a trophy
	/// that appears that can be clicked on, or a medal that is updated.
	/// </summary>
	public string prefabPath;

	/// <summary>
	/// Whether this achievement should revert to the default audio clip, or whether it should stay silent if no specific audio clip is set. True by default.
	/// </summary>
	public bool revertToDefaultAudio = true;
	
	/// <summary>
	/// Whether to save this glory to local persistent storage every time it is updated (avoids loss of data if the game crashes,
	/// but means the game has to do more disk IO.)
	/// This is true by default. If this is set to false, be sure to place a SaveToLocal() call at appropriate places in your game
	/// where data may be lost.
	/// </summary>
	public bool saveOnChange = true;
	#endregion
	
	protected Type type = Type.NotSpecified;
	private GameObject prefabInstance;
	
	//Fast access to the managers
	protected GloryManager gloryManager;
	
	private bool isAwarded;
	
	//The watched data or event
	protected object data;
	
	//the key into the persistence store.
	private string persistKey;
	
	public abstract long Value { get;}
	
	public abstract void ProcessData(object data);
	public abstract string Pack();
	public abstract void Unpack(string data);
		
	protected Glory() {}
	
	protected virtual void Awake()
	{
		//get a reference to the glory manager script and register the game object with it
		gloryManager = GloryManager.instance;
		gloryManager.AddGlory(this);
		
		persistKey = "glory-"+id;
	}
	
	public Type GloryType {
		get {
			return type;
		}
	}
	
	/// <summary>
	/// True if the glory has been awarded or marked as "won", false otherwise.
	/// </summary>
	/// <value>
	/// <c>true</c> if is awarded; otherwise, <c>false</c>.
	/// </value>
	public virtual bool IsAwarded 
	{
		get
		{
			return (isAwarded && !permitReAward);
		}
		set
		{
			isAwarded = value;
		}
	}
	
	/// <summary>
	/// If the prefab exists in the editor but it shouldn't be showing up for some reason, use this script to load and instantiate a new
	/// instance of the object as best as you can program it to look 
	/// </summary>
	public void Spawn()
	{
		if(prefabPath.Length > 0)
		{
			GameObject prefab = Resources.Load(prefabPath) as GameObject;
			
			if(prefab != null)
			{
				prefabInstance = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
				prefabInstance.transform.parent = transform;
			}
		}
	}
	
	/// <summary>
	/// If the prefab is instantiated in a scene, call thisto destroy it.
	/// </summary>
	public void Destroy()
	{
		if(prefabInstance)
		{
			//Pull us .. I mean the Glory itself .. out of Manager
			Destroy(this as UnityEngine.Object);
			Destroy(prefabInstance);
		}
	}
	
	public virtual string SocialNotification
	{
		get {
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Sends the data to this Glory and updates it. Calling code should never directly call ProcessData().
	/// </summary>
	/// <param name="data">The data object for this glory. will always be castable to what Glory is expecting.</param>
	public virtual void AcceptData(object data)
	{
		this.data = data;
		ProcessData(data);
	}
	
	/// <summary>
	/// Gets the data related to this glory.
	/// </summary>
	/// <returns>The data in object form.</returns>
	public virtual object GetData()
	{
		return data;
	}
	
	#region Award and Reset handlers
	/// <summary>
	/// The notification that a Glory is ready to be awarded. This flags the Glory as awarded and performs any messaging/playing sounds/etc
	/// that are part of the award process. Deriving classes can override this method, call base.Award and add any extra processing they run, such
	/// as posting to game center, etc.
	/// </summary>
	/// <returns><c>false</c>, if the Glory has already been awarded, <c>true</c> otherwise.</returns>
	/// <param name="flagAsAwarded">If set to <c>true</c> the glory will be flagged as IsAwarded (and will not receive any additional data.)</param>
	protected virtual bool Award (bool flagAsAwarded)
	{
		//check to see if it's already been awarded
		if(IsAwarded)
			return false;

		IsAwarded = flagAsAwarded;

		if(audioClip != null)
		{
			Camera cam = Camera.current != null ? Camera.current : Camera.main;
			AudioSource.PlayClipAtPoint(audioClip, cam != null ? cam.transform.position : transform.position);
		}
		
		AwardHandler();
		
		// BroadcastMessage on award
		if(messageToSendOnAward.Length > 0)
			gameObject.BroadcastMessage(messageToSendOnAward, this);
		
		//We only want to remove items if they are flagged as both awarded and non-reawardable. Some, such as high scores, need to stay
		//active to continually accept data and save it (such as if the high score is broken.)
		if(IsAwarded && !permitReAward)
		{
			//Lastly, no longer need this glory in the manager so remove it
			gloryManager.RemoveGlory(this);
			Destroy();
		}
		
		return true;
	}
	
	/// <summary>
	/// Resets the glory, typically uesd for debugging. Don't call this in production! You'll be stealing from your users. It 
	/// is useful for debugging/development, however.
	/// </summary>
	public virtual void ResetGlory()
	{
		if(saveOnChange)
			SaveToLocal();
	}
	
	/// <summary>
	/// A callback for the Award process for child classes to be able to manually add more to the awarding experience. Does nothing
	/// here - this is a stub for classes that derive from Glory.
	/// </summary>
	protected virtual void AwardHandler()
	{
	}
	#endregion
	
	#region Persistence
	/// <summary>
	/// Loads the achievement from memory and sets it so that calls to ProcessData continue accruing from where
	/// we left off (i.e., how far they had gotten in Space Lords or Cans of Peas, or whether they had gotten that 
	/// High Score) or whether they had awarded it and it should be ignored.
	/// </summary>
	public bool LoadFromLocal()
	{
		if(!Unpersister.Read(this, persistKey))
		{
			//if it was unsuccessful loading, save it to local.
			Persister.Write(this, persistKey);
			
			if(Application.isEditor)
			{
				Debug.Log("wrote initial "+persistKey+" data to persistence.");
			}
			
			//performing the read again here to cover any bugs 
			if(!Unpersister.Read(this, persistKey))
			{
				Debug.LogError("critical error with creating and loading initial glory data!");
				return false;
			}
		}
		else if(Application.isEditor)
		{
			Debug.Log("read "+persistKey+" data from persistence.");
		}
		
		return true;
	}
	/// <summary>
	/// Saves the achievement to local storage for persistent gameplay.
	/// </summary>
	public bool SaveToLocal()
	{
		if(!Persister.Write(this, persistKey))
		{
			Debug.LogError("critical error with saving glory data!");
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// The Persistence.IPersistable GetID method. Returns the hashcode of this object to smooth persistence
	/// should the ID change during the course of testing/development etc.
	/// </summary>
	public string GetId ()
	{
		return GetHashCode().ToString();
	}
	
	/// <summary>
	/// The Persistence.IPersistable Persist method. Given a pereorster object, have it serialize our data to disk.
	/// </summary>
	public void Persist (Persister persister)
	{
		persister.WriteStartObject(GetId(), typeof(Glory));
		
		string value = Pack();
		
		persister.WriteValue(id, value);
		persister.WriteEndObject();
	}	
	
	/// <summary>
	/// The Persistence.IPersistable Unpersist method. Given an unpersister, have it load in our data and apply it to
	/// this object. Takes advantage of the Pack and Unpack methods that each child class implements.
	/// </summary>
	public void Unpersist (Unpersister unpersister)
	{
		unpersister.ReadStartObject(typeof(Glory));

		Unpack(unpersister.ReadValue(this.id));
		
		//if the item has already been awarded, we need to remove it from the manager so we don't keep trying to fetch it's data
		//in future calls. If its a high score type and reawardable, it will not be removed
		if(IsAwarded && !permitReAward)
			gloryManager.RemoveGlory(this);
		else //if it's not awarded, bring the prefab (if there is one in inspector) into existence.
			this.Spawn();
	}
	#endregion
}
