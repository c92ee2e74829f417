/*
 * Updates a player's stored queue data when a product whose id contains "qet" is bought, then
 * enables that player's queue. Data lives in the player's mechanics data under "doctor-queue" or
 * "nurse-queue" as comma-separated integers, in two-field or four-field form. The "10" products
 * add a timed entry. The "perm" and "permup" products write a "4,0" or "8,0" entry and keep a
 * previous entry whose second number is positive after it. Nurse products repeat the doctor logic
 * with the nurse key.
 */
using UnityEngine;
using System;

public class PlayerQueueEnablerPurchaseHandler : MonoBehaviour
{
	private void OnEnable()
	{
		CatologueCategory.OnItemPurchased += HandleCatologueCategoryOnItemPurchased;	
	}
	
	private void OnDisable()
	{
		CatologueCategory.OnItemPurchased -= HandleCatologueCategoryOnItemPurchased;	
	}
	
	private void HandleCatologueCategoryOnItemPurchased (string productId)
	{		
		// Ids that contain "qet" but match none of the six names below change nothing and enable
		// no queue.
		if(productId.Contains("qet"))
		{
	        DataManager dm = DataManager.instance;
	        bool isDoctorAugment = false, isNurseAugment = false;	

		    // Traces: no data gives "4,600". "4,300" gives "4,900". "4,0" gives "4,0,4,600".
		    // "4,0,4,300" gives "4,0,4,900", because the fourth field is carried over as
		    // bonusTime. Data with fewer than two fields gives "4,600".
		    if(productId == "dqet10")
		    {
				string primaryString = dm.Player.GetMechanicsData("doctor-queue");	
				if(primaryString.Length > 0)
				{
					// Splits on the comma character. Convert.ToInt32 throws on any field that is
					// not a number.
					string[] parts = primaryString.Split(","[0]);
					
					if(parts.Length >= 2)
					{
						int current = Convert.ToInt32(parts[0]);
						int has = Convert.ToInt32(parts[1]);
						
						// When the second field is positive, it is added to 600 and everything
						// else is dropped. Otherwise the first two fields are kept and a second
						// pair is appended.
						if(has <= 0)
						{
							int bonusTime = 0;
							if(parts.Length == 4)
							{
								bonusTime = Convert.ToInt32(parts[3]);	
							}
							
							dm.Player.SetMechanicsData("doctor-queue", current + "," + has + ",4," + (600 + bonusTime));
						}
						else
						{
							dm.Player.SetMechanicsData("doctor-queue", "4," + (600 + has));
						}
					}
					else
					{
						dm.Player.SetMechanicsData("doctor-queue", "4,600");	
					}
				}
				else
				{
					dm.Player.SetMechanicsData("doctor-queue", "4,600");
				}
					
				isDoctorAugment = true;	    
		    }
		    else if(productId == "dqetperm")
		    {
				// Traces: no data gives "4,0". "4,300" gives "4,0,4,300". "4,0,4,300" keeps its
				// last pair and gives "4,0,4,300". "8,0" gives "4,0", since its second field is
				// not positive.
				string primaryString = "4,0";
				
				string secondaryString = dm.Player.GetMechanicsData("doctor-queue");
				
				if(secondaryString.Length > 0)
				{
					string[] parts = secondaryString.Split(","[0]);
					
					if(parts.Length >= 2)
					{
						// With four fields the last pair is read, and with any other count of two
						// or more the first pair is read.
						int current = Convert.ToInt32(parts[parts.Length == 4 ? 2 : 0]);
						int has = Convert.ToInt32(parts[parts.Length == 4 ? 3 : 1]);
						
						if(has > 0)
						{
							primaryString = primaryString + "," + current + "," + has;
						}
					}
				}
				
				dm.Player.SetMechanicsData("doctor-queue", primaryString);
				
				isDoctorAugment = true;	
		    }
		    else if(productId == "dqetpermup")
		    {
				// Same as the permanent case with an "8,0" base, but only data with exactly two or
				// four fields is read. Three fields give just "8,0".
				string primaryString = "8,0";
				
				string secondaryString = dm.Player.GetMechanicsData("doctor-queue");
				
				if(secondaryString.Length > 0)
				{
					string[] parts = secondaryString.Split(","[0]);
						
					if(parts.Length == 2)
					{
						int current = Convert.ToInt32(parts[0]);
						int has = Convert.ToInt32(parts[1]);
							
						if(has > 0)
						{
							primaryString = primaryString + "," + current + "," + has;
						}
					}
					else if(parts.Length == 4)
					{
						int current = Convert.ToInt32(parts[2]);
						int has = Convert.ToInt32(parts[3]);
							
						if(has > 0)
						{
							primaryString = primaryString + "," + current + "," + has;
						}
					}
				}
				
				dm.Player.SetMechanicsData("doctor-queue", primaryString);
				
				isDoctorAugment = true;	
		    }
		    else if(productId == "nqet10")
		    {
				string primaryString = dm.Player.GetMechanicsData("nurse-queue");	
				if(primaryString.Length > 0)
				{
					string[] parts = primaryString.Split(","[0]);
					
					if(parts.Length >= 2)
					{
						int current = Convert.ToInt32(parts[0]);
						int has = Convert.ToInt32(parts[1]);
						
						if(has <= 0)
						{
							int bonusTime = 0;
							if(parts.Length == 4)
							{
								bonusTime = Convert.ToInt32(parts[3]);	
							}
							
							dm.Player.SetMechanicsData("nurse-queue", current + "," + has + ",4," + (600 + bonusTime));
						}
						else
						{
							dm.Player.SetMechanicsData("nurse-queue", "4," + (600 + has));
						}
					}
					else
					{
						dm.Player.SetMechanicsData("nurse-queue", "4,600");	
					}
				}
				else
				{
					dm.Player.SetMechanicsData("nurse-queue", "4,600");
				}
					
				isNurseAugment = true;	    
		    }
		    else if(productId == "nqetperm")
		    {
				string primaryString = "4,0";
				
				string secondaryString = dm.Player.GetMechanicsData("nurse-queue");
				
				if(secondaryString.Length > 0)
				{
					string[] parts = secondaryString.Split(","[0]);
					
					if(parts.Length >= 2)
					{
						int current = Convert.ToInt32(parts[parts.Length == 4 ? 2 : 0]);
						int has = Convert.ToInt32(parts[parts.Length == 4 ? 3 : 1]);
						
						if(has > 0)
						{
							primaryString = primaryString + "," + current + "," + has;
						}
					}
				}
				
				dm.Player.SetMechanicsData("nurse-queue", primaryString);
				
				isNurseAugment = true;	
		    }
		    else if(productId == "nqetpermup")
		    {
				string primaryString = "8,0";
				
				string secondaryString = dm.Player.GetMechanicsData("nurse-queue");
				
				if(secondaryString.Length > 0)
				{
					string[] parts = secondaryString.Split(","[0]);
						
					if(parts.Length == 2)
					{
						int current = Convert.ToInt32(parts[0]);
						int has = Convert.ToInt32(parts[1]);
							
						if(has > 0)
						{
							primaryString = primaryString + "," + current + "," + has;
						}
					}
					else if(parts.Length == 4)
					{
						int current = Convert.ToInt32(parts[2]);
						int has = Convert.ToInt32(parts[3]);
							
						if(has > 0)
						{
							primaryString = primaryString + "," + current + "," + has;
						}
					}
				}
				
				dm.Player.SetMechanicsData("nurse-queue", primaryString);
				
				isNurseAugment = true;	
		    }
		    
		    // A missing Doctor or Nurse instance skips enabling, but the stored data has already
		    // been written.
		    if(isDoctorAugment)
		    {
				Doctor doctor = Doctor.instance;
				
				if(doctor != null)
				{
					PlayerQueueEnabler pqe = doctor.GetComponent(typeof(PlayerQueueEnabler)) as PlayerQueueEnabler;	
					pqe.EnableQueue();
				}		        
		    }
		    else if(isNurseAugment)
		    {
				Nurse nurse = Nurse.instance;
				
				if(nurse != null)
				{
					PlayerQueueEnabler pqe = nurse.GetComponent(typeof(PlayerQueueEnabler)) as PlayerQueueEnabler;	
					pqe.EnableQueue();
				}
		    }
		}
	}
	
}
