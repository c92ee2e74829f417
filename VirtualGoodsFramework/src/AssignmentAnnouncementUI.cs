/*
 * Announces each newly spawned assignment while enabled: it accepts the assignment at once, fills
 * the reward placeholders in its body text, slides the announcement panel in with a sound, and
 * moves the panel manager back after announcmentDuration seconds.
 */
using UnityEngine;


public class AssignmentAnnouncementUI : MonoBehaviour
{
	public UIPanelManager panelManager;
	public UIPanel announcementPanel;
	public SpriteText announcementText;
	public float announcmentDuration = 4f ;
	
	
	private void OnEnable(){
		AssignmentManager.OnAssignmentSpawned += HandleAssignmentManagerOnAssignmentSpawned;
	}
	private void OnDisable(){
		AssignmentManager.OnAssignmentSpawned -= HandleAssignmentManagerOnAssignmentSpawned;
	}
	
	private void HandleAssignmentManagerOnAssignmentSpawned(AssignmentManager manager, AssignmentDef def){

		manager.AcceptAssignment(def);
		
		string message = def.bodyField;
		message = message.Replace("${xpreward}", def.xpReward.ToString());
		message = message.Replace("${coinreward}", def.coinReward.ToString());
		
		announcementText.Text = message;
		panelManager.BringIn(announcementPanel, UIPanelManager.MENU_DIRECTION.Forwards);
		
		audio.Play();
		
		// Invoke finds Hide by name, so renaming that method stops the panel from closing.
		Invoke("Hide", announcmentDuration);
	}
	
	private void Hide(){
		panelManager.MoveBack();
	}
	

}
