/*
 * Spawns the doctor or nurse avatar at this object's position on Awake, on Start, or when Spawn is
 * called. A prefab that PrefabManager finds under the avatar id is instantiated at once. Otherwise
 * AssetManager loads the avatar asynchronously, and stored skin data may swap in another asset id
 * and prefab name. The pending ids are kept in fields and matched against AssetManager's static
 * load events, which the spawner joins when its load starts and leaves once that load succeeds or
 * fails. When done, the spawner destroys its own GameObject if autoDestroyWhenDone is set.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
	/// <summary>
	/// Must be non-null, as OnDrawGizmos reads its Length; an empty string draws no icon.
	/// </summary>
	public string gizmo;
	public WhenEnum when;
	public WhatEnum what;
	public bool autoDestroyWhenDone;
	/// <summary>
	/// Seconds between instantiating an asynchronously loaded avatar and Cleanup; the synchronous
	/// path cleans up with no delay.
	/// </summary>
	public float destroyDelay = 0.1f;

	private AssetManager.Asset asset;
	private string loadAssetId;
	private string loadPrefabId;

	void Awake ()
	{
		if (when == WhenEnum.Awake)
		{
			Spawn(what, autoDestroyWhenDone);
		}
	}

	void Start ()
	{
		if (when == WhenEnum.Start)
		{
			Spawn(what, autoDestroyWhenDone);
		}
	}

	public void Spawn (WhatEnum what, bool destroyWhenDone)
	{
		switch (what)
		{
			case WhatEnum.Doctor:
			case WhatEnum.Nurse:
				DataManager dataManagerInst = DataManager.instance;
				// The avatar id from AvatarManager is the prefab name; with no PrefabManager prefab
				// for it, it may be overridden by a stored "asset.prefab" skin string below.
				string prefabId = (what == WhatEnum.Doctor) ? AvatarManager.CurrentDoctorAvatar() : AvatarManager.CurrentNurseAvatar();
				PrefabManager prefabManagerInst = PrefabManager.instance;
				GameObject prefab = (prefabManagerInst != null) ? prefabManagerInst.Find(prefabId) : null;
				if (prefab != null)
				{
					// With a PrefabManager prefab the avatar is spawned synchronously and cleanup
					// happens right away.
					Instantiate(prefab, transform.position, Quaternion.identity);
					Cleanup();
				}
				else
				{
					AssetManager assetMagnerInst = AssetManager.instance;
					string assetId = prefabId;
					if (dataManagerInst != null)
					{
						string instructions = string.Empty;
						switch (what)
						{
							case WhatEnum.Doctor:
								instructions = dataManagerInst.Player.GetMechanicsData(Def.KEY_DOCTOR_SKIN);
								break;

							case WhatEnum.Nurse:
								instructions = dataManagerInst.Player.GetMechanicsData(Def.KEY_NURSE_SKIN);
								break;
						}
						// The string needs exactly one dot: "skins.nurse-a" gives asset id "skins"
						// and prefab name "nurse-a", while an empty string or any other dot count
						// keeps the avatar id as both.
						if (instructions.Length > 0)
						{
							string[] data = instructions.Split("."[0]);
							if (data.Length == 2)
							{
								assetId = data[0];
								prefabId = data[1];
							}
						}
					}
					else if (Application.isEditor)
					{
						Debug.LogWarning("data manager not available");
					}
					if (assetMagnerInst != null)
					{
						asset = assetMagnerInst.AssetById(assetId);
						if (asset != null)
						{
							loadAssetId = assetId;
							loadPrefabId = prefabId;
							// Subscribing before StartCoroutine matters because the coroutine runs
							// up to its first yield immediately, and an event raised there would
							// otherwise be missed.
							AssetManager.OnGameObjectLoadComplete += HandleAssetOnGameObjectLoadComplete;
							AssetManager.OnGameObjectLoadFailure += HandleAssetOnGameObjectLoadFailure;
							StartCoroutine(assetMagnerInst.LoadGameObjectAsync(assetId, prefabId));
						}
						else if (Application.isEditor)
						{
							Debug.LogError("unable to locate asset: " + assetId);
						}
					}
					else
					{
						if (Application.isEditor)
						{
							Debug.LogError("assset manager not available to spawn appropriate player avatar");
						}
						Cleanup();
					}
				}
				break;

			default:
				Cleanup();
				break;
		}
	}

	private void HandleAssetOnGameObjectLoadFailure (AssetManager.Asset asset)
	{
		// Only failures for the requested asset are handled; other failures leave the
		// handlers subscribed.
		if (asset.id == loadAssetId)
		{
			Debug.LogError("HandleAssetOnGameObjectLoadFailure: " + asset.id);
			AssetManager.OnGameObjectLoadComplete -= HandleAssetOnGameObjectLoadComplete;
			AssetManager.OnGameObjectLoadFailure -= HandleAssetOnGameObjectLoadFailure;
			Cleanup();
		}
	}

	private void HandleAssetOnGameObjectLoadComplete (AssetManager.Asset asset, string name, GameObject prefab)
	{
		// The load-complete event is shared by all loads, so only the requested asset and
		// prefab name are accepted.
		if (asset.id == loadAssetId && name == loadPrefabId)
		{
			AssetManager.OnGameObjectLoadComplete -= HandleAssetOnGameObjectLoadComplete;
			AssetManager.OnGameObjectLoadFailure -= HandleAssetOnGameObjectLoadFailure;
			Instantiate(prefab, transform.position, Quaternion.identity);
			// Invoke finds Cleanup by its name string, so renaming the method silently stops the
			// delayed cleanup.
			Invoke("Cleanup", destroyDelay);
		}
	}

	private void OnDrawGizmos ()
	{
		if (gizmo.Length > 0)
		{
			Gizmos.DrawIcon(transform.position, gizmo);
		}
	}

	/// <summary>
	/// Only the spawner's own GameObject is destroyed, never the avatar it created, and only when
	/// autoDestroyWhenDone is set.
	/// </summary>
	private void Cleanup ()
	{
		if (autoDestroyWhenDone)
		{
			Destroy(gameObject);
		}
	}

	public enum WhatEnum
	{
		Nothing,
		Nurse,
		Doctor
	}

	public enum WhenEnum
	{
		Awake,
		Start,
		Manual
	}
}
