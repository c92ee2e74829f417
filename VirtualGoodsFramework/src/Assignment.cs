/*
 * Runtime component for one assignment. Complete grants XP and any currency, spawns a floating
 * currency feedback for this object and the doctor's object, and raises a static completion event.
 * ProgressForward raises a static progress event.
 */
using UnityEngine;

public class Assignment : MonoBehaviour
{
	public delegate void AssignmentEventHandler(Assignment assignment);
	public static event AssignmentEventHandler OnAssignmentProgressed;
	public static event AssignmentEventHandler OnAssignmentCompleted;
	
	public string id;
	
	public int xpAward;
	
	public int currencyAward;
	
	public AssignmentProgressor Progressor
	{
		// The component is looked up again on every get, and the result is null when no progressor
		// is attached.
		get { return this.GetComponent(typeof(AssignmentProgressor)) as AssignmentProgressor; }
	}
	
	public void Complete()
	{		
		Doctor.instance.AwardXP(xpAward);
		
		if(currencyAward > 0) {
			GameManager.instance.AwardCurrency(currencyAward, 0f);
	        FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback(FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.Currency, gameObject, HospitalManager.instance.Doctor.gameObject);
	        ff.SetText(currencyAward.ToString());
		}
		
		if(OnAssignmentCompleted != null) {
			OnAssignmentCompleted(this);
		}
	}
	
	public virtual void ProgressForward()
	{
		if(OnAssignmentProgressed != null) {
			OnAssignmentProgressed(this);
		}
	}
}
