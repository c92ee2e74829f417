/*
 * Shows a queue renderer for the doctor or the nurse, with at most one showing at a time. Each
 * toggle first clears the other player's renderer if it is showing. If the same player's renderer
 * was showing, the toggle just clears it. Otherwise it instantiates the named prefab and generates
 * the queue for that player. So toggling the doctor while the nurse shows replaces the nurse view
 * with a doctor view, and toggling the doctor again hides it.
 */
using UnityEngine;

public class PlayerQueueController : MonoBehaviour
{
	public string queueRendererPrefabName = "player-queue-renderer";
	
	public NurseQueueRendererEnablerButton nurseQueueRendererEnablerButton;
	public DoctorQueueRendererEnablerButton doctorQueueRendererEnablerButton;
		
	/// <summary>
	/// One renderer is shared by both players, so the two flags decide whose queue it currently
	/// holds.
	/// </summary>
	private PlayerQueueRenderer existingQueueRenderer;

	private bool isDoctorShowing;
	private bool isNurseShowing;
	
	/// <summary>
	/// Found lazily in the scene on first access and cached.
	/// </summary>
	private static PlayerQueueController _instance;
	public static PlayerQueueController instance
	{
		get
		{ 
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType(typeof(PlayerQueueController)) as PlayerQueueController;
			}
			
			return _instance;
		}
	}
	
	public void ToggleForDoctor()
	{
		if(isNurseShowing)
		{			
			existingQueueRenderer.Clear(true);	
			isNurseShowing = false;
		}
		
		if(isDoctorShowing)
		{		
			existingQueueRenderer.Clear(true);
			isDoctorShowing = false;
		}
		else
		{
			isDoctorShowing = true;
			
			GameObject queueRendererResource = PrefabManager.instance.Find(queueRendererPrefabName);
			GameObject queueRendererObject = GameObject.Instantiate(queueRendererResource) as GameObject;
			
			// The flag is set before this check, so it stays true even when no object was created.
			if(queueRendererObject)
			{
				existingQueueRenderer = queueRendererObject.GetComponent<PlayerQueueRenderer>();
				existingQueueRenderer.Generate(Doctor.instance);
			}
		}
	}
	
	public void ToggleForNurse()
	{
		if(isDoctorShowing)
		{			
			existingQueueRenderer.Clear(true);	
			isDoctorShowing = false;
		}
		
		if(isNurseShowing)
		{			
			existingQueueRenderer.Clear(true);	
			isNurseShowing = false;
		}
		else
		{
			isNurseShowing = true;
			
			GameObject queueRendererResource = PrefabManager.instance.Find(queueRendererPrefabName);
			GameObject queueRendererObject = GameObject.Instantiate(queueRendererResource) as GameObject;
			
			if(queueRendererObject)
			{
				existingQueueRenderer = queueRendererObject.GetComponent<PlayerQueueRenderer>();
				existingQueueRenderer.Generate(Nurse.instance);
			}
		}
	}
}
