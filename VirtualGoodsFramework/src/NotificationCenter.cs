using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System;

/// <summary>
/// Relays named events to observing GameObjects by calling SendMessage with the event name as the
/// method name, so a receiver's method must match the name exactly.
/// </summary>
public class NotificationCenter : MonoBehaviour
{
	public class Notification
	{
		public GameObject sender;
		public string name;
		public Hashtable data;
		
		public Notification(GameObject aSender, string aName) 
		{
			sender = aSender;
			name = aName;
			data = null;
		}
		
		public Notification(GameObject aSender, string aName, Hashtable aData) 
		{
			sender = aSender;
			name = aName;
			data = aData;
		}
	}
	
	// Managing Observers: For each notification name, an ArrayList of observing GameObjects is maintained.
	private Hashtable notifications = new Hashtable();
	private ArrayList observersToRemove = new ArrayList();
		
	/// <summary>
	/// Cached on first access; if no NotificationCenter is in the scene the getter logs and returns
	/// null, and callers that dereference it will throw.
	/// </summary>
	private static NotificationCenter mInstance;
	public static NotificationCenter instance
    {
        get
		{
			if(mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(NotificationCenter)) as NotificationCenter;
                if (mInstance == null)
                {
                    Debug.Log("Could not locate a NotificationCenter object. You have to have exactly one NotificationCenter in the scene.");
				}
			}
			return mInstance;
         }
	}		
	
	/// <summary>
	/// Our initialization sequences.
	/// </summary>
	public static string InitializationSequence0 = "InitializationSequence0";
	public static string InitializationSequence1 = "InitializationSequence1";
	public static string InitializationSequence2 = "InitializationSequence2";
	public static string InitializationSequence3 = "InitializationSequence3";
	public static string InitializationSequence4 = "InitializationSequence4";
	public static string InitializationSequence5 = "InitializationSequence5";
	public static string InitializationSequence6 = "InitializationSequence6";
	public static string InitializationSequence7 = "InitializationSequence7";
	public static string InitializationSequence8 = "InitializationSequence8";
	public static string InitializationSequence9 = "InitializationSequence9";
	
	/// <summary>
	/// Starts disabled so that observers register in their own Awake before OnEnable posts the
	/// initialization sequence.
	/// </summary>
	void Awake() 
    {
		enabled = false;
    }
	
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Posts the ten sequences strictly in order, so observers of sequence 1 run before those of
	/// sequence 2, and so on.
	/// </summary>
	void OnEnable()
	{
		PostNotification(gameObject, InitializationSequence0);
		PostNotification(gameObject, InitializationSequence1);
		PostNotification(gameObject, InitializationSequence2);
		PostNotification(gameObject, InitializationSequence3);
		PostNotification(gameObject, InitializationSequence4);
		PostNotification(gameObject, InitializationSequence5);
		PostNotification(gameObject, InitializationSequence6);
		PostNotification(gameObject, InitializationSequence7);
		PostNotification(gameObject, InitializationSequence8);
		PostNotification(gameObject, InitializationSequence9);
		
		// Each sequence fires once; dropping its observer list stops a later re-enable from
		// calling the same observers again.
		notifications.Remove(InitializationSequence0);
		notifications.Remove(InitializationSequence1);
		notifications.Remove(InitializationSequence2);
		notifications.Remove(InitializationSequence3);
		notifications.Remove(InitializationSequence4);
		notifications.Remove(InitializationSequence5);
		notifications.Remove(InitializationSequence6);
		notifications.Remove(InitializationSequence7);
		notifications.Remove(InitializationSequence8);
		notifications.Remove(InitializationSequence9);
	}
	
	public void AddObserver(GameObject observer, string name)
	{
		AddObserver(observer, name, null);
	}
	
	public void AddObserver(GameObject observer, string name, GameObject sender)
	{
		// Empty names are rejected because no method could receive a message with that name.
		if(name == null || name == string.Empty)
		{
			Debug.Log("Null name specified for notification in AddObserver.");
			return;
		}
		
		if(notifications[name] == null)
		{
			notifications[name] = new ArrayList();
		}

		ArrayList list = (ArrayList)notifications[name];
		
		// Adding the same observer twice has no effect, so each post reaches it only once per
		// name.
		if(!list.Contains(observer))
		{
			list.Add(observer);
		}
	}

	/// <summary>
	/// Removing an unknown name or observer does nothing; once a name has no observers its list is
	/// dropped.
	/// </summary>
	public void RemoveObserver(GameObject observer, string name)
	{
		ArrayList list = (ArrayList)notifications[name];
	
		if(list != null) 
		{
			if (list.Contains(observer)) 
			{
				list.Remove(observer);
			}
			
			// if no more observers in list
			if(list.Count == 0)
			{
				notifications.Remove(name);
			}
		}
	}
	
	public void PostNotification(GameObject aSender, string aName) 
	{
		PostNotification(aSender, aName, (Hashtable)null);
	}
	
	/// <summary>
	/// As a convenience included this method for passing a game object
	/// </summary>
	/// <param name="aSender"></param>
	/// <param name="aName"></param>
	/// <param name="aGameObject"></param>
	public void PostNotification(GameObject aSender, string aName, GameObject aGameObject)
	{
		// Receivers read the object back from the "GameObject" key of the notification data.
		Hashtable data = new Hashtable();
		data["GameObject"] = aGameObject;
		
		PostNotification(new Notification(aSender, aName, data));
	}
	
	/// <summary>
	/// As a convenience included this method for passing an int
	/// </summary>
	/// <param name="aSender"></param>
	/// <param name="aName"></param>
	/// <param name="data"></param>
	public void PostNotification(GameObject aSender, string aName, int data)
	{
		Hashtable d = new Hashtable();
		// Receivers read the value back from the "data" key, boxed as an int.
		d["data"] = data;
		
		PostNotification(new Notification(aSender, aName, d));
	}

	public void PostNotification(GameObject aSender, string aName, Hashtable aData) 
	{
		PostNotification(new Notification(aSender, aName, aData));
	}
	/// <summary>
	/// Destroyed observers compare equal to null under Unity's overloaded equality, so they are
	/// collected and pruned after the loop rather than during it. The loop runs over a copy of the
	/// list, so a handler may add or remove observers while it is notified.
	/// </summary>
	void PostNotification(Notification aNotification) 
	{
		ArrayList list = (ArrayList)notifications[aNotification.name];

		if(list == null)
		{
			return;
		}

		foreach (GameObject observer in new ArrayList(list)) 
		{
			// null object, so we keep track of it to possibly remove it from the observer list
			if(observer == null)
			{
				observersToRemove.Add(observer);
			}
			else
			{
				observer.SendMessage(aNotification.name, aNotification, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		foreach (GameObject observerToRemove in observersToRemove)
		{
			list.Remove(observerToRemove);
		}
		observersToRemove.Clear();
	}
}
