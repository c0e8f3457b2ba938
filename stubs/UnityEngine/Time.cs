// Stand-in for the Unity engine: the game clock. Time is simulated: each frame lasts 1/60 s.
namespace UnityEngine
{
	public static class Time
	{
		internal const float frameLength = 1f / 60f;

		internal static double timeValue;
		internal static double fixedTimeValue;
		internal static double unscaledTimeValue;
		internal static bool inFixedStep;
		static float frameDeltaTime;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
		}

		public static float time
		{
			get { return (float)(inFixedStep ? fixedTimeValue : timeValue); }
		}

		// Counts on while timeScale is 0.
		public static float realtimeSinceStartup
		{
			get { return (float)unscaledTimeValue; }
		}

		internal static void BeginFrame()
		{
			frameDeltaTime = frameLength * timeScale;
			// The unscaled clock moves by whole frame lengths here, not by the wall-clock time
			// that Unity reports.
			unscaledTimeValue += frameLength;
			timeValue += frameDeltaTime;
		}

		internal static void ResetClock()
		{
			timeValue = 0;
			fixedTimeValue = 0;
			unscaledTimeValue = 0;
			inFixedStep = false;
			frameDeltaTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
