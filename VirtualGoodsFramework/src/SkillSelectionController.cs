/*
 * Lets the player spend a pool of skill points across five skills and commits the result when the
 * panel is disabled. OnEnable reads the pool and each skill from SkillManager into int fields and
 * shows them. The increase and decrease handlers move one point at a time between the pool and a
 * skill, and mark the state dirty. OnDisable saves only if something changed, pushes the values
 * onto the Doctor and Nurse instances when they exist, saves the player and raises
 * OnSkillsChanged.
 */
using UnityEngine;

public class SkillSelectionController : MonoBehaviour {
	
	public delegate void SkillSelectionControllerHandler();
	/// <summary>
	/// Raised only at the end of a save that had changes, after every value has been stored and
	/// applied.
	/// </summary>
	public static event SkillSelectionControllerHandler OnSkillsChanged;
	
	//
	// Components
	//
	public SpriteText remainingPointsText;
	/// <summary>
	/// Each value has a main text and a shadow text, and every update writes the same string to
	/// both so the two never disagree.
	/// </summary>
	public SpriteText remainingPointsShadowText;
	public SpriteText doctorWalkSpeedText;
	public SpriteText doctorWalkSpeedShadowText;
	public SpriteText nurseWalkSpeedText;
	public SpriteText nurseWalkSpeedShadowText;
	public SpriteText checkupSpeedText;
	public SpriteText checkupSpeedShadowText;
	public SpriteText cureSpeedText;
	public SpriteText cureSpeedShadowText;
	public SpriteText diagnosisSpeedText;
	public SpriteText diagnosisSpeedShadowText;
	
	//
	// Inspector tuneables
	//
	public int maxSkillValue = 100;
	
	//
	// Member variables
	//
	bool isDirty = false;

	/// <summary>
	/// Unspent points. Each increase takes exactly one from here and each decrease returns one, so
	/// remain plus the five skills stays at the total loaded in OnEnable.
	/// </summary>
	int remain;
	int doctorWalkSpeed;
	int nurseWalkSpeed;
	int checkupSpeed;
	int cureSpeed;
	int diagnosisSpeed;

	//
	// MonoBehaviour methods
	//
	
	private void OnEnable() {
		// Reloads from SkillManager on every enable, so the panel shows what the last disable
		// saved.
		InitalizeValues();
	}
	
	private void OnDisable() {
		SaveChanges();
	}
	
	//
	// Member methods
	//

	private void InitalizeValues() {
		// These keys must match the keys written in SaveChanges one for one, or a saved value
		// would never be read back.
		remain = SkillManager.Recall("skill-points-remain");
		remainingPointsText.Text = remain.ToString();
		remainingPointsShadowText.Text = remain.ToString();
		
		doctorWalkSpeed = SkillManager.Recall("skill-doctor-walk");
		doctorWalkSpeedText.Text = doctorWalkSpeed.ToString();
		doctorWalkSpeedShadowText.Text = doctorWalkSpeed.ToString();

		nurseWalkSpeed = SkillManager.Recall("skill-nurse-walk");
		nurseWalkSpeedText.Text = nurseWalkSpeed.ToString();
		nurseWalkSpeedShadowText.Text = nurseWalkSpeed.ToString();

		checkupSpeed = SkillManager.Recall("skill-checkup");
		checkupSpeedText.Text = checkupSpeed.ToString();
		checkupSpeedShadowText.Text = checkupSpeed.ToString();

		cureSpeed = SkillManager.Recall("skill-cure");
		cureSpeedText.Text = cureSpeed.ToString();
		cureSpeedShadowText.Text = cureSpeed.ToString();

		diagnosisSpeed = SkillManager.Recall("skill-diagnosis");
		diagnosisSpeedText.Text = diagnosisSpeed.ToString();
		diagnosisSpeedShadowText.Text = diagnosisSpeed.ToString();
	}

	private void SaveChanges() {
		// Skipped when no handler changed anything, so opening and closing the panel writes
		// nothing and raises no event.
		if (isDirty) {
			Doctor doctor = Doctor.instance;
			Nurse nurse = Nurse.instance;
			
			SkillManager.Save("skill-points-remain", remain);

			SkillManager.Save("skill-doctor-walk", doctorWalkSpeed);
			// A missing instance is skipped, and the value still reaches SkillManager.
			if (doctor) {
				doctor.PointsWalkSkill = doctorWalkSpeed;
			}
			SkillManager.Save("skill-nurse-walk", nurseWalkSpeed);
			// The nurse takes only the walk skill; checkup, cure and diagnosis go to the doctor
			// alone.
			if (nurse) {
				nurse.PointsWalkSkill = nurseWalkSpeed;
			}

			SkillManager.Save("skill-checkup", checkupSpeed);
			if (doctor) {
				doctor.PointsCheckupSkill = checkupSpeed;
			}

			SkillManager.Save("skill-cure", cureSpeed);
			if (doctor) {
				doctor.PointsCureSkill = cureSpeed;
			}

			SkillManager.Save("skill-diagnosis", diagnosisSpeed);
			if (doctor) {
				doctor.PointsDiagnosisSkill = diagnosisSpeed;
			}

			DataManager dm = DataManager.instance;
			dm.SavePlayer();

			// Cleared before the event is raised, so a second SaveChanges with no new edits does
			// nothing.
			isDirty = false;
			
			if (OnSkillsChanged != null) {
				OnSkillsChanged();
			}
		}
	}

	//
	// Event handlers
	//

	private void OnDoctorWalkSpeedIncreased() {
		// Blocked when the pool is empty or the skill is at maxSkillValue. Example with remain 3,
		// doctorWalkSpeed 99 and max 100: one call gives remain 2 and skill 100; a second call
		// changes nothing.
		if (remain != 0 && doctorWalkSpeed != maxSkillValue) {
			isDirty = true;
			
			--remain;
			remainingPointsText.Text = remain.ToString();
			remainingPointsShadowText.Text = remain.ToString();
			
			++doctorWalkSpeed;
			doctorWalkSpeedText.Text = doctorWalkSpeed.ToString();
			doctorWalkSpeedShadowText.Text = doctorWalkSpeed.ToString();
		}
	}
	
	private void OnDoctorWalkSpeedDecreased() {
		// Only the skill is checked against zero; the point goes back to the pool.
		if (doctorWalkSpeed != 0) {
			isDirty = true;
			
			++remain;
			remainingPointsText.Text = remain.ToString();
			remainingPointsShadowText.Text = remain.ToString();
			
			--doctorWalkSpeed;
			doctorWalkSpeedText.Text = doctorWalkSpeed.ToString();
			doctorWalkSpeedShadowText.Text = doctorWalkSpeed.ToString();
		}
	}

	/// <summary>
	/// Same one-point transfer as the doctor walk handlers; the remaining pairs differ only in
	/// which field and texts they touch.
	/// </summary>
	private void OnNurseWalkSpeedIncreased() {
		if (remain != 0 && nurseWalkSpeed != maxSkillValue) {
			isDirty = true;
			
			--remain;
			remainingPointsText.Text = remain.ToString();
			remainingPointsShadowText.Text = remain.ToString();
			
			++nurseWalkSpeed;
			nurseWalkSpeedText.Text = nurseWalkSpeed.ToString();
			nurseWalkSpeedShadowText.Text = nurseWalkSpeed.ToString();
		}
	}
	
	private void OnNurseWalkSpeedDecreased() {
		if (nurseWalkSpeed != 0) {
			isDirty = true;
			
			++remain;
			remainingPointsText.Text = remain.ToString();
			remainingPointsShadowText.Text = remain.ToString();
			
			--nurseWalkSpeed;
			nurseWalkSpeedText.Text = nurseWalkSpeed.ToString();
			nurseWalkSpeedShadowText.Text = nurseWalkSpeed.ToString();
		}
	}

	private void OnCheckupSpeedIncreased() {
		if (remain != 0 && checkupSpeed != maxSkillValue) {
			isDirty = true;
			
			--remain;
			remainingPointsText.Text = remain.ToString();
			remainingPointsShadowText.Text = remain.ToString();
			
			++checkupSpeed;
			checkupSpeedText.Text = checkupSpeed.ToString();
			checkupSpeedShadowText.Text = checkupSpeed.ToString();
		}
	}
	
	private void OnCheckupSpeedDecreased() {
		if (checkupSpeed != 0) {
			isDirty = true;
			
			++remain;
			remainingPointsText.Text = remain.ToString();
			remainingPointsShadowText.Text = remain.ToString();
			
			--checkupSpeed;
			checkupSpeedText.Text = checkupSpeed.ToString();
			checkupSpeedShadowText.Text = checkupSpeed.ToString();
		}
	}

	private void OnCureSpeedIncreased() {
		if (remain != 0 && cureSpeed != maxSkillValue) {
			isDirty = true;
			
			--remain;
			remainingPointsText.Text = remain.ToString();
			remainingPointsShadowText.Text = remain.ToString();
			
			++cureSpeed;
			cureSpeedText.Text = cureSpeed.ToString();
			cureSpeedShadowText.Text = cureSpeed.ToString();
		}
	}
	
	private void OnCureSpeedDecreased() {
		if (cureSpeed != 0) {
			isDirty = true;
			
			++remain;
			remainingPointsText.Text = remain.ToString();
			remainingPointsShadowText.Text = remain.ToString();
			
			--cureSpeed;
			cureSpeedText.Text = cureSpeed.ToString();
			cureSpeedShadowText.Text = cureSpeed.ToString();
		}
	}

	private void OnDiagnosisSpeedIncreased() {
		if (remain != 0 && diagnosisSpeed != maxSkillValue) {
			isDirty = true;
			
			--remain;
			remainingPointsText.Text = remain.ToString();
			remainingPointsShadowText.Text = remain.ToString();
			
			++diagnosisSpeed;
			diagnosisSpeedText.Text = diagnosisSpeed.ToString();
			diagnosisSpeedShadowText.Text = diagnosisSpeed.ToString();
		}
	}
	
	private void OnDiagnosisSpeedDecreased() {
		if (diagnosisSpeed != 0) {
			isDirty = true;
			
			++remain;
			remainingPointsText.Text = remain.ToString();
			remainingPointsShadowText.Text = remain.ToString();
			
			--diagnosisSpeed;
			diagnosisSpeedText.Text = diagnosisSpeed.ToString();
			diagnosisSpeedShadowText.Text = diagnosisSpeed.ToString();
		}
	}
	

}
