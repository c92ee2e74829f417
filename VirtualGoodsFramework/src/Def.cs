/*
 * Gathers shared constants and enums with no behaviour of their own. These are tag and message
 * name strings, player-data keys, default skin ids, event name strings, a default music volume,
 * and small enums for tiers, object kinds, centre types, tools, power-ups, facing and difficulty.
 * Other classes read them by name, so editing a string here changes what every reader matches
 * against, such as scene tags or stored data keys.
 */
using UnityEngine;

public class Def
{
	public const string FUN = "FUN_SECRET_PLACEHOLDER";
	public const string PH = "__playhav3n__";
	public const string TAG_UI = "UI";
	public const string TAG_UI_POPUP = "UI-Popup";
	/// <summary>
	/// The doctor's tag constant holds "Player", not "Doctor", so it matches objects carrying
	/// Unity's Player tag.
	/// </summary>
	public const string TAG_DOCTOR = "Player";
	public const string TAG_NURSE = "Nurse";
	public const string TAG_BED = "Bed";
	public const string TAG_COMPUTER = "Computer";
	public const string TAG_PHARMACY = "Pharmacy";
	public const string TAG_GLORY = "Glory";
	public const string TAG_VIRTUALGOODS = "VirtualGoods";
	public const string TAG_DIAGNOSIS_MACHINE = "DiagnosisMachine";
	public const string TAG_HOOK = "Hook";
	public const string TAG_SOAPBAR = "Sink-Soapbar";
	public const string TAG_PATH = "Path";
	public const string TAG_TRASH = "Trash";
	public const string TAG_GIFT_MACHINE = "GiftMachine";
	public const string TAG_HEALING_MACHINE = "HealingMachine";
	public const string TAG_SINK = "Sink";
	public const string TAG_EXITSIGN = "ExitSign";
	public const string TAG_PATIENT = "Patient";
	public const string TAG_MUSIC = "Music";

	public const string MSG_INITIALIZE_PRE = "OnInitializePre";
	public const string MSG_INITIALIZE_MAIN = "OnInitializeMain";
	public const string MSG_INITIALIZE_POST = "OnInitializePost";
	public const string MSG_INTERACTION = "Interaction";
	public const string MSG_OBJECT_INTERACTED = "ObjectInteracted";
	public const string MSG_ACT_ON_OBJECT = "ActOnObject";
	public const string MSG_ACT_ON_OBJECT_COMPLETE = "ActOnObjectComplete";
	public const string MSG_UI_MAIL = "OnReadMail";

	/// <summary>
	/// Unlike the constants around it, this is a static array whose contents can be changed at run
	/// time; it starts with a single id, 1.
	/// </summary>
	public static int[] RandomEmailIds = new int[1] {1};

	public const string KEY_TITLE = "title";
	/// <summary>
	/// Keys into the player's mechanics data; PlayerSpawner reads them for an "asset.prefab" string
	/// that overrides where the avatar is loaded from.
	/// </summary>
	public const string KEY_DOCTOR_SKIN = "doctorskin";
	public const string KEY_NURSE_SKIN = "nurseskin";
	public const string DOCTOR_SKIN_DEFAULT = "doctor-female-whiteskin-blondehair";
	public const string NURSE_SKIN_DEFAULT = "nurse-male-whiteskin-blondehair";
	public const string AEVT_T_FP_MEDSCHOOL = "FreePlay_MedicalSchool";
	public const string AEVT_T_FP_DOCOFFICE = "FreePlay_DoctorsOffice";
	public const string AEVT_T_FP_LCLCLINIC = "FreePlay_LocalClinic";
	public const string AEVT_T_FP_METROHOSP = "FreePlay_MetroHospital";
	public const string AEVT_T_FP_RSRCHCNTR = "FreePlay_ResearchCenter";
	public const string AEVT_T_SCN_TUTORIAL = "Scenario_Tutorial";
	public const string AEVT_SCN_TUTORIAL_COMPLETED = "Scenario_Tutorial_Completed";
	public const string AEVT_T_SCN_FINALEXAM = "Scenario_FinalExam";
	public const string AEVT_SCN_FINALEXAM_COMPLETED = "Scenario_FinalExam_Completed";
	public const string AEVT_T_SCN_TRIAGE1 = "Scenario_Triage1";
	public const string AEVT_T_SCN_IMPATIENTS = "Scenario_Impatience";
	public const string AEVT_T_SCN_HOSPLOVE = "Scenario_HospitalOfLove";
	public const string AEVT_T_SCN_FEED = "Scenario_FeedTheBeast";
	public const string AEVT_T_SCN_WHACK = "Scenario_WhackAManiac";
	public const string AEVT_T_SCN_TRIAGE2 = "Scenario_Triage2";
	public const string AKEY_SCN_WON = "Won";
	public const string AKEY_SCN_LOST = "Lost";
	public const string AEVT_LVL_UP = "LevelUp";
	public const string AEVT_ASSIGNMENT_ACCEPTED = "Assignment_Accepted";
	public const string AEVT_ASSIGNMENT_DECLINED = "Assignment_Declined";
	public const string AEVT_ASSIGNMENT_CANCELLED = "Assignment_Cancelled";
	public const string AEVT_ASSIGNMENT_COMPLETED = "Assignment_Completed";

	public const float DEFAULT_MUSIC_VOLUME = 0.4f;

	public enum TierEnum
	{
		Tier0,
		Tier1,
		Tier2,
		Tier3,
		Tier4,
		Tier5
	}

	/// <summary>
	/// Apart from Unspecified, each value is a distinct power of two (2 is not used), so each
	/// occupies one bit and values can be combined with bitwise OR.
	/// </summary>
	public enum PhysicalObjectType
	{
		Unspecified			= 0,
		Chair				= 1,
		Bed				 	= 4,
		Computer			= 8,
		Sink				= 16,
		Machine				= 32,
		BedUpgrade			= 64,
		Decorative			= 128,
		Trash				=256
	}

	public enum HealingCenterType
	{
		NotApplicable,
		MedicalSchool,
		DoctorsOffice,
		LocalClinic,
		MetroHospital,
		ResearchCenter,
		PrivatePractice,
		Graveyard
	}

    public enum ToolSelectionType
    {
        Checkup,
        Cure,
        Powerup
    }
	
	/// <summary>
	/// Undefined is -1, so Up takes 0 and the compass points follow from 1; Walkable stores
	/// Undefined as "no facing yet", and its facing logic never yields Up.
	/// </summary>
	public enum Facing
	{
		Undefined = -1,
		Up,
		N,
		NE,
		E,
		SE,
		S,
		SW,
		W,
		NW
	}

	public enum CheckupTool
	{
		stethoscope, otoscope, sphygmomanometer, hammer, thermometer, cylindricalprobe
	}

	public enum CureTool
	{
		syringe, scissors, bandage, ducttape, saw, scalpel
	}
	
	public enum PowerUp
	{
		shoes,
        soap,
		whip,
		gloves,
		pda,
		facemask
	}
	
	public enum ScenarioDifficulty
	{
		trivial,
		easy,
		challenging,
		hard,
		impossible
	}
}
