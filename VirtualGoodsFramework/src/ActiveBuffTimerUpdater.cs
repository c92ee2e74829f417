/*
 * Shows a minutes:seconds countdown for one active buff in the HUD. A caller sets the timer kind
 * with SetBuffTimerType, plus the player or doctor buff sub type that kind needs, and then calls
 * CommitDelegation. CommitDelegation subscribes to the matching static timer event and shows the
 * text only if it subscribed. Each handler filters updates by the stored player or sub type before
 * passing the remaining seconds to SetTime, and OnDestroy removes this object's handler from all
 * four events.
 */
using UnityEngine;

/// <summary>
/// Handles updating SpriteText Objects for Active Buff Timers in the HUD
/// 
/// </summary>
public class ActiveBuffTimerUpdater : MonoBehaviour {
	
	public SpriteText timer;	
	
	private BuffTimerType timerType;
	
	private Player forWhom;
	
	// Optional sub type, used to filter doctor buff timer updates
	private bool doctorBuffTypeSet = false;
	private DoctorBuffEnabler.BuffType doctorBuffType;	
	
	/// <summary>
	/// Removing a handler that was never added has no effect, so all four events are detached
	/// whichever one CommitDelegation used.
	/// </summary>
	void OnDestroy(){
		PlayerQueueEnabler.OnPlayerQueueEnablerTimerUpdated -= HandlePlayerQueueEnablerOnPlayerQueueEnablerTimerUpdated;
		DoctorBuffEnabler.OnDoctorBuffEnablerTimerUpdated -= HandleDoctorBuffEnablerOnDoctorBuffEnablerTimerUpdated;
		WaitingRoomAutomator.OnWaitingRoomAutomatorTimerUpdated -= HandleWaitingRoomAutomatorOnWaitingRoomAutomatorTimerUpdated;
		NurseAutomator.OnNurseAutomatorTimerUpdated -= HandleNurseAutomatorOnNurseAutomatorTimerUpdated;
	}
	
	public void SetBuffTimerType(BuffTimerType type){
		this.timerType = type;
	}
	
	public void SetPlayer(Player player){
		this.forWhom = player;
	}
	
	public void SetDoctorBuffType(DoctorBuffEnabler.BuffType type){
		doctorBuffType = type;
		doctorBuffTypeSet = true;
	}
	
	/// <summary>
	/// Splits whole seconds into minutes and zero-padded seconds; for example 125 gives min 2 and
	/// sec 5, shown as "2:05".
	/// </summary>
	public void SetTime(int time){
		if(timer){
			int min = (int) ((time)/60f);
			int sec = time - (min * 60);
			
			timer.Text = min + ":" + (sec<10 ? "0"+sec : ""+sec);
		}
	}
	
	/// <summary>
	/// Must run after the setters: the doctor kind is skipped without a sub type and the player
	/// queue kind without a player, and either case leaves the text hidden.
	/// </summary>
	public void CommitDelegation(){
		bool connected = false;
		
		switch(timerType){				
		case BuffTimerType.DoctorBuffEnabler:			
			if(doctorBuffTypeSet){				
				DoctorBuffEnabler.OnDoctorBuffEnablerTimerUpdated += HandleDoctorBuffEnablerOnDoctorBuffEnablerTimerUpdated;
				connected = true;
			}			
			break;
		case BuffTimerType.NurseAutomator:			
			NurseAutomator.OnNurseAutomatorTimerUpdated += HandleNurseAutomatorOnNurseAutomatorTimerUpdated;
			connected = true;
			break;
		case BuffTimerType.PlayerQueueEnabler:			
			if(forWhom!=null){
				PlayerQueueEnabler.OnPlayerQueueEnablerTimerUpdated += HandlePlayerQueueEnablerOnPlayerQueueEnablerTimerUpdated;
				connected = true;
			}			
			break;
		case BuffTimerType.WaitingRoomAutomator:				
			WaitingRoomAutomator.OnWaitingRoomAutomatorTimerUpdated += HandleWaitingRoomAutomatorOnWaitingRoomAutomatorTimerUpdated;			
			connected = true;
			break;
		}
		
		if(connected){
			if(timer){
				timer.renderer.enabled = true;
			}
		}		
	}

	private void HandleNurseAutomatorOnNurseAutomatorTimerUpdated (bool isPerpetual, int remainingTime)
	{
		SetTime(remainingTime);
	}

	private void HandleWaitingRoomAutomatorOnWaitingRoomAutomatorTimerUpdated (bool isPerpetual, int remainingTime)
	{
		SetTime(remainingTime);
	}

	private void HandleDoctorBuffEnablerOnDoctorBuffEnablerTimerUpdated (DoctorBuffEnabler.BuffType type, int remainingTime)
	{
		if(doctorBuffType == type){
			SetTime(remainingTime);
		}
	}

	private void HandlePlayerQueueEnablerOnPlayerQueueEnablerTimerUpdated (Player player, int remainingTime)
	{
		if(this.forWhom == player){
			SetTime(remainingTime);
		}
	}
}
