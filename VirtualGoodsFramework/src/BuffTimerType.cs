/*
 * Names the kinds of timed buff the game can run.
 */
using UnityEngine;

public enum BuffTimerType
{
	PlayerQueueEnabler,
	DoctorBuffEnabler,
	WaitingRoomAutomator,
	NurseAutomator,
}
