/*
 * Drives a hospital character derived from Player. It checks up, cures and discharges patients in
 * beds, carries prescriptions and diagnosis orders in its pockets, and hands them to computers and
 * diagnosis machines. Timed effects such as cleanliness decay, dirt receptiveness, contagion
 * deterrent and the PDA are run with Unity's Invoke and InvokeRepeating, and each has a paired
 * method that restores the reference value when the duration ends. Skill points recalled in Awake
 * become time multipliers that GetCheckupTime and GetCureTime apply. Contagions caught from
 * patients go into a list that a repeating timer decays, and that timer stops once the list is
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity adds a PathFollower, a PackedSprite and a Seeker automatically whenever this component is
/// added to an object.
/// </summary>
[RequireComponent(typeof(PathFollower))]
[RequireComponent(typeof(PackedSprite))]
[RequireComponent(typeof(Seeker))]
public class Doctor : Player
{
	/// <summary>
	/// Static events pass the doctor to subscribers. OnAllPrescriptionsExpired is raised from
	/// OnPatientDied, and OnContagionHosted when HostContagion adds a new contagion.
	/// </summary>
	public delegate void DoctorEventHandler(Doctor doctor);
	public static event DoctorEventHandler OnAllPrescriptionsExpired;
	public static event DoctorEventHandler OnContagionHosted;
	
	/// <summary>
	/// Each skill uses the formula multiplier = 1 - (points / maxPoints) * maxBonus. With these
	/// values, 100 points gives 0.7 and 50 points gives 0.85.
	/// </summary>
	private const int maxPointsCheckupSkill = 100;
	private const float maxBonusCheckupSkill = 0.3f;
	
	private const int maxPointsDiagnosisSkill = 100;
	private const float maxBonusDiagnosisSkill = 0.3f;
	
	private const int maxPointsCureSkill = 100;
	private const float maxBonusCureSkill = 0.3f;
	
	/// <summary>
	/// Used both as the first delay and as the repeat period of the AutoDecayCleanliness timer.
	/// AlterAutoDecayCleanliness changes it at runtime, and refDirtyRate keeps the value captured
	/// in Awake.
	/// </summary>
	public float dirtyRate = 1.0f;				// the interval in seconds at which the hospital auto decays cleanliness
	public float dirtyAmount = 0.0025f;			// the amount by which to decay cleanliness
	public float dirtReceptivness = 1.0f;		// the hospital acquires the patient's dirt, multiplied by this value
	
	/// <summary>
	/// Serves as the repeat period of the AutoDecayContagions timer and also as the amount passed
	/// to Contagion.Decay on each tick.
	/// </summary>
	public float contagionRate = 1.1f;				// the interval at which to decay contagions
	/// <summary>
	/// contagionDeterent starts from this value and returns to it when an AlterContagionDeterent
	/// effect ends.
	/// </summary>
	public float baseContagionDeterent = 0.5f; 		// the baseline chance not to get sick from being healed of a contagion
	
	/// <summary>
	/// ActOnBedStarted compares this with Random.value. At 0.25, the doctor speaks on about a
	/// quarter of bed visits.
	/// </summary>
	public float dialogChance = 0.25f;
	
	/// <summary>
	/// Raised from GetCheckupTime whenever one of the listed checkup tools is applied.
	/// </summary>
	public delegate	void DoctorCheckupToolEventHandler(Def.CheckupTool checkupTool);
	public static event DoctorCheckupToolEventHandler OnCheckupToolUsed;
	
	/// <summary>
	/// Raised from GetCureTime whenever one of the listed cure tools is applied.
	/// </summary>
	public delegate void DoctorCureToolEventHandler(Def.CureTool cureTool);
	public static event DoctorCureToolEventHandler OnCureToolUsed;
	
	/// <summary>
	/// These are factored directly into the checkup and cure times. Their setters do not clamp, so
	/// any value is used as given.
	/// </summary>
	private float checkupBuffMultiplier = 1.0f;
	private float cureBuffMultiplier = 1.0f;
	
	/// <summary>
	/// ActOnBedStarted picks one line at random from the array that matches the patient's state. An
	/// empty array makes the doctor stay silent for that state.
	/// </summary>
	public LocalizedTags.Text[] patientCheckupDialog;
	public LocalizedTags.Text[] patientCureDialog;
	public LocalizedTags.Text[] patientDischargeDialog;
	public LocalizedTags.Text[] patientDeadDialog;

	/// <summary>
	/// The equipped tools read by the switches in GetCheckupTime and GetCureTime. Nothing there
	/// resets them, so a tool applies on every call until it is changed.
	/// </summary>
	private Def.CheckupTool checkupTool;
	private Def.CureTool cureTool;
	
	/// <summary>
	/// Filled lazily by the Nurse property.
	/// </summary>
	private Nurse nurse;
	
	private GameObject uiGameObject;
	
	/// <summary>
	/// Captured in Awake from the inspector values. The Alter methods scale from these rather than
	/// from the current values, so repeated calls do not compound.
	/// </summary>
	private float refDirtyRate;
	private float refDirtReceptivness;
	
	/// <summary>
	/// Stays null until the first HostContagion call creates the list.
	/// </summary>
	private List<Contagion> contagions;
	private float contagionDeterent;
	
	/// <summary>
	/// These start at 0, and their setters clamp negative values to 0.
	/// </summary>
	private float xpBuffMultiplier;
	private float coinBuffMultiplier;

	/// <summary>
	/// These start at 1 and are recomputed from the recalled skill points in Awake.
	/// </summary>
	private float multiplierCheckupSkill = 1.0f;
	private float multiplierDiagnosisSkill = 1.0f;
	private float multiplierCureSkill = 1.0f;

	private int pointsCheckupSkill;
	private int pointsDiagnosisSkill;
	private int pointsCureSkill;
	
	// singleton
	private static Doctor _instance;
	
	// cache for optimization
	private SortPointManager sortPointManager;
	
	// cache for optimization
	private List<Contagion> contagionsToExpire = new List<Contagion>(8);
	
	/// <summary>
	/// Finds the Doctor in the scene on first access and caches it. The getter returns null if no
	/// Doctor exists.
	/// </summary>
	public static Doctor instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType( typeof( Doctor ) ) as Doctor;
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Reference values are captured before any timer starts. Awake then resets the sort point
	/// manager, loads the three skill levels and subscribes to the static events that OnDisable
	/// removes.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		refDirtyRate = dirtyRate;
		refDirtReceptivness = dirtReceptivness;
		
		// Invoke and InvokeRepeating find the method by the string given, so that string must
		// match the method name exactly.
		InvokeRepeating( "AutoDecayCleanliness", dirtyRate, dirtyRate );
		
		contagionDeterent = baseContagionDeterent;

		// Cached here because Update calls Sort on it every frame.
		sortPointManager = SortPointManager.instance;
		sortPointManager.Reset();
		
		RecallPointsCheckupSkill();
		RecallPointsDiagnosisSkill();
		RecallPointsCureSkill();
		
		GameManager.OnLeveledUp += HandleGameDataOnLeveledUp;
		
		Patient.OnPatientCardiacArrest += HandlePatientOnPatientCardiacArrest;
		Patient.OnPatientDied += HandlePatientOnPatientDied;
	}
	
	/// <summary>
	/// Unsubscribes the three static handlers so the static events stop calling into this
	/// component.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable();
		
		GameManager.OnLeveledUp -= HandleGameDataOnLeveledUp;
		
		Patient.OnPatientCardiacArrest -= HandlePatientOnPatientCardiacArrest;
		Patient.OnPatientDied -= HandlePatientOnPatientDied;
	}
	
	/// <summary>
	/// Works the same way as AwardXP but spawns the XPOpenFeint feedback type. The amount is scaled
	/// by xpMultiplier and truncated, so 15 at 1.5 gives 22. Amounts of zero or below are ignored.
	/// </summary>
	public void AwardAchievementXP( int amount )
	{
		if( amount > 0 )
		{
			int easedAmount = (int)( amount * GameManager.instance.xpMultiplier );
			
			GameManager.instance.XP += easedAmount;
			
			FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.XPOpenFeint, gameObject, gameObject );
			if( ff != null )
			{
				ff.SetText( easedAmount.ToString() );
			}
		}
	}	
	
	
	/// <summary>
	/// Scales the amount by the game's xpMultiplier and truncates it, then adds it to XP and shows
	/// a floating number. For example, 10 at 1.25 gives 12. Amounts of zero or below are ignored.
	/// </summary>
	public void AwardXP( int amount )
	{
		if( amount > 0 )
		{
			int easedAmount = (int)( amount * GameManager.instance.xpMultiplier );
			
			GameManager.instance.XP += easedAmount;
			
			FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.XP, gameObject, gameObject );
			if( ff != null )
			{
				ff.SetText( easedAmount.ToString() );
			}
		}
	}
	
	/// <summary>
	/// Restarts the decay timer with an interval of ref * (1 + additiveMultiplier). For example,
	/// ref 1.0 and 0.5 give one decay every 1.5 s. Cancelling the pending resume first means a
	/// second call restarts the duration instead of stacking.
	/// </summary>
	public void AlterAutoDecayCleanliness( float additiveMultiplier, float duration )
	{
		CancelInvoke( "AutoDecayCleanliness" );
		CancelInvoke( "ResumeRefAutoDecayCleanliness" );
		
		dirtyRate = refDirtyRate + refDirtyRate * additiveMultiplier;

		InvokeRepeating( "AutoDecayCleanliness", dirtyRate, dirtyRate );
		
		Invoke( "ResumeRefAutoDecayCleanliness", duration );
	}
	
	/// <summary>
	/// Puts the original interval back after an AlterAutoDecayCleanliness effect ends. The timer
	/// must be cancelled and restarted because InvokeRepeating keeps the period it was started
	/// with.
	/// </summary>
	private void ResumeRefAutoDecayCleanliness()
	{
		CancelInvoke( "AutoDecayCleanliness" );
		
		dirtyRate = refDirtyRate;	
		
		InvokeRepeating( "AutoDecayCleanliness", dirtyRate, dirtyRate );
	}
	
	/// <summary>
	/// Scales the dirt taken from patients in AttendToBed. For example, ref 1.0 and -0.5 give 0.5,
	/// which halves the dirt. A new call replaces the pending restore.
	/// </summary>
	public void AlterDirtReceptiveness( float additiveMultiplier, float duration )
	{
		dirtReceptivness = refDirtReceptivness + refDirtReceptivness * additiveMultiplier;
		
		CancelInvoke( "ResumeRefDirtReceptiveness" );
		
		Invoke( "ResumeRefDirtReceptiveness", duration );
	}
	
	private void ResumeRefDirtReceptiveness()
	{
		dirtReceptivness = refDirtReceptivness;	
	}
	
	/// <summary>
	/// Scales from the base value, so base 0.5 with additiveMultiplier 1 gives 1.0. A new call
	/// cancels and reschedules the restore, which makes the latest duration count.
	/// </summary>
	public void AlterContagionDeterent( float additiveMultiplier, float duration )
	{
		contagionDeterent = baseContagionDeterent  + baseContagionDeterent * additiveMultiplier;	
		
		CancelInvoke( "ResumeBaseContagionDeterent" );
		
		Invoke( "ResumeBaseContagionDeterent", duration );
	}
	
	private void ResumeBaseContagionDeterent()
	{
		contagionDeterent = baseContagionDeterent;	
	}
	
	/// <summary>
	/// Looks up the object tagged "UI" lazily and searches again on every access while none is
	/// found.
	/// </summary>
	private GameObject UI
	{
		get
		{
			if( uiGameObject == null )
			{
				uiGameObject = GameObject.FindGameObjectWithTag( "UI" );
			}
			
			return uiGameObject;
		}
	}	
	
	public Def.CheckupTool CheckupTool
	{
		get
		{
			return checkupTool;
		}
		
		set
		{
			checkupTool = value;
		}
	}
	
	public Def.CureTool CureTool
	{
		get
		{
			return cureTool;
		}
		
		set
		{
			cureTool = value;
		}
	}
	
	/// <summary>
	/// Looks up the object tagged "Nurse" lazily. The property returns null if no such object
	/// exists or if that object has no Nurse component.
	/// </summary>
	private Nurse Nurse
	{
		get
		{
			if( nurse == null )
			{
				GameObject nurseGameObject = GameObject.FindGameObjectWithTag( "Nurse" );
				
				if( nurseGameObject != null )
				{
					nurse = nurseGameObject.GetComponent( typeof( Nurse ) ) as Nurse;
				}
			}
			
			return nurse;
		}
	}
	
	/// <summary>
	/// Re-sorts the sort points every frame, after the base Player update.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		
		sortPointManager.Sort();
	}
	
	/// <summary>
	/// Lowers hospital cleanliness by dirtyAmount on each tick. With the defaults, that is 0.0025
	/// every second. Ticks are skipped while no HospitalManager exists.
	/// </summary>
	private void AutoDecayCleanliness()
	{
		HospitalManager hospitalManager = HospitalManager.instance;
		
		if( hospitalManager )
		{
			hospitalManager.Cleanliness -= dirtyAmount;
		}
	}
	
	/// <summary>
	/// Decays every hosted contagion by contagionRate. Those whose Decay returns false are treated
	/// as expired and removed.
	/// </summary>
	private void AutoDecayContagions()
	{
		if( contagions != null )
		{
			contagionsToExpire.Clear();
			
			foreach( Contagion contagion in contagions ) 
			{
				// make sure it decays before adding to the list (the script returns false before
				// it attempts to decay, so don't waste your time)
				if( !contagion.Decay( contagionRate ) )
				{
					contagionsToExpire.Add( contagion );
				}
			}
			
			// Removal happens in a second pass because removing from contagions inside the first
			// foreach would invalidate its enumerator.
			foreach( Contagion contagion in contagionsToExpire )
			{
				contagions.Remove( contagion );
				
				// destroy the particle
				if( contagion.ParticleEmitter != null )
				{
					Destroy( contagion.ParticleEmitter.gameObject );
				}
			}
			
			// Stops the timer once nothing is hosted. HostContagion starts it again when the list
			// goes from empty to non-empty.
			if( contagions.Count == 0 )
			{
				CancelInvoke( "AutoDecayContagions" );
			}
		}
	}
	
	/// <summary>
	/// Multiplies the illness checkup time by the skill, buff and augment multipliers, then by the
	/// factor of the equipped tool. For example, 10 s with 50 skill points gives 8.5, and an
	/// otoscope then brings it to 6.8. Each call with a tool set also awards points, notifies the
	/// UI and raises OnCheckupToolUsed.
	/// </summary>
	public float GetCheckupTime( Patient patient )
	{
		float checkupTime = patient.illness.checkupTime * multiplierCheckupSkill * checkupBuffMultiplier * GameManager.instance.augmentCheckupSpeedMultiplier;
		
		switch( checkupTool )
		{
		// Every tool case follows the same pattern. Its factor falls from 0.8 to 0.2 as the
		// feedback power rises from Normal to Ultimate, and the 10-point award doubles to 20 for
		// the one patient id the case names.
		case Def.CheckupTool.otoscope:
			{
				int pointAward = 10;
				FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			
				checkupTime *= 0.8f;
				power = FloatyFeedback.PowerEnum.Normal;
				
				if( patient.id == "blind" )
				{
					pointAward *= 2;	
				}
				
				if( Application.isEditor ) Debug.Log( "applied checkup tool: " + checkupTool );
				
				GameObject ui = UI;
				
				if( ui )
				{
					// BroadcastMessage sends "UseTool" with the tool's name to the UI object and
					// all of its children.
					ui.BroadcastMessage( "UseTool", checkupTool.ToString() );
				}
				
				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.CheckupTool, gameObject, gameObject, false );
				if( ff != null )
				{
					ff.SetText( pointAward.ToString() );
					ff.Power = power;
				}
				
				// The points are awarded here, as a side effect of asking for the time.
				HospitalManager.instance.AwardPoints( pointAward );
				
				if( OnCheckupToolUsed != null )
				{
					OnCheckupToolUsed.Invoke( checkupTool );
				}
			}
			
			break;
			
		case Def.CheckupTool.sphygmomanometer:
			{
				int pointAward = 10;
				FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			
				checkupTime *= 0.65f;
				power = FloatyFeedback.PowerEnum.Good;
				
				if( patient.id == "egomaniac" )
				{
					pointAward *= 2;	
				}
				
				if( Application.isEditor ) Debug.Log( "applied checkup tool: " + checkupTool );
				
				GameObject ui = UI;
				
				if( ui )
				{
					ui.BroadcastMessage( "UseTool", checkupTool.ToString() );
				}
				
				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.CheckupTool, gameObject, gameObject, false );
				if( ff != null )
				{
					ff.SetText( pointAward.ToString() );
					ff.Power = power;
				}
				
				HospitalManager.instance.AwardPoints( pointAward );
				
				if( OnCheckupToolUsed != null )
				{
					OnCheckupToolUsed.Invoke( checkupTool );
				}
			}
			
			break;
			
		case Def.CheckupTool.hammer:
			{
				int pointAward = 10;
				FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			
				checkupTime *= 0.5f;
				power = FloatyFeedback.PowerEnum.Great;
				
				if( patient.id == "narcolepsy" )
				{
					pointAward *= 2;	
				}
				
				if( Application.isEditor ) Debug.Log( "applied checkup tool: " + checkupTool );
				
				GameObject ui = UI;
				
				if( ui )
				{
					ui.BroadcastMessage( "UseTool", checkupTool.ToString() );
				}
				
				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.CheckupTool, gameObject, gameObject, false );
				if( ff != null )
				{
					ff.SetText( pointAward.ToString() );
					ff.Power = power;
				}
				
				HospitalManager.instance.AwardPoints( pointAward );
				
				if( OnCheckupToolUsed != null )
				{
					OnCheckupToolUsed.Invoke( checkupTool );
				}
			}
			
			break;
			
		case Def.CheckupTool.thermometer:
			{
				int pointAward = 10;
				FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			
				checkupTime *= 0.35f;
				power = FloatyFeedback.PowerEnum.Super;
				
				if( patient.id == "fire" )
				{
					pointAward *= 2;	
				}
				
				if( Application.isEditor ) Debug.Log( "applied checkup tool: " + checkupTool );
				
				GameObject ui = UI;
				
				if( ui )
				{
					ui.BroadcastMessage( "UseTool", checkupTool.ToString() );
				}
				
				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.CheckupTool, gameObject, gameObject, false );
				if( ff != null )
				{
					ff.SetText( pointAward.ToString() );
					ff.Power = power;
				}
				
				HospitalManager.instance.AwardPoints( pointAward );
				
				if( OnCheckupToolUsed != null )
				{
					OnCheckupToolUsed.Invoke( checkupTool );
				}
			}
			
			break;
			
		case Def.CheckupTool.cylindricalprobe:
			{
				int pointAward = 10;
				FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			
				checkupTime *= 0.2f;
				power = FloatyFeedback.PowerEnum.Ultimate;
				
				if( patient.id == "alien" )
				{
					pointAward *= 2;	
				}
				
				if( Application.isEditor ) Debug.Log( "applied checkup tool: " + checkupTool );
				
				GameObject ui = UI;
				
				if( ui )
				{
					ui.BroadcastMessage( "UseTool", checkupTool.ToString() );
				}
				
				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.CheckupTool, gameObject, gameObject, false );
				if( ff != null )
				{
					ff.SetText( pointAward.ToString() );
					ff.Power = power;
				}
				
				HospitalManager.instance.AwardPoints( pointAward );
				
				if( OnCheckupToolUsed != null )
				{
					OnCheckupToolUsed.Invoke( checkupTool );
				}
			}
			
			break;
			
		// With no matching tool, the scaled time is returned without any award, broadcast or
		// event.
		default:
			break;
		}
		
		return checkupTime;
	}
	
	/// <summary>
	/// Works like GetCheckupTime, but uses the cure time, the cure skill multiplier and the
	/// equipped cure tool. This switch has no default case, so any other tool value returns the
	/// scaled time with no side effects.
	/// </summary>
	public float GetCureTime( Patient patient )
	{
		float cureTime = patient.illness.cureTime * multiplierCureSkill * cureBuffMultiplier * GameManager.instance.augmentCureSpeedMultiplier;
		
		switch( cureTool )
		{
		case Def.CureTool.scissors:
			{
				int pointAward = 10;
				FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			
				cureTime *= 0.8f;
				power = FloatyFeedback.PowerEnum.Normal;
				
				if( patient.id == "acne" )
				{
					pointAward *= 2;	
				}
				
				if( Application.isEditor ) Debug.Log( "applied cure tool: " + cureTool );
				
				GameObject ui = UI;
				
				if( ui )
				{
					ui.BroadcastMessage( "UseTool", cureTool.ToString() );
				}
				
				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.CureTool, gameObject, gameObject );
				if( ff != null )
				{
					ff.SetText( pointAward.ToString() );
					ff.Power = power;
				}
				
				HospitalManager.instance.AwardPoints( pointAward );
				
				if( OnCureToolUsed != null )
				{
					OnCureToolUsed.Invoke( cureTool );
				}
			}
			
			break;
			
		case Def.CureTool.bandage:
			{
				int pointAward = 10;
				FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			
				power = FloatyFeedback.PowerEnum.Good;
				cureTime *= 0.65f;
				
				if( patient.id == "burned" )
				{
					pointAward *= 2;	
				}
				
				if( Application.isEditor ) Debug.Log( "applied cure tool: " + cureTool );
				
				GameObject ui = UI;
				
				if( ui )
				{
					ui.BroadcastMessage( "UseTool", cureTool.ToString() );
				}
				
				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.CureTool, gameObject, gameObject );
				if( ff != null )
				{
					ff.SetText( pointAward.ToString() );
					ff.Power = power;
				}
				
				HospitalManager.instance.AwardPoints( pointAward );
				
				if( OnCureToolUsed != null )
				{
					OnCureToolUsed.Invoke( cureTool );
				}
			}
			
			break;
			
		case Def.CureTool.ducttape:
			{
				int pointAward = 10;
				FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			
				power = FloatyFeedback.PowerEnum.Great;
				cureTime *= 0.5f;
				
				if( patient.id == "brokenbody" )
				{
					pointAward *= 2;	
				}
				
				if( Application.isEditor ) Debug.Log( "applied cure tool: " + cureTool );
				
				GameObject ui = UI;
				
				if( ui )
				{
					ui.BroadcastMessage( "UseTool", cureTool.ToString() );
				}
				
				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.CureTool, gameObject, gameObject );
				if( ff != null )
				{
					ff.SetText( pointAward.ToString() );
					ff.Power = power;
				}
				
				HospitalManager.instance.AwardPoints( pointAward );
				
				if( OnCureToolUsed != null )
				{
					OnCureToolUsed.Invoke( cureTool );
				}
			}
			
			break;
			
		case Def.CureTool.saw:
			{
				int pointAward = 10;
				FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			
				cureTime *= 0.35f;
				power = FloatyFeedback.PowerEnum.Super;
				
				if( patient.id == "chickenpox" )
				{
					pointAward *= 2;	
				}
				
				if( Application.isEditor ) Debug.Log( "applied cure tool: " + cureTool );
				
				GameObject ui = UI;
				
				if( ui )
				{
					ui.BroadcastMessage( "UseTool", cureTool.ToString() );
				}
				
				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.CureTool, gameObject, gameObject );
				if( ff != null )
				{
					ff.SetText( pointAward.ToString() );
					ff.Power = power;
				}
				
				HospitalManager.instance.AwardPoints( pointAward );
				
				if( OnCureToolUsed != null )
				{
					OnCureToolUsed.Invoke( cureTool );
				}
			}
			
			break;
			
		case Def.CureTool.scalpel:
			{
				int pointAward = 10;
				FloatyFeedback.PowerEnum power = FloatyFeedback.PowerEnum.Normal;
			
				cureTime *= 0.2f;
				power = FloatyFeedback.PowerEnum.Ultimate;
				
				if( patient.id == "alien" )
				{
					pointAward *= 2;	
				}
				
				if( Application.isEditor ) Debug.Log( "applied cure tool: " + cureTool );
				
				GameObject ui = UI;
				
				if( ui )
				{
					ui.BroadcastMessage( "UseTool", cureTool.ToString() );
				}
				
				FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.CureTool, gameObject, gameObject );
				if( ff != null )
				{
					ff.SetText( pointAward.ToString() );
					ff.Power = power;
				}
				
				HospitalManager.instance.AwardPoints( pointAward );
				
				if( OnCureToolUsed != null )
				{
					OnCureToolUsed.Invoke( cureTool );
				}
			}
			
			break;
		}
		
		return cureTime;
	}
	
	/// <summary>
	/// The event fires only when the pockets are completely empty, so a diagnosis order still held
	/// blocks it just as a prescription does.
	/// </summary>
	protected override void OnPatientDied( Patient patient )
	{
		base.OnPatientDied( patient );
		
		if( pockets.Count == 0 && OnAllPrescriptionsExpired != null )
		{
			OnAllPrescriptionsExpired( this );
		}
	}
	
	private bool hasPDA;
	
	public bool HasPDA
	{
		get
		{
			return hasPDA;
		}
		
		set
		{
			hasPDA = value;
		}
	}
	
	/// <summary>
	/// Turns the PDA on for the given number of seconds. Calling it again while the PDA is active
	/// cancels the old expiry and counts the new duration from now.
	/// </summary>
	public void GivePDA( float duration )
	{
		hasPDA = true;
		
		CancelInvoke( "TakePDA" );
		Invoke( "TakePDA", duration );
	}
	
	private void TakePDA()
	{
		hasPDA = false;
	}
	
	/// <summary>
	/// Returns true as soon as any pharmacy reports a prescription for the bed. It returns false
	/// when there are no pharmacies.
	/// </summary>
	private bool PharmaciesHavePrescriptionFor( Bed bed )
	{
		foreach( Pharmacy pharmacy in Pharmacy.Pharmacies )
		{
			if( pharmacy.HasPrescriptionFor( bed ) )
			{
				return true;	
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Decides whether a queued object can be acted on. A null object counts as actable. A full bed
	/// is actable only if nothing for its patient is already under way. A computer is actable only
	/// while prescriptions are held. A diagnosis machine is actable if it has prepared
	/// prescriptions, or if it has charges and the doctor holds an order for it. Any other object
	/// defers to its PhysicalObject, or else counts as actable.
	/// </summary>
	protected override bool ObjectOfInterestIsActable( GameObject objectOfInterest )
	{
		if( objectOfInterest == null )
		{
			return true;
		}
		
		if( objectOfInterest.tag == "Bed" )
		{
			Bed bed = objectOfInterest.GetComponent( typeof( Bed ) ) as Bed;
			
			if( bed.State == Bed.States.Full )
			{
				// don't want to queue a patient if they already have a prescription or cure
				return bed.IsInteractable( this ) && !Nurse.HasCureFor( bed ) && !HasPrescriptionFor( bed ) && !HasDiagnosisOrderFor( bed ) && !PharmaciesHavePrescriptionFor( bed ) && !bed.Occupant.IsRecovering && !( bed.Occupant.IsHealed && bed.DischargeDisabled );
			}
			else
			{
				// Beds in any state other than Full are never actable.
				return false;
			}
		}
		else if( objectOfInterest.tag == "Computer" )
		{
			return HasPrescriptions;
		}
		else if( objectOfInterest.tag == "DiagnosisMachine" )
		{
			DiagnosisMachine dm = objectOfInterest.GetComponent( typeof( DiagnosisMachine ) ) as DiagnosisMachine;
			
			return dm.IsInteractable( this ) && ( dm.HasPreparedPrescriptions || ( dm.HasCharges && HasDiagnosisOrderFor( dm ) ) );
		}
		
		PhysicalObject po = objectOfInterest.GetComponent<PhysicalObject>();
		
		if( po != null )
		{
			return po.IsInteractable( this );	
		}
		
		
		return true;
	}
	
	/// <summary>
	/// Scans the whole action queue for an object tagged "Computer". AttendToBed and
	/// AttendToMachine use this to avoid pulsating computers when one is already queued.
	/// </summary>
	public bool HasComputerInActionQueue
	{
		get
		{
			foreach( GameObject go in objectQueue )
			{
				if( go.tag == "Computer" )
				{
					return true;
				}
			}
			
			return false;
		}
	}
	
	/// <summary>
	/// Stops at the first pocketed item of type Prescription. Diagnosis orders are ignored.
	/// </summary>
	public bool HasPrescriptions
	{
		get
		{
			foreach( PocketableItem pocketableItem in pockets )
			{
				if( pocketableItem.type == PocketableItem.TypeEnum.Prescription )
				{
					return true;
				}
			}
			
			return false;
		}
	}
	
	public int NumPrescriptions
	{
		get 
		{
			int count = 0;
			
			foreach( PocketableItem pocketableItem in pockets )
			{
				if( pocketableItem.type == PocketableItem.TypeEnum.Prescription )
				{
					count++;
				}
			}
			
			return count;
		}
	}
	
	/// <summary>
	/// Matches on both the item type and the bed reference.
	/// </summary>
	public bool HasPrescriptionFor( Bed bed )
	{
		foreach( PocketableItem pocketableItem in pockets )
		{
			if( pocketableItem.type == PocketableItem.TypeEnum.Prescription && pocketableItem.bed == bed )
			{
				return true;	
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Removes only the first prescription found for the bed. Any further ones for the same bed
	/// stay in the pockets.
	/// </summary>
	public void ClearPrescriptionsFor( Bed bed )
	{
		PocketableItem invalidPrescription = null;
		
		foreach( PocketableItem pocketableItem in pockets )
		{
			if( pocketableItem.type == PocketableItem.TypeEnum.Prescription && pocketableItem.bed == bed )
			{
				invalidPrescription = pocketableItem;
				break;
			}
		}
		
		if( invalidPrescription != null )
		{
			pockets.Remove( invalidPrescription );
		}
	}
	
	/// <summary>
	/// Matches on the machine id, not the machine instance, so an order fits any machine that
	/// shares that id.
	/// </summary>
	public bool HasDiagnosisOrderFor( DiagnosisMachine machine )
	{
		foreach( PocketableItem pocketableItem in pockets )
		{
			if( pocketableItem.type == PocketableItem.TypeEnum.DiagnosisOrder && pocketableItem.id == machine.id )
			{
				return true;	
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// First checks the doctor's own pockets. It then asks each diagnosis machine whose id matches
	/// the patient's first required machine whether it holds an order for this bed. Later required
	/// machines are not consulted.
	/// </summary>
	public bool HasDiagnosisOrderFor( Bed bed )
	{
		foreach( PocketableItem pocketableItem in pockets )
		{
			if( pocketableItem.type == PocketableItem.TypeEnum.DiagnosisOrder && pocketableItem.bed == bed )
			{
				return true;	
			}
		}
		
		// the doc is not currently holding an order for the patient, check the machines for one
		if( bed.Occupant != null && bed.Occupant.illness.requiredMachines != null && bed.Occupant.illness.requiredMachines.Length > 0 )
		{
			string machineID = bed.Occupant.illness.requiredMachines[0].machineId;

			List<Machine> machines = HospitalManager.instance.Machines;
			
			foreach( Machine machine in machines )
			{
				if( machine is DiagnosisMachine )
				{
					DiagnosisMachine dm = (DiagnosisMachine) machine;
					
					if( dm.id == machineID	 )
					{
						if( dm.HasOrderFor( bed ) )
						{
							return true;	
						}
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Like ClearPrescriptionsFor, this removes only the first matching diagnosis order.
	/// </summary>
	public void ClearDiagnosisOrderFor( Bed bed )
	{
		PocketableItem invalidDiagnosisOrder = null;
		
		foreach( PocketableItem pocketableItem in pockets )
		{
			if( pocketableItem.type == PocketableItem.TypeEnum.DiagnosisOrder && pocketableItem.bed == bed )
			{
				invalidDiagnosisOrder = pocketableItem;
				break;
			}
		}
		
		if( invalidDiagnosisOrder != null )
		{
			pockets.Remove( invalidDiagnosisOrder );
		}
	}
	
	/// <summary>
	/// Returns the pockets list itself, so changes made by callers affect the doctor directly.
	/// </summary>
	public List<PocketableItem> PocketedItems
	{
		get 
		{ 
			return pockets;
		}
	}
		
	/// <summary>
	/// Collects the prescriptions first and removes them afterwards, because removing inside the
	/// foreach over pockets would break its enumerator. Diagnosis orders are kept.
	/// </summary>
	public void ClearPrescriptions()
	{
		List<PocketableItem> removing = new List<PocketableItem>( 4 );
		
		foreach( PocketableItem pi in pockets )
		{
			if( pi.type == PocketableItem.TypeEnum.Prescription )
			{
				removing.Add( pi );
			}
		}
		
		foreach( PocketableItem pi in removing )
		{
			pockets.Remove( pi );
		}
	}
	
	/// <summary>
	/// Runs when the doctor starts acting on a bed. It may have the doctor say a line chosen from
	/// the patient's state. States without a case, such as CardiacArrest, never produce a line.
	/// </summary>
	protected override void ActOnBedStarted( Bed bed )
	{
		Patient patient = bed.Occupant;
		
		if( patient != null )
		{
			if( patient.id.StartsWith( "zom" ) )
			{
				return; // zombies don't talk
			}
			
			// Random.value lies between 0 and 1, so this passes about dialogChance of the time.
			if( Random.value <= dialogChance )
			{
				switch( patient.State )
				{
				case Patient.StateEnum.Sick:
					if( patientCheckupDialog.Length > 0 )
					{
						Say( patientCheckupDialog[ Random.Range( 0, patientCheckupDialog.Length ) ] );
					}
					
					break;
					
				case Patient.StateEnum.CheckedOn:
					if( patientCureDialog.Length > 0 )
					{
						Say( patientCureDialog[ Random.Range( 0, patientCureDialog.Length ) ] );
					}
					
					break;
					
				case Patient.StateEnum.Healed:
					if( patientDischargeDialog.Length > 0 )
					{
						Say( patientDischargeDialog[ Random.Range( 0, patientDischargeDialog.Length ) ] );
					}
					
					break;
					
				case Patient.StateEnum.Dead:
					if( patientDeadDialog.Length > 0 )
					{
						Say( patientDeadDialog[ Random.Range( 0, patientDeadDialog.Length ) ] );
					}
					
					break;
				}
			}
		}
	}
	
	// this function is supposed to mirror Nurse.AdministerToPatient, just to behave differently based on the patient state
	public override void AttendToBed( Bed bed )
	{
		Patient patient = bed.Occupant;
		
		if( patient != null )
		{
			bool okToTransferDirt = true;
			bool doMoodChange = true;
			
			switch( patient.State )
			{
			// When the illness needs machines, the doctor pockets one diagnosis order per required
			// machine. Otherwise the doctor pockets a prescription for the patient's current
			// medicine.
			case Patient.StateEnum.Sick:
				
				/////////////////////////////////////////////////////
				// SICK
				// this is the first interaction you get with a patient
				if( patient.illness.requiredMachines != null && patient.illness.requiredMachines.Length > 0 )
				{
					// do we need to do a diagnosis before proceeding?
					foreach( RequiredMachineDef def in patient.illness.requiredMachines )
					{
						// The order carries the machine id, the bed, the hook, the illness and the
						// current medicine. HasDiagnosisOrderFor and AttendToMachine later match
						// on these.
						PocketableItem pi = new PocketableItem();
						pi.type = PocketableItem.TypeEnum.DiagnosisOrder;
						pi.id = def.machineId;
						pi.bed = bed;
						
						pi.hookId = bed.HookId;

						pi.illness = patient.illness;
						
						pi.medicine = patient.medicine[ patient.MedicineIndex ];
						
						pockets.Add( pi );
						
						// Called once for each required machine, so an illness that needs two
						// machines triggers it twice.
						patient.OnDoctorCheckedUp();
						
						foreach( Machine machine in MachineRegistry.instance.GetMachinesById( def.machineId ) )
						{
							// Machines already queued are not pulsated, since the doctor is
							// already heading to them.
							if( !HasMachineInActionQueue( machine ) )
							{
								machine.Pulsate();
							}
						}
					}				
				}
				else
				{ // just go to the computer
					PocketableItem pi = new PocketableItem();
					pi.type = PocketableItem.TypeEnum.Prescription;
					pi.id = patient.medicine[ patient.MedicineIndex ].id;
					pi.bed = bed;
					pi.illness = patient.illness;
					pi.medicine = patient.medicine[ patient.MedicineIndex ];
					pi.hookId = bed.HookId;

					pockets.Add( pi );
					
					patient.OnDoctorCheckedUp();
					
					// make the computer pulsate
					// but only if there isn't a computer currently in the action queue
					// and (most importantly) if the doc is holding any prescriptions
					if( HasPrescriptions )
					{
						// With a PDA, only the closest computer is contacted. Without one, every
						// computer pulsates unless a computer is already in the action queue.
						if( hasPDA ) // communicate via PDA, only need one computer
						{
							Computer computer = (Computer) Computer.ClosestComputer( me.position );
							
							computer.CommunicateWithPDA();
						}
						else
						{
							if( !HasComputerInActionQueue )
							{
								foreach( Computer computer in Computer.Computers )
								{
									computer.Pulsate();
								}
							}
						}
					}
				}
				
				// The doctor first tries to catch the patient's contagion. Only if that fails does
				// the doctor try to pass on contagions already hosted, so a single visit does one
				// or the other.
				if( !patient.AttemptToHostContagion( this ) )
				{
					AttemptToTransmitContagions( patient );
				}
				
				break;
				
			case Patient.StateEnum.CheckedOn:

				/////////////////////////////////////////////////////
				// CHECKEDON
				
				if( bed.HasCure )
				{
					bed.ApplyCureToPatient();
				}
				
				if( !patient.AttemptToHostContagion( this ) )
				{
					AttemptToTransmitContagions( patient );
				}
				
				break;
				
			case Patient.StateEnum.Healed:

				/////////////////////////////////////////////////////
				// HEALED
				
				if( !bed.DischargeDisabled )
				{
					// Discharge is skipped while the bed disables it, but the dirt and mood
					// effects are still turned off.
					bed.OnPatientDischarged();
				}
				
				okToTransferDirt = false;
				doMoodChange = false; // healed patients don't want doctors to clean their filthy beds
				
				break;
				
			// There is no state-specific action here, but mood and dirt are still applied after
			// the switch.
			case Patient.StateEnum.CardiacArrest:

				/////////////////////////////////////////////////////
				// CARDIACARREST
				
				break;
				
			case Patient.StateEnum.Dead:

				/////////////////////////////////////////////////////
				// DEAD
				// time to roll out the bodies
				
				bed.OnPatientDischarged();
				
				// no mood changes, you don't care about the bed of the dead
				doMoodChange = false;
				
				break;
			}
			
			if( doMoodChange )
			{
				patient.IncreaseMoodIfPossible();
			}
			
			// The int returned by AlterCleanliness sets the feedback strength. For example, 25 is
			// shown as Great, 15 as Good, and 5 keeps the default power. Losses of 0 or less spawn
			// no feedback.
			if( okToTransferDirt )
			{
				int cleanlinessLost = HospitalManager.instance.AlterCleanliness( patient.Dirt * dirtReceptivness );
				
				if( cleanlinessLost > 0 )
				{
					FloatyFeedback ff = FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Negative, FloatyFeedbackManager.TypeEnum.Cleanliness, patient.gameObject, gameObject );
				
					if( ff != null )
					{
						if( cleanlinessLost >= 20 )
						{
							ff.Power = FloatyFeedback.PowerEnum.Great;
						}
						else if( cleanlinessLost >= 10 )
						{
							ff.Power = FloatyFeedback.PowerEnum.Good;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks up every prepared prescription from the machine, and if the machine has charges, hands
	/// over every pocketed diagnosis order with its id. All resulting patients then share one
	/// batched points award.
	/// </summary>
	public void AttendToMachine( DiagnosisMachine machine )
	{
		int numPrescriptions = 0;

		// The prepared prescriptions are read before the machine is told to clear them, and the
		// loop below works only from prepped.
		PocketableItem[] prepped = machine.PreparedPrescriptions;

		machine.ClearPreparedPrescriptions();
		
		// stop all pulsating machines
		foreach( Machine m in MachineRegistry.instance.GetMachinesById( machine.id ) )
		{
			m.StopPulsate();
		}
		
		int numPreps = 0;

		List<int> pointAwards = new List<int>( prepped.Length );
		// LowestHealthReached, not current health, is what is paired with each points award here;
		// pointAwards and lowestHealths must stay index-aligned because both are passed to
		// AwardPoints together.
		List<float> lowestHealths = new List<float>( prepped.Length );
		List<Patient> patientPoints = new List<Patient>( prepped.Length );

		foreach( PocketableItem item in prepped )
		{
			
			// Null entries and items that are not prescriptions are skipped and add nothing to the
			// award lists.
			if( item != null && item.type == PocketableItem.TypeEnum.Prescription )
			{
				patientPoints.Add( item.bed.Occupant );
				
				
				pockets.Add( item );

				
				numPrescriptions++;
				numPreps++;

				pointAwards.Add( item.bed.Occupant.pointsAward );
				lowestHealths.Add( item.bed.Occupant.LowestHealthReached );

				// DontRequireReceiver keeps these broadcasts from logging an error when no
				// component on the bed handles the message.
				item.bed.BroadcastMessage( "OnPatientStatusChanged", "checkedup", SendMessageOptions.DontRequireReceiver );
				item.bed.BroadcastMessage( "OnDoctorPickedUpMachinePrescription", item, SendMessageOptions.DontRequireReceiver );
				
				if( hasPDA ) // communicate via PDA, only need one computer
				{
					Computer computer = (Computer) Computer.ClosestComputer( me.position );
					
					computer.CommunicateWithPDA();
				}
				else
				{
					// make the computer pulsate
					if( !HasComputerInActionQueue )
					{
						foreach( Computer computer in Computer.Computers )
						{
							computer.Pulsate();
						}
					}
				}
			}
		}

		int numDiagnosisOrders = 0;
		
		
		// All matching orders are handed over together, and at most one charge is used per visit,
		// so three orders still cost one charge.
		if( machine.HasCharges )
		{
			List<PocketableItem> processing = new List<PocketableItem>( 4 );

			foreach( PocketableItem item in pockets )
			{
				if( item != null && item.type == PocketableItem.TypeEnum.DiagnosisOrder && item.id == machine.id )
				{
					patientPoints.Add( item.bed.Occupant );

					
					
					machine.AddDiagnosisOrder( item );
					
					numPrescriptions++;
					numDiagnosisOrders++;

					pointAwards.Add( item.bed.Occupant.pointsAward );
					lowestHealths.Add( item.bed.Occupant.LowestHealthReached );

					processing.Add( item );
				}
			}
			
			if( processing.Count > 0 )
			{
				machine.CurrentCharges--;
			}
			
			// Orders are removed after the scan because changing pockets during its own foreach
			// would throw.
			foreach( PocketableItem item in processing )
			{
				pockets.Remove( item );
			}
		}
		
		if( numPrescriptions > 0 )
		{
			// Each award is paired with the patient's lowest health reached. A bonus of points *
			// CurrentMultiplierBonus, truncated, is then awarded separately and added to the shown
			// total. For example, 100 with a bonus of 0.25 gives 25 more, for 125.
			int points = HospitalManager.instance.AwardPoints( pointAwards.ToArray(), lowestHealths.ToArray() );


				float augment = scoreMultiplier.CurrentMultiplierBonus;
				float easedAmount = points * augment;
				int roundedPoints = (int) easedAmount;
				
				if( roundedPoints > 0 )
				{
					points += roundedPoints;
					HospitalManager.instance.AwardPoints( roundedPoints ); // award bonus every time
				}
				
			FloatyFeedback ff;
			
			if( numDiagnosisOrders > 0 )
			{
				ff = FloatyFeedbackManager.instance.SpawnFeedback(
				FloatyFeedbackManager.DirectionEnum.Positive,
				FloatyFeedbackManager.TypeEnum.Action, machine.gameObject, machine.gameObject, false );
				
				if( ff != null )
				{
					ff.ApplyMetaData( new object[] { FloatyFeedbackActionConfigurator.ActionEnum.analyze } );
				}
			}
			
			// When analyze feedback was also spawned, the diagnose feedback gets 1.5 as an extra
			// argument. Otherwise it gets 0.
			if( numPreps > 0 )
			{
				ff = FloatyFeedbackManager.instance.SpawnFeedback(
				FloatyFeedbackManager.DirectionEnum.Positive,
				FloatyFeedbackManager.TypeEnum.Action, machine.gameObject, machine.gameObject, numDiagnosisOrders > 0 ? 1.5f : 0.0f, false );
			
				if( ff != null )
				{
					ff.ApplyMetaData( new object[] { FloatyFeedbackActionConfigurator.ActionEnum.diagnose } );
				}
			}
			
			ff = FloatyFeedbackManager.instance.SpawnFeedback(
				FloatyFeedbackManager.DirectionEnum.Positive,
				FloatyFeedbackManager.TypeEnum.Points, gameObject, machine.gameObject );
			
			if( ff != null )
			{
				ff.SetText( points.ToString() );
				// The score multiplier's current level is cast straight to a feedback power, so
				// the level values must fit inside PowerEnum.
				ff.Power = (FloatyFeedback.PowerEnum) scoreMultiplier.CurrentLevel;
			}
			
			// numPrescriptions equals the number of entries in patientPoints, so the total is
			// split evenly. For example, 125 points over 2 patients gives 62.5 each.
			float pointsPerPatient = (float) points / (float) numPrescriptions;
			
			foreach( Patient patient in patientPoints )
			{
				patient.RegisterPoints( pointsPerPatient );
			}
		}
	}
	
	/// <summary>
	/// Shows level-up feedback on the doctor. The new level value is not used.
	/// </summary>
	private void HandleGameDataOnLeveledUp( int value )
	{
		FloatyFeedbackManager.instance.SpawnFeedback( FloatyFeedbackManager.DirectionEnum.Positive, FloatyFeedbackManager.TypeEnum.LevelUp, gameObject, gameObject, false );
	}

	
	public float XPBuffMultiplier
	{
		get { return xpBuffMultiplier; }
		set { xpBuffMultiplier = Mathf.Max( 0.0f, value ); }
	}
	
	public float CoinBuffMultiplier
	{
		get { return coinBuffMultiplier; }
		set { coinBuffMultiplier = Mathf.Max( 0.0f, value ); }
	}
	
	public float CheckupBuffMultiplier
	{
		get { return checkupBuffMultiplier; }
		set { checkupBuffMultiplier = value; }
	}
	
	public float CureBuffMultiplier
	{
		get { return cureBuffMultiplier; }
		set { cureBuffMultiplier = value; }
	}

	/// <summary>
	/// Cardiac arrest and death both trigger the same alert reaction.
	/// </summary>
	private void HandlePatientOnPatientCardiacArrest( Patient patient )
	{
		EmitReaction( Reaction.alert );
	}
	
	private void HandlePatientOnPatientDied( Patient patient )
	{
		EmitReaction( Reaction.alert );
	}
	
	/// <summary>
	/// Loads the stored checkup skill points by key and immediately refreshes the checkup
	/// multiplier.
	/// </summary>
	public void RecallPointsCheckupSkill()
	{
		pointsCheckupSkill = SkillManager.Recall( "skill-checkup" );
		CalculateMultiplierCheckupSkill();
	}
	
	/// <summary>
	/// Setting the points recomputes the multiplier, so the two never drift apart.
	/// </summary>
	public int PointsCheckupSkill
	{
		get { return pointsCheckupSkill; }
		set 
		{ 
			pointsCheckupSkill = value;
			CalculateMultiplierCheckupSkill();
		}
	}
	
	/// <summary>
	/// The result is not clamped. 100 points give 0.7, 150 would give 0.55, and negative points
	/// would push the multiplier above 1.
	/// </summary>
	public void CalculateMultiplierCheckupSkill()
	{
		multiplierCheckupSkill = 1.0f - ( (float) pointsCheckupSkill / (float) maxPointsCheckupSkill ) * maxBonusCheckupSkill;
	}
	
	public void RecallPointsDiagnosisSkill()
	{
		pointsDiagnosisSkill = SkillManager.Recall( "skill-diagnosis" );
		CalculateMultiplierDiagnosisSkill();
	}
	
	public int PointsDiagnosisSkill
	{
		get { return pointsDiagnosisSkill; }
		set 
		{ 
			pointsDiagnosisSkill= value;
			CalculateMultiplierDiagnosisSkill();
		}
	}
	
	/// <summary>
	/// Same formula as the checkup skill. The result is exposed through MultiplierDiagnosisSkill.
	/// </summary>
	public void CalculateMultiplierDiagnosisSkill()
	{
		multiplierDiagnosisSkill = 1.0f - ( (float) pointsDiagnosisSkill / (float) maxPointsDiagnosisSkill ) * maxBonusDiagnosisSkill;
	}
	
	public void RecallPointsCureSkill()
	{
		pointsCureSkill = SkillManager.Recall( "skill-cure" );
		CalculateMultiplierCureSkill();
	}
	
	public int PointsCureSkill
	{
		get { return pointsCureSkill; }
		set 
		{ 
			pointsCureSkill = value;
			CalculateMultiplierCureSkill();
		}
	}
	
	/// <summary>
	/// Same formula as the checkup skill, applied to the cure time in GetCureTime.
	/// </summary>
	public void CalculateMultiplierCureSkill()
	{
		multiplierCureSkill = 1.0f - ( (float) pointsCureSkill / (float) maxPointsCureSkill ) * maxBonusCureSkill;
	}
	
	public float MultiplierDiagnosisSkill
	{
		get { return multiplierDiagnosisSkill; }
	}
	
	/// <summary>
	/// The value passed to IsContracted grows with cleanliness. With a deterrent of 0.5, full
	/// cleanliness 1.0 gives 1.0, and cleanliness 0 gives 0.25.
	/// </summary>
	public bool CanHostContagion( Contagion contagion )
	{
		return contagion.IsContracted( contagionDeterent * ( 1.5f * HospitalManager.instance.Cleanliness + 0.5f ) );
	}
	
	/// <summary>
	/// If a contagion with the same illness is already hosted, it is reset instead of added again,
	/// so each illness appears at most once in the list.
	/// </summary>
	public void HostContagion( Contagion contagion )
	{
		// Captured before the list is changed, so the decay timer starts only when the doctor goes
		// from hosting nothing to hosting something.
		bool hasContagions = contagions != null && contagions.Count > 0;
		
		// we don't worry about the probability chance more than once, because it could be a high
		// magnitude contagion from the get-go
		
		Contagion searchedForContagion = null;
	
		if( contagions == null )
		{
			contagions = new List<Contagion>( 4 );
		}
		else
		{
			// still, they might be hosting this contagion already
			foreach( Contagion c in contagions ) 
			{
				if( c.illness == contagion.illness ) 
				{
					searchedForContagion = c;
					break;
				}
			}
		}
				
		if( searchedForContagion == null ) // not hosting, so contract it
		{
			contagion = contagion.Copy(); // copy now so we don't alter any etiology stats
			
			// The hosted copy is contracted at an offset of (0, 1, 40) from the doctor's position
			// and linked to the doctor's transform.
			contagion.Contract( 
				me.position + new Vector3( 0.0f, 1.0f, 40.0f ),
				me ); 
			
			contagions.Add( contagion );
			
			if( OnContagionHosted != null )
			{
				OnContagionHosted( this );
			}
		}
		else
		{
			searchedForContagion.Reset();
		}
		
		// Starting the timer only on this transition avoids running several decay timers at once.
		// AutoDecayContagions cancels the timer when the list empties.
		if( !hasContagions )
		{
			InvokeRepeating( "AutoDecayContagions", contagionRate, contagionRate );
		}
	}
	
	/// <summary>
	/// Each hosted contagion is tested separately, so one patient can catch several in a single
	/// visit.
	/// </summary>
	public void AttemptToTransmitContagions( Patient patient )
	{
		if( contagions != null )
		{
			foreach( Contagion contagion in contagions )
			{
				if( patient.CanContractContagion( contagion ) )
				{
					patient.ContractContagion( contagion );
				}
			}
		}
	}
}
