/*
 * Describes one named resource of a virtual good and, on Load, turns its path string into a value
 * according to its type. That value is the string itself, a parsed integer, a localized text, a
 * prefab from the asset manager, or a Resources asset. Resource returns the last loaded value and
 * is null before Load.
 */
using UnityEngine;
using System;

namespace VirtualGoodsFramework {
	[Serializable]
	public class LocalResource {

		public enum ResourceType {
			Object, Prefab, Texture2D, Material, StringData, IntegerData, LocalizedTag, BundlePrefab
		}
		public ResourceType resourceType = ResourceType.Prefab;
		public string name;
		public string resourcePath;

		object resource;
		public void Load() {
			switch(resourceType) {
			case ResourceType.StringData:
				resource = resourcePath;
				break;
			case ResourceType.IntegerData:
				resource = Convert.ToInt32(resourcePath);
				break;
			case ResourceType.LocalizedTag:
				int tag = Convert.ToInt32(resourcePath);
				resource = LocalizationManager.instance.Get(tag);
				break;
			case ResourceType.BundlePrefab:

				AssetManager am = AssetManager.instance;
				if(am != null) {

					string[] split = resourcePath.Split('.');

					if(Application.isEditor) {
						Debug.Log("loading bundle prefab resource: " + resourcePath);
					}

					// For "hats.crown" the bundle is "hats" and the prefab "crown"; a path without
					// a dot uses the same name for both.
					string prefabName = split.Length > 1 ? split[1] : split[0];
					resource = am.LoadGameObject(split[0], prefabName);

					if(Application.isEditor && resource == null) {
						Debug.LogError("returned resource is null: " + resourcePath);
					}
				}
				else {
					if(Application.isEditor) {
						Debug.LogError("unable to access asset manager: " + resourcePath);
					}
				}
				break;
			default:
				// Only this branch skips loading when a value is already held; the other types
				// reload on every call.
				if(resource == null) {
					if(resourcePath.Length > 0) {
						resource = Resources.Load(resourcePath);
					}
				}
				break;
			}
		}

		public object Resource {
			get {return resource;}
		}
	}

}
