/*
 * Picks one of seven sprite animations, named 0 to 6, from the patient's mood and replays it only
 * when the level changes; assigning Patient subscribes to mood changes and draws immediately.
 */
using UnityEngine;

public class PatientMoodBar : MonoBehaviour
{
	private const int LEVELS = 7;
	private const float LEVEL_THOLD = 1f/LEVELS;
	
	public MeshRenderer moodBarRenderer;
	public PackedSprite sprite;
	public static bool doNotRender = false;
	
	private Patient patient;
	private static float[] tholds;
	private int lastAnimation = -1;
	
	static PatientMoodBar()
	{
		tholds = new float[LEVELS]; // need the explicit size for mono3
		for(int i=0; i<LEVELS; i++)
		{
			// Thresholds are 0, 1/7, 2/7 and so on up to 6/7.
			tholds[i] = i*LEVEL_THOLD;
		}
	}
	
	public static void SetToNotRender(bool doNotRender)
	{
		PatientMoodBar.doNotRender = doNotRender;
	}
	
	public Patient Patient
	{
		set
		{
			patient = value;
			patient.OnPatientMoodChanged += new Patient.PatientActionHandler(HandlePatientOnPatientMoodChanged);
			CommitMoodValue();
		}
	}
	
	private void HandlePatientOnPatientMoodChanged(Patient patient)
	{
		CommitMoodValue();
	}
	
	public void CommitMoodValue()
	{
		float mood = patient.Mood;
		int level = LEVELS-1;
		// Finds the highest level whose threshold the mood strictly exceeds; for example, mood 0.5
		// passes 3/7 (about 0.43) but not 4/7, giving level 3. A mood of 0 or below runs to -1 and
		// is clamped to 0.
		for(; level>=0; level--)
		{
			if(mood > tholds[level])
			{
				break;
			}
		}
		if(level < 0)
		{
			level = 0;
		}
		// lastAnimation starts at -1, so the first commit always plays an animation.
		if(level != lastAnimation)
		{
			lastAnimation = level;
			sprite.PlayAnim(level.ToString());
		}
	}
}
