// Stands in for the TestFlight SDK plug-in: the call is logged.
using UnityEngine;

public static class TestFlight
{
	public static void Initialize() { Debug.Log("TestFlight: initialize"); }
}
