/*
 * Chooses the avatar ids to show. The doctor's avatar is stored in the player's mechanics data
 * under "doctorskin", and an empty value falls back to a fixed default. The nurse's avatar is kept
 * only in a static field. SelectNurseAvatar picks it at random from the nurse-avatar goods whose
 * quantity is above zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarManager : MonoBehaviour {
	
	public static string CurrentDoctorAvatar()
	{
		string  docAvatar = DataManager.instance.Player.GetMechanicsData( "doctorskin" );
		if(docAvatar.Length == 0)
			docAvatar = "doctor-female-whiteskin-blondehair";
		
		return docAvatar;
	}
	
	public static void SaveDoctorAvatar(string id)
	{
		DataManager.instance.Player.SetMechanicsData( "doctorskin", id);
	}
	
	private static string nurseAvatar = "nurse-male-whiteskin-blondehair";

	public static string CurrentNurseAvatar()
	{
		return nurseAvatar;
	}
	
	public static string DefaultNurseAvatar()
	{
		nurseAvatar = "nurse-male-whiteskin-blondehair";
		return nurseAvatar;
	}
	
	public static string SelectNurseAvatar()
	{	
		List<string> availableOptions = new List<string>(8);
		List<VirtualGoodsFramework.VirtualGood> nurseAvatarGoods = VirtualGoodsManager.instance.FindGoodsByCategory("nurse-avatar", true);
		
		foreach(VirtualGoodsFramework.VirtualGood vg in nurseAvatarGoods)
		{
				if(vg.quantity > 0)
					availableOptions.Add(vg.id);
		}
		// With no owned nurse avatars the list is empty, so the default avatar is used.
		if(availableOptions.Count == 0)
			return DefaultNurseAvatar();
		// Random.Range with int arguments excludes the upper bound, so with 3 owned goods the
		// index is 0, 1 or 2.
		nurseAvatar = availableOptions[Random.Range(0, availableOptions.Count)];
		return nurseAvatar;
	}

}
