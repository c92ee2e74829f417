/*
 * Reads and writes skill point counts as integers in the player's mechanics data under fixed keys,
 * and resets all skills at once. Recall gives 0 when there is no DataManager or nothing is stored,
 * and Save does nothing without a DataManager. Reset needs GameManager and DataManager instances.
 * It zeroes each skill in saved data and on any live Doctor or Nurse, then saves the player.
 */
using UnityEngine;
using System;

public class SkillManager
{
	public const string SKILL_POINTS_REMAIN = "skill-points-remain";
	public const string SKILL_POINTS_BONUS = "skill-points-bonus";
	public const string SKILL_CHECKUP = "skill-checkup";
	public const string SKILL_DIAGNOSIS = "skill-diagnosis";
	public const string SKILL_CURE = "skill-cure";
	public const string SKILL_DOCTOR_WALK = "skill-doctor-walk";
	public const string SKILL_NURSE_WALK = "skill-nurse-walk";

	public static int Recall (string key)
	{
		int value = 0;
		DataManager mgr = DataManager.instance;
		if (mgr != null) {
			string stored = mgr.Player.GetMechanicsData(key);
			if (stored.Length > 0) {
				// Convert.ToInt32 throws FormatException for text that is not a whole number.
				value = Convert.ToInt32(stored);
			}
		}
		return value;
	}

	public static void Save (string key, int value)
	{
		DataManager mgr = DataManager.instance;
		if (mgr != null) {
			mgr.Player.SetMechanicsData(key, value);
		}
	}

	public static void Reset ()
	{
		GameManager gameMgrInst = GameManager.instance;
		int currentGameLevel = gameMgrInst.Level;
		Doctor doctorInst = Doctor.instance;
		Nurse nurseInst = Nurse.instance;
		// Points to spend are the bonus plus 2 per level above 1: level 4 with bonus 3 gives 3 + 6
		// = 9.
		Save(SKILL_POINTS_REMAIN, Recall(SKILL_POINTS_BONUS) + ((currentGameLevel - 1) * 2));
		Save(SKILL_DOCTOR_WALK, 0);
		if (doctorInst) {
			doctorInst.PointsWalkSkill = 0;
		}
		Save(SKILL_NURSE_WALK, 0);
		if (nurseInst) {
			nurseInst.PointsWalkSkill = 0;
		}
		Save(SKILL_CHECKUP, 0);
		if (doctorInst) {
			doctorInst.PointsCheckupSkill = 0;
		}
		Save(SKILL_CURE, 0);
		if (doctorInst) {
			doctorInst.PointsCureSkill = 0;
		}
		Save(SKILL_DIAGNOSIS, 0);
		if (doctorInst) {
			doctorInst.PointsDiagnosisSkill = 0;
		}
		DataManager.instance.SavePlayer();
	}
}
