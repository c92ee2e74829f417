/*
 * Gives its GameObject a child TemporalProgressBar on Awake and passes begin and cancel calls on
 * to it; without a bar, both handlers do nothing.
 */
using UnityEngine;

public class TemporalProgressBarOwner : MonoBehaviour
{
	public GameObject progressBarPrefab;
	public Vector3 progressBarOffset = Vector3.zero;
	protected TemporalProgressBar spawnedProgressBar;

	void Awake ()
	{
		// The prefab is looked up in this order: the inspector field, then PrefabManager's
		// "temporalprogressbar", then the first child AssetPrefabLoader whose id is "progressbar".
		if (!progressBarPrefab) {
			PrefabManager prefabManagerInst = PrefabManager.instance;
			if (prefabManagerInst != null) {
				progressBarPrefab = prefabManagerInst.Find("temporalprogressbar");
			}
			if (!progressBarPrefab) {
				AssetPrefabLoader[] assets = GetComponentsInChildren<AssetPrefabLoader>();
				foreach (AssetPrefabLoader assetLoader in assets)
				{
					if (assetLoader.id == "progressbar")
					{
						progressBarPrefab = assetLoader.Load();
						break;
					}
				}
			}
		}
		if (progressBarPrefab) {
			GameObject go = Instantiate(progressBarPrefab, transform.position + progressBarOffset, Quaternion.identity) as GameObject;
			// The bar is parented so it moves with the owner, offset from the owner's position by
			// progressBarOffset.
			go.transform.parent = transform;
			spawnedProgressBar = go.GetComponent(typeof(TemporalProgressBar)) as TemporalProgressBar;
		}
	}

	void OnTemporalEventBegin (float duration)
	{
		if (spawnedProgressBar) {
			spawnedProgressBar.StartProgress(duration);
		}
	}

	void OnTemporalEventCancelled ()
	{
		if (spawnedProgressBar) {
			spawnedProgressBar.Cancel();
		}
	}
}
