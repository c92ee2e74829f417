/*
 * Holds a static badge string that stays empty until something assigns it.
 */
using UnityEngine;

public class PlayHavenData : MonoBehaviour 
{
	public static string badge = string.Empty;
}
