/*
 * Both Send overloads ignore their arguments and only log a warning.
 */
using UnityEngine;

public class MessageEvent : MonoBehaviour {
	
	public void Send(string message) {
		Debug.LogWarning("support for MessageCenter not enabled");
	}

	public void Send(string message, string data) {
		Debug.LogWarning("support for MessageCenter not enabled");
	}

}
