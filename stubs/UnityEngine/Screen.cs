// Stands in for UnityEngine.Screen: an 800x480 landscape screen unless the start or a test sets another size.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
		public static float dpi = 160f;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool fullScreen = true;

		internal static void Reset()
		{
			width = 800; height = 480; dpi = 160f;
			orientation = ScreenOrientation.LandscapeLeft;
			autorotateToPortrait = autorotateToPortraitUpsideDown = false;
			autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
			sleepTimeout = SleepTimeout.SystemSetting;
			fullScreen = true;
		}
	}

	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public enum ScreenOrientation
	{
		Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3
	}
}
