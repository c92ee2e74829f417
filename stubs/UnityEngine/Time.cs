// Stands in for UnityEngine.Time: the engine clock, advanced by EngineLoop one frame at a time.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, realtime;
		static float m_timeScale = 1f;

		public static float time { get { return (float)timeD; } }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Counts only the frame steps given to Advance, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realtime; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return m_timeScale; } set { m_timeScale = Math.Max(0f, value); } }

		internal static void Advance(float dt)
		{
			frameCount++;
			realtime += dt;
			deltaTime = dt * m_timeScale;
			timeD += deltaTime;
		}
		internal static void Reset()
		{
			timeD = realtime = 0;
			deltaTime = 0f;
			frameCount = 0;
			m_timeScale = 1f;
		}
	}
}
