/*
 * Serves a virtual good's resources from a serialized list of named entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualGoodLocal : VirtualGoodsFramework.VirtualGood {

	public List<VirtualGoodsFramework.LocalResource> resources;

	public override bool ResourceExists (string name)
	{
		foreach(VirtualGoodsFramework.LocalResource lr in resources) {
			if(lr.name == name) {
				if(lr.resourcePath.Length > 0) {
					return true;
				}
			}
		}

		return false;
	}
	public override object GetResourceByName (string name)
	{
		foreach(VirtualGoodsFramework.LocalResource lr in resources) {
			if(lr.name == name) {
				// The first entry with that name wins here even if its path is empty, whereas
				// ResourceExists looks for any same-named entry with a path.
				lr.Load();
				return lr.Resource;
			}
		}

		Debug.LogWarning("unable to find local resource by name: " + name);

		return null;
	}
}
