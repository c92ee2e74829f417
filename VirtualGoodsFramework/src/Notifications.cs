/*
 * Collects string constants used as notification names. NotificationCenter uses a name both as the
 * key of its observer table and as the method name it calls through SendMessage, so a receiver's
 * method must be spelled exactly the same.
 */
using UnityEngine;

public class Notifications
{
	/// <summary>
	/// These are const, so their values are compiled into the code that uses them. Changing one
	/// means rebuilding every user.
	/// </summary>
	public const string DataManagerReady = "DataManagerReady";
	
	public const string ButtonPushed = "ButtonPushed";
	public const string MenuScreenSpawned = "MenuScreenSpawned";
	public const string MenuScreenDestroyed = "MenuScreenDestroyed";
	
	public const string SnapMasterComplete = "SnapMasterComplete";
	
	public const string BoatSpawned = "BoatSpawned";
	public const string BoatDespawned = "BoatDespawned";
	public const string RaceStarted = "RaceStarted";
	public const string RaceFinished = "RaceFinished";
	public const string RaceLost = "RaceLost";
	public const string RaceStartTimerStarted = "RaceStartTimerStarted";
	public const string RaceTimerExpired = "RaceTimerExpired";
	public const string RaceTimerChanged = "RaceTimerChanged";
    
    public const string HealthChanged = "HealthChanged";
    public const string PointsChanged = "PointsChanged";
    public const string Death = "Death";
    
    public const string SettingBoatsInvulnerable = "SettingBoatsInvulnerable";
    public const string SettingNoRaceTimerUsed = "SettingNoRaceTimerUsed";
}
