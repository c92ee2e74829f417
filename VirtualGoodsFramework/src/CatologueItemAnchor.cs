/*
 * Marks a fixed slot on a catalogue page. It creates its CatologueItem from a prefab as a hidden
 * child and compares anchors by index. CatologueCategory sorts its anchors this way to decide
 * which slot shows which good.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CatologueItemAnchor : MonoBehaviour, IComparer, System.IComparable {

	public GameObject prefab;
	/// <summary>
	/// This is the sort key; a lower index means an earlier slot on the page.
	/// </summary>
	public int index;
	
	private CatologueItem item;

	// Use this for initialization
	public void Initialize () {
		// Only one item is created per anchor, placed at the anchor's origin.
		if (null == item) {
			// create a catologue item prefab for this anchor
			GameObject prefabInstance = Object.Instantiate(prefab) as GameObject;
			prefabInstance.transform.parent = transform;
			prefabInstance.transform.localPosition = Vector3.zero;
			item = prefabInstance.GetComponent(typeof(CatologueItem)) as CatologueItem;
			item.gameObject.SetActiveRecursively(false);
		}
	}

	public void CleanUp() {
		if (item) {
			Destroy(item.gameObject);
		}
	}
	
	public CatologueItem CatologueItem {
		get { 
			return item; 
		}
	}

	/// <summary>
	/// Compare and CompareTo both order anchors by index, smallest first.
	/// </summary>
	public int Compare (object x, object y)
	{
		CatologueItemAnchor catX = (CatologueItemAnchor)x;
		CatologueItemAnchor catY = (CatologueItemAnchor)y;
		if (catX.index == catY.index) {
			return 0;
		}
		if (catX.index < catY.index) {
			return -1;
		}
		return 1;
	}

	public int CompareTo (object obj)
	{
		CatologueItemAnchor catY = (CatologueItemAnchor)obj;
		if (index == catY.index) { return 0; }
		if (index < catY.index) { return -1; }
		return 1;
	}
}
