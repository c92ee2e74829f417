/*
 * Subscribed while enabled, it handles catalogue purchases of "buff-" products. Each purchase adds
 * 600 seconds to the buff's stored remaining time, then enables the doctor's matching buff
 * component, if there is one.
 */
using System;
using UnityEngine;

public class DoctorBuffEnablerPurchaseHandler : MonoBehaviour 
{
	void OnEnable()
	{
		CatologueCategory.OnItemPurchased += HandleCatologueCategoryOnItemPurchased;
	}

	void OnDisable()
	{
		CatologueCategory.OnItemPurchased -= HandleCatologueCategoryOnItemPurchased;
	}
	
	private void HandleCatologueCategoryOnItemPurchased(string productId)
	{
		if (productId.StartsWith("buff-"))
		{
			int seconds = 600;
			
			DataManager dataManager = DataManager.instance;

			string buffTimeRemaining = dataManager.Player.GetMechanicsData(productId);
			
			// A stored "300" gives 900 seconds, while an empty value leaves 600.
			if ( buffTimeRemaining.Length > 0 )
			{
				seconds += Convert.ToInt32(buffTimeRemaining);
			}
			
			dataManager.Player.SetMechanicsData(productId, seconds.ToString());

			Doctor doctor = Doctor.instance;

			if (doctor != null )
			{
				Component[] gameObjects = doctor.GetComponents(typeof(DoctorBuffEnabler));
							
				// Only the first enabler whose persistenceKey matches the product is enabled.
				foreach (DoctorBuffEnabler enabler in gameObjects)
				{
					if (enabler.persistenceKey == productId)
					{
						enabler.EnableBuff();
						
						break;
					}
				}
			}
		}
	}
}
