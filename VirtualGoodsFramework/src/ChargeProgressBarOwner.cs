using UnityEngine;

/// <summary>
/// Spawns one ChargeProgressBar as a child and forwards the charge messages to it. The prefab is
/// taken first from the inspector, then from PrefabManager, then from a child loader with id
/// "progressbar".
/// </summary>
public class ChargeProgressBarOwner : MonoBehaviour {
					
	public GameObject progressBarPrefab = null;
	public Vector3 progressBarOffset = Vector3.zero;
	
	protected ChargeProgressBar spawnedProgressBar = null;

	void Awake()
	{
		// check if progress bar prefab has been assigned
		if(!progressBarPrefab)
		{
			// try to get from prefab manager
			PrefabManager pm = PrefabManager.instance;
			if(pm != null)
			{
				// what is the id of the progress bar in the prefab manager?
				progressBarPrefab = pm.Find("chargeprogressbar");
			}
			
			// maybe it is default setup
			if(!progressBarPrefab)
			{
				foreach(AssetPrefabLoader apl in GetComponentsInChildren<AssetPrefabLoader>())
				{
					// load if it was a progress bar
					if(apl.id == "progressbar")
					{
						progressBarPrefab = apl.Load();
						break;
					}
				}
			}
		}
		
		// spawn it
		if(progressBarPrefab)
		{
			// The bar is placed at the offset in world space and then parented, so it follows the
			// owner afterwards.
			GameObject pb = Instantiate(progressBarPrefab,transform.position + progressBarOffset, Quaternion.identity) as GameObject;
			pb.transform.parent = transform;
			spawnedProgressBar = pb.GetComponent(typeof(ChargeProgressBar)) as ChargeProgressBar;			
		}
	}

	///// Internal Message Response Routines
	private void OnChargeEventBegin(float duration)
	{	
		// start progress
		if(spawnedProgressBar)
		{
			spawnedProgressBar.StartProgress(duration);
		}
	}
	
	private void OnChargeEventCancelled()
	{
		// cancel else complete
		if(spawnedProgressBar)
		{
			spawnedProgressBar.Cancel();
		}		
	}
}
