// Stands in for the WebBrowser plug-in: hands the address on to Application.OpenURL (which logs it).
using UnityEngine;

public static class WebBrowser
{
	public static void OpenURL(string url) { Application.OpenURL(url); }
}
