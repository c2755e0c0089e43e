// Stand-in for the Unity engine (UnityEngine): Time, a virtual clock that the player loop advances.
namespace UnityEngine
{
	public static class Time
	{
		internal static float timeValue;
		internal static float deltaTimeValue;
		internal static int frameCountValue;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		// Scaled game time since the start, in seconds.
		public static float time
		{
			get { return timeValue; }
		}

		// Scaled duration of the current frame.
		public static float deltaTime
		{
			get { return deltaTimeValue; }
		}

		public static int frameCount
		{
			get { return frameCountValue; }
		}
	}
}
