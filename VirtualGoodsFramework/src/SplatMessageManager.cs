/*
 * Shows a short animated, localized text "splat" in response to gameplay events such as patient
 * deaths, revivals, outbreaks and fires. OnEnable subscribes a handler per event and OnDisable
 * removes the same set; each handler picks a localized tag and calls Splat. Splat starts the
 * _Splat coroutine, which grows, shrinks, pushes back and fades the single shared SpriteText. The
 * splatInUse flag makes any request that arrives during that sequence be dropped rather than
 * queued, and two handlers also play a contamination sound, dipping the music found in Start.
 */
using System.Collections;
using UnityEngine;

public class SplatMessageManager : MonoBehaviour
{
    #region Inspector Variables and Settings

    public GameObject splatSource;

    public Vector3 splatOrigin = Vector3.zero;

    #endregion

    #region Member Variables

    private LocalizationManager lm;
    private Music music;
    private SpriteText splat;
    /// <summary>
    /// True from the start of _Splat until its text is hidden again; Splat and the contamination
    /// sound both check it.
    /// </summary>
    private bool splatInUse = false;

    /// <summary>
    /// Copies of the text's own colour at alpha 0.9 and 0, built in Awake, used as the start and
    /// end of each fade.
    /// </summary>
    private Color opaque;
    private Color invisible;

    #endregion

    #region Static Public Properties and Members

    /// <summary>
    /// A global access point for the one and only SplatMessageManager instance.
    /// No extra code required.
    /// </summary>
    public static SplatMessageManager instance
    {
        get
        {
            // Only searches the scene and never creates an instance, so without one callers get
            // null and a single logged error.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SplatMessageManager)) as SplatMessageManager;

                if (_instance == null && warned == false)
                {
                    warned = true;
                    Debug.LogError("unable to locate SplatMessageManager in scene");
                }
            }
            return _instance;
        }
    }

    #endregion

    #region Static Private Properties and Members

    /// <summary>
    /// A single, static handle to the splat message manager instance. Only one instance
    /// exists, in the instance property. If the property is null, then you know that the
    /// instance hasn't been initialized yet, which is exactly what we check for in the
    /// instance property getter.
    /// </summary>
    private static SplatMessageManager _instance = null;

    /// <summary>
    /// A flag to decide if we've shown an error. If we're unable to find an instance
    /// of the splat message manager (e.g. if someone tried to access the instance property
    /// without one in the scene) then we'll log an error. The problem here is that
    /// we might access the property many many times. So this flag is used to only show
    /// the error one time per application execution.
    /// </summary>
    static bool warned = false;

    #endregion

    #region Methods

    /// <summary>
    /// splatSource must carry a SpriteText; the text starts hidden at splatOrigin.
    /// </summary>
    void Awake()
    {
        lm = LocalizationManager.instance;
        splat = splatSource.GetComponent<SpriteText>();
        splat.transform.position = splatOrigin;
        splat.renderer.enabled = false;

        opaque = splat.color;
        opaque.a = 0.9f;
        invisible = splat.color;
        invisible.a = 0.0f;
    }
    void Start()
    {
        // Music is optional: without a Music-tagged object the contamination handlers play their
        // sound without dipping.
        GameObject musicObj = GameObject.FindGameObjectWithTag("Music");

        if (musicObj)
        {
            music = musicObj.GetComponent<Music>();
        }
    }

    void OnEnable()
    {
        Bed.OnAwardedBonusXP += HandleBedOnAwardedBonusXP;
        Patient.OnPatientDied += HandlePatientOnPatientDied;
        Patient.OnPatientCardiacArrest += HandlePatientOnPatientCardiacArrest; 
        Patient.OnPatientRevived += HandlePatientOnPatientRevived;  
        Zombie.OnZombieCreated += HandleZombieOnZombieCreated;
        Mummy.OnMummyCreated += HandleMummyOnMummyCreated;  
        Patient.OnPatientEcstatic += HandlePatientOnPatientEcstatic;
        Patient.OnPatientAdrenalized += HandlePatientOnPatientAdrenalized;
        Patient.OnPatientDischargedWithStar += HandlePatientOnPatientDischargedWithStar;        
        Doctor.OnContagionHosted += HandleDoctorOnContagionHosted; 
        Patient.OnContractedContagion += HandlePatientOnContractedContagion;  
        PatientFire.OnIgnite += HandlePatientFireOnIgnite;         
        PatientSunburn.OnIgnite += HandlePatientSunburnOnIgnite;  
        
        // Subscriptions live only while enabled, so a disabled manager shows no splats.
        HospitalManager.OnSuperClean += HandleHospitalManagerOnSuperClean;
    }

    void OnDisable()
    {
        Bed.OnAwardedBonusXP -= HandleBedOnAwardedBonusXP;
        Patient.OnPatientDied -= HandlePatientOnPatientDied;
        Patient.OnPatientCardiacArrest -= HandlePatientOnPatientCardiacArrest;  
        Patient.OnPatientRevived -= HandlePatientOnPatientRevived; 
        Zombie.OnZombieCreated -= HandleZombieOnZombieCreated;
        Mummy.OnMummyCreated -= HandleMummyOnMummyCreated;  
        Patient.OnPatientEcstatic -= HandlePatientOnPatientEcstatic;
        Patient.OnPatientAdrenalized -= HandlePatientOnPatientAdrenalized;
        Patient.OnPatientDischargedWithStar -= HandlePatientOnPatientDischargedWithStar;     
        Doctor.OnContagionHosted -= HandleDoctorOnContagionHosted;
        Patient.OnContractedContagion -= HandlePatientOnContractedContagion; 
        PatientFire.OnIgnite -= HandlePatientFireOnIgnite;         
        PatientSunburn.OnIgnite -= HandlePatientSunburnOnIgnite; 
        
        HospitalManager.OnSuperClean -= HandleHospitalManagerOnSuperClean;
        
    }

    public void Splat(LocalizedTags.Text tag)
    {
        // A busy splat drops this request entirely, so the first event of a burst wins.
        if (splatInUse)
        {
            return;
        }

        splat.Text = lm.Get(tag).ToUpper();

        StartCoroutine(_Splat());
    }

    /// <summary>
    /// Runs about two seconds: a 0.75 s grow from zero to full scale, then over 1.25 s a shrink to
    /// half scale, a 1 s move of 500 units toward lower z and a 0.75 s fade to invisible, after
    /// which the text is hidden and the flag cleared.
    /// </summary>
    IEnumerator _Splat()
    {   
        splatInUse = true;

        // Resetting position, scale and colour undoes the previous run's move, shrink and fade.
        splat.transform.position = splatOrigin;
        splat.transform.localScale = Vector3.zero;
        splat.SetColor(opaque);
        splat.renderer.enabled = true;

        // Scale and position animate splatSource while the fade targets the SpriteText on it; both
        // refer to the same object set in Awake.
        AnimateScale.Do(splatSource, EZAnimation.ANIM_MODE.To, Vector3.one * 1.0f, EZAnimation.quinticOut, 0.75f, 0f, null, null);

        yield return new WaitForSeconds(0.75f);

        AnimateScale.Do(splatSource, EZAnimation.ANIM_MODE.To, Vector3.one * 0.5f, EZAnimation.linear, 1.25f, 0f, null, null);

        Vector3 dipDestination = splat.transform.position;
        dipDestination.z -= 500;

        AnimatePosition.Do(splatSource, EZAnimation.ANIM_MODE.To, dipDestination, EZAnimation.linear, 1.00f, 0f, null, null);
        FadeText.Do(splat, EZAnimation.ANIM_MODE.To, invisible, EZAnimation.quarticIn, 0.75f, 0f, null, null);

        yield return new WaitForSeconds(1.25f);

        splat.renderer.enabled = false;
        splatInUse = false;
    }   
     
    private void HandleBedOnAwardedBonusXP(Bed bed)
    {
        Splat(LocalizedTags.Text.T_SPLAT_BONUS_XP);
    }   
    private void HandlePatientOnPatientDied(Patient patient)
    {
        Splat(LocalizedTags.Text.T_SPLAT_PATIENT_DIED);
    }   
    private void HandlePatientOnPatientCardiacArrest (Patient patient)
    {
        Splat(LocalizedTags.Text.T_SPLAT_PATIENT_CARDIAC);
    } 
    private void HandlePatientOnPatientRevived (Patient patient)
    {
        Splat(LocalizedTags.Text.T_SPLAT_SAVED);
    }   
    /// <summary>
    /// Zombie and mummy creation share the same tag, as fire and sunburn do.
    /// </summary>
    private void HandleZombieOnZombieCreated (Zombie zombie)
    {
        Splat(LocalizedTags.Text.T_SPLAT_RUN);
    }  
    private void HandleMummyOnMummyCreated (Mummy mummy)
    {
        Splat(LocalizedTags.Text.T_SPLAT_RUN);
    }  
    private void HandlePatientOnPatientEcstatic (Patient patient)
    {
        Splat(LocalizedTags.Text.T_SPLAT_ECSTACIC);
    }
    private void HandlePatientOnPatientAdrenalized (Patient patient)
    {
        Splat(LocalizedTags.Text.T_SPLAT_ADRENALIZED);
    }   
    private void HandlePatientOnPatientDischargedWithStar (Patient patient, DayPerformanceTracker.StarLevelEnum star)
    {
        // Only the Rainbow star shows a splat: a mood of 0.95 or more counts as perfect, anything
        // lower as outstanding; other star levels show nothing.
        switch (star)
        {
            case DayPerformanceTracker.StarLevelEnum.Rainbow:
                if (patient.Mood >= 0.95f)
                {
                    Splat(LocalizedTags.Text.T_SPLAT_PERFECT);
                }
                else
                {
                    Splat(LocalizedTags.Text.T_SPLAT_OUTSTANDING);
                }
                break;
        }
    }  
    private void HandleDoctorOnContagionHosted (Doctor doctor)
    {
        // The sound plays only when no splat is showing and the clip is not already playing, so it
        // lines up with a splat that will actually appear; the music dips for the clip's length.
        if (!splatInUse && contaminationAudio && !contaminationAudio.isPlaying)
        {
            if (music)
            {
                music.Dip(0.25f, 0.20f, contaminationAudio.clip.length, 0.75f);
            }
            contaminationAudio.Play();
        }
        Splat(LocalizedTags.Text.T_SPLAT_OUTBREAK );
    }    
    private void HandlePatientOnContractedContagion(Patient patient)
    {
        // Same rule as the doctor contagion handler, with the contagion text instead of the
        // outbreak one.
        if (!splatInUse && contaminationAudio && !contaminationAudio.isPlaying)
        {
            if (music)
            {
                music.Dip(0.25f, 0.20f, contaminationAudio.clip.length, 0.75f);
            }
            contaminationAudio.Play();
        }
        Splat(LocalizedTags.Text.T_SPLAT_CONTAGION );
    } 
    private void HandlePatientFireOnIgnite (Patient patient)
    {
        Splat(LocalizedTags.Text.T_SPLAT_FIRE );
    }        
    private void HandlePatientSunburnOnIgnite (Patient patient)
    {
        Splat(LocalizedTags.Text.T_SPLAT_FIRE );
    }    
    
    private void HandleHospitalManagerOnSuperClean(HospitalManager hm)
    {
        Splat(LocalizedTags.Text.T_SPLAT_SUPERCLEAN );    
    }
    #endregion

    /// <summary>
    /// Optional sound for the two contagion handlers; they skip it when unset.
    /// </summary>
    public AudioSource contaminationAudio;

}
