/*
 * On tutorial progress, raises OnTutorialsCompleted if the device has carrier or LAN connectivity
 * and a listener is attached. Otherwise it adds muffinReward to GameManager's muffins directly.
 */
using UnityEngine;
using VirtualGoodsFramework;

public class TriggerTutorialProgress : MonoBehaviour
{
    public delegate void TriggerTutorialProgressHandler();
    public static event TriggerTutorialProgressHandler OnTutorialsCompleted;

	public int muffinReward = 300;

	void OnTutorialProgress()
	{
		var reachable = IsNetworkReachable();
		if (reachable && OnTutorialsCompleted != null)
		{
			OnTutorialsCompleted();
		}
		else
		{
			GameManager.instance.Muffins += muffinReward;
		}
    }

	private bool IsNetworkReachable()
	{
		var r = true;
		// The initial true is overwritten here, so any other reachability value counts as offline.
		r = (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) ||
			(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork);
		return r;
	}
}
