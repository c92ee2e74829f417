using System.Collections.Generic;
using UnityEngine;
using static OpenFeint;

/// <summary>
/// Fetches and holds on to a given user's friends.  
/// </summary>
public class FriendManager : MonoBehaviour {
	
	/// <summary>
	/// When to fetch friends: on request, in Awake or in Start.
	/// </summary>
	public enum WhenEnum {
		Manual,
		Awake, 
		Start
	}
	
	/// <summary>
	/// The friends.
	/// </summary>
	public List<OFUser> friends;
	
	public bool cache;
	
	public float cacheExpiryAgeHours = 24*4; //ninety-six hours
	
	public FriendManager.WhenEnum whenToFetch;
}
