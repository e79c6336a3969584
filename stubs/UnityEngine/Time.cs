// Stand-in for the Unity engine (UnityEngine): Time, advanced by the host's frames only (no wall clock).
namespace UnityEngine
{
	public static class Time
	{
		internal static double t, ut, fixedAccum;
		internal static float dt, udt;
		internal static bool inFixed;
		internal static int frames;
		static float _timeScale = 1f;

		public static float time { get { return (float)t; } }
		/// <summary>
		/// Unlike Unity's wall-clock value, this is only the sum of the unscaled frame steps passed
		/// to Advance.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)ut; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		public static float unscaledDeltaTime { get { return udt; } }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0f ? 0f : value; } }
		public static float fixedDeltaTime { get; set; }

		internal static void Reset()
		{
			t = ut = fixedAccum = 0;
			dt = udt = 0f;
			inFixed = false;
			frames = 0;
			_timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}

		internal static void Advance(float unscaled)
		{
			udt = unscaled;
			dt = unscaled * _timeScale;
			t += dt;
			ut += unscaled;
			fixedAccum += dt;
			frames++;
		}

		static Time() { Reset(); }
	}
}
