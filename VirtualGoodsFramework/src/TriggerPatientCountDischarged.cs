/*
 * Counts discharges of patients whose id equals patientId, adding one each time to the glory of
 * the same id. When OnAward gets that glory back, it pays xpReward if positive and gives one
 * titleReward good if a name is set and found.
 */
using UnityEngine;

public class TriggerPatientCountDischarged : AwardXPTrigger
{
    public string patientId;
    public int xpReward;
    public string titleReward;
	
    void OnEnable()
    {
        Patient.OnPatientDischarged += HandlePatientOnPatientDischarged;
    }
	
    void OnDisable()
    {
        Patient.OnPatientDischarged -= HandlePatientOnPatientDischarged;
    }
	
	void HandlePatientOnPatientDischarged(Patient patient)
	{
		if(patient.id == patientId)
		{
	        GloryManager.instance.UpdateGlory(patientId, 1);
		}
	}
	
	void OnAward(Glory glory) 
	{
		// OnAward may arrive for other glories, so only this trigger's id pays out.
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
