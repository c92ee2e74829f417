/*
 * Counts douses of fire patients whose id equals patientId, adding one each time to the glory with
 * that same id. When OnAward receives that glory, it grants xpReward if positive and one unit of
 * the titleReward good if a name is set and the good exists.
 */
using UnityEngine;

public class TriggerFirePatientDoused :  AwardXPTrigger
{
	public string patientId;
	public int xpReward;
    public string titleReward;
	
	void OnEnable()
	{
		PatientFire.OnDoused += HandlePatientFireOnDoused;
	}
	
	void OnDisable()
	{
		PatientFire.OnDoused -= HandlePatientFireOnDoused;
	}
	
	void HandlePatientFireOnDoused(Patient patient)
	{
		if(patient.id == patientId)
		{
			GloryManager.instance.UpdateGlory(patientId, 1);
		}
	}
	
	void OnAward(Glory glory) 
	{
		// The glory id check matters because OnAward may be received for glories other than this
		// trigger's.
		if(glory.id == patientId)
		{
            if (xpReward > 0)
            {
			    this.AwardXP(xpReward);
            }
			
			if (titleReward != null && titleReward.Length > 0)
			{
				VirtualGoodsFramework.VirtualGood title = VirtualGoodsManager.instance.FindGoodByName(titleReward);
				if(title != null)
				{
					title.Give(1);
				}
			}
        }
	}
}
