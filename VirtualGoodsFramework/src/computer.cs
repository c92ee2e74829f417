/*
 * Models the hospital computer, which shows mail, forwards pocketed prescriptions to the nearest
 * pharmacy and awards points for them. Mail arrives either as a bare id through MailId or as a
 * full message through DeliverMail, for example when an assignment spawns. Both paths play the
 * mail animation, pulse when nobody is using the machine and raise OnGotMail. Checking mail on one
 * computer clears it on every computer. A doctor visit, on arrival or through the PDA, runs Do. Do
 * scores prescriptions, applies the score multiplier and floating feedback, then restores the mail
 * or off animation.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PackedSprite))]
public class Computer : Machine {

    public delegate void ComputerDoctorEventHandler(Computer computer, Doctor doctor);
    public delegate void ComputerMailEventHandler(EmailStruct email);

    public static event ComputerDoctorEventHandler OnDoctorVisitedComputerPre;
    public static event ComputerDoctorEventHandler OnDoctorVisitedComputerPost;
    public static event ComputerMailEventHandler OnGotMail;
    public static event ComputerMailEventHandler OnCheckedMail;

	public AudioSource gotMailAudioSource;

    public bool receiveAssignments = false;

	private Pharmacy pharmacy;

	/// <summary>
	/// emailId is -1 for no mail and 0 for a message delivered as a full struct; HasMail is true
	/// for any id above -1.
	/// </summary>
	private const int NO_EMAIL = -1;
	private const int CUSTOM_EMAIL = 0;
    
	public bool permitMails = true;

	private const string ANIM_ON = "On";
	private const string ANIM_OFF = "Off";
	private const string ANIM_MAIL = "Mail";

	private int emailId = NO_EMAIL;

	/// <summary>
	/// Assignment spawns update this object in place, but DeliverMail replaces it with the object
	/// the caller passes in.
	/// </summary>
	private EmailStruct emailStruct = new EmailStruct();

	private ScoreMultiplier scoreMultiplier;

    protected override void Awake()
    {
        base.Awake();

		scoreMultiplier = ScoreMultiplier.instance;

        Doctor.OnAllPrescriptionsExpired += HandleDoctorOnAllPrescriptionsExpired;
        if (receiveAssignments)
        {
            AssignmentManager.OnAssignmentSpawned += HandleAssignmentManagerOnAssignmentSpawned;
        }

		emailStruct.computer = this;
    }

	/// <summary>
	/// Found on first use as the pharmacy closest to this computer, then cached.
	/// </summary>
	private Pharmacy Pharmacy
	{
		get
		{
			if(pharmacy == null)
			{
				pharmacy = (Pharmacy)MachineRegistry.instance.FindClosest("pharmacy", transform.position);
			}

			return pharmacy;
		}
	}

    private void OnDisable()
    {
        Doctor.OnAllPrescriptionsExpired -= HandleDoctorOnAllPrescriptionsExpired;
        if (receiveAssignments)
        {
            AssignmentManager.OnAssignmentSpawned -= HandleAssignmentManagerOnAssignmentSpawned;
        }
    }

    private void HandleDoctorOnAllPrescriptionsExpired(Doctor doctor)
    {
        StopPulsate();
    }

    private void HandleAssignmentManagerOnAssignmentSpawned(AssignmentManager manager, AssignmentDef def)
    {
		// An assignment is ignored while this computer still holds unread mail.
		if(!HasMail)
		{
			emailStruct.emailId = def.emailId;
			emailStruct.type = EmailStruct.TypeEnum.Assignment;
			emailStruct.assignmentManager = manager;
			emailStruct.assignmentDef = def;
			
			DeliverMail(emailStruct);
		}
    }

    public static List<Machine> Computers
    {
        get
        {
            return MachineRegistry.instance.GetMachinesById("computer");
        }
    }

    /// <summary>
    /// Requires at least one registered computer, because index 0 is read first. With exactly one
    /// computer, that one is returned without measuring; otherwise each computer is compared by its
    /// distance to origin.
    /// </summary>
    public static Machine ClosestComputer(Vector3 origin)
    {
        List<Machine> computers = Computers;
        Machine closest = computers[0];
        float minDistance = float.PositiveInfinity;

        // if there are multiple computers, we need to determine which is closest
        if (computers.Count > 1)
        {
            float distance;
            foreach (Computer computer in computers)
            {
                distance = Vector3.Distance(origin, computer.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closest = computer;
                }
            }
        }

        return closest;
    }

	public bool HasMail
	{
		get
		{
			return emailId > NO_EMAIL;
		}
	}

	public int MailId
	{
		get
		{
			return emailId;
		}
		set
		{
			if(permitMails)
			{
				emailId = value;
				emailStruct.emailId = emailId;

				// The mail animation and pulse are skipped while who is set, but the sound and
				// event still follow.
				if(who == null)
				{
		            sprite.PlayAnim(ANIM_MAIL);

					if(pulser != null)
					{
						pulser.Pulsate();
					}
				}

				if(gotMailAudioSource != null)
				{
					gotMailAudioSource.Play();
				}

				if(OnGotMail != null)
				{
					OnGotMail(emailStruct);
				}
			}
		}
	}
	public void DeliverMail(EmailStruct email)
	{
		emailId = CUSTOM_EMAIL;
		emailStruct = email;

		if(who == null)
		{
            sprite.PlayAnim(ANIM_MAIL);

			if(pulser != null)
			{
				pulser.Pulsate();
			}
		}

		if(gotMailAudioSource != null)
		{
			gotMailAudioSource.Play();
		}
		
		if(OnGotMail != null)
		{
			OnGotMail(emailStruct);
		}
	}

	public void ClearMail()
	{
		emailId = NO_EMAIL;

        sprite.PlayAnim(ANIM_OFF);

		// The computer keeps pulsing while the doctor still has prescriptions to bring here.
		if(!Doctor.HasPrescriptions && pulser != null)
		{
			StopPulsate();
		}
	}

    protected override void ObjectInteracted(GameObject gobj)
    {
		if(HasMail)
		{
			if(OnCheckedMail != null)
			{
				OnCheckedMail(emailStruct);
			}
			// Reading mail on one computer clears it on all of them, because each computer holds
			// its own id.
			foreach(Computer computer in Computers)
			{
				computer.ClearMail();
			}
		}
    }

    protected override void ActOnObject(GameObject who)
    {
        base.ActOnObject(who);
        
        sprite.PlayAnim(ANIM_ON);

        foreach (Computer computer in Computers)
        {
            computer.StopPulsate();
        }
    }

    /// <summary>
    /// Sets the doctor as the current user and runs the visit at once instead of through Done.
    /// </summary>
    public void CommunicateWithPDA()
    {
        who = Doctor.instance.gameObject;
        Do();
    }

    protected override void Done()
    {
        Do();
    }

    private void Do()
    {
        //computer activation
        Doctor doctor = Doctor;

        if (OnDoctorVisitedComputerPre != null)
        {
            OnDoctorVisitedComputerPre(this, doctor);
        }

        int numberOfPrescriptions = 0;

        List<int> points = new List<int>(doctor.PocketedItems.Count);
        List<float> healthValues = new List<float>(doctor.PocketedItems.Count);

        // Only prescriptions whose bed still has an occupant are sent and scored. The same filter
        // runs again below, so the points and the patients stay matched.
        foreach (PocketableItem item in doctor.PocketedItems)
        {
            if (item.type == PocketableItem.TypeEnum.Prescription && item.bed.Occupant != null)
            {
                Pharmacy.AddPrescription(item);
                numberOfPrescriptions++;

                points.Add(item.bed.Occupant.pointsAward);
                healthValues.Add(item.bed.Occupant.LowestHealthReached);
            }
        }

        if (numberOfPrescriptions > 0)
        {
            int pointsAwarded = HospitalManager.instance.AwardPoints(points.ToArray(), healthValues.ToArray());

			// Example: 200 points at a 0.25 bonus give 50 extra, which is awarded in a separate
			// call and shown as 250 in total. Fractions are truncated, so 3 points at 0.25 add
			// nothing.
			float scoreMultiplierBonus = scoreMultiplier.CurrentMultiplierBonus;
			float bonusAwarded = pointsAwarded * scoreMultiplierBonus;
			int finalBonus = (int)bonusAwarded;

			if(finalBonus > 0)
			{
				pointsAwarded = pointsAwarded + finalBonus; 
				HospitalManager.instance.AwardPoints(finalBonus);
			}

			FloatyFeedback feedback = FloatyFeedbackManager.instance.SpawnFeedback(
                FloatyFeedbackManager.DirectionEnum.Positive, 
                FloatyFeedbackManager.TypeEnum.Action, 
                gameObject, 
                gameObject,
                false);
            
            if (feedback != null)
            {
                feedback.ApplyMetaData(new object[] { FloatyFeedbackActionConfigurator.ActionEnum.prescribe });
            }
            
            feedback = FloatyFeedbackManager.instance.SpawnFeedback(
                FloatyFeedbackManager.DirectionEnum.Positive,
                FloatyFeedbackManager.TypeEnum.Points,
                doctor.gameObject,
                gameObject);
            
            if (feedback != null)
            {
                feedback.SetText(pointsAwarded.ToString());
				feedback.Power = (FloatyFeedback.PowerEnum)scoreMultiplier.CurrentLevel;
            }

            // The shown total, bonus included, is split evenly: 250 points over 2 prescriptions
            // registers 125 with each patient.
            float pointsPerPatient = (float)pointsAwarded / numberOfPrescriptions;
            foreach (PocketableItem item in doctor.PocketedItems)
            {
                if (item.type == PocketableItem.TypeEnum.Prescription && item.bed.Occupant != null)
                {
                    item.bed.Occupant.RegisterPoints(pointsPerPatient);
                }
            }

            doctor.ClearPrescriptions();
        }

        // If mail is still waiting after the visit, the mail animation and pulse are restored.
        if (HasMail)
        {
            sprite.PlayAnim(ANIM_MAIL);

			if(pulser != null)
			{
				pulser.Pulsate();
			}
        }
        else
        {
            sprite.PlayAnim(ANIM_OFF);
        }

        if (OnDoctorVisitedComputerPost != null)
        {
            OnDoctorVisitedComputerPost(this, doctor);
        }

        // base.Done runs before who is cleared, so it still sees the current user.
        base.Done();
		who = null;
    }

}
