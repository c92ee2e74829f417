using UnityEngine;
using System.Collections;

/// <summary>
/// An analytics event set up on an object; each SetData records a key and value and hands the event,
/// with all values set so far, to the AnalyticsFacilitator.
/// </summary>
public class AnalyticEvent : MonoBehaviour
{
	public string eventName = "";	// the object's name when empty

	private Hashtable data = new Hashtable();

	public void SetData(string key, string value)
	{
		data[key] = value;
		AnalyticsFacilitator af = AnalyticsFacilitator.instance;
		if ( af != null ) {
			af.LogEvent(eventName.Length > 0 ? eventName : name, data);
		}
	}
}
