// Stand-in for the Unity engine (UnityEngine): Input. Keys pressed by the host are down for one frame, up the next; a touch the host
// makes is there for one frame, in the phase that it gives; no mouse.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly List<KeyCode> pressed = new List<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		internal static readonly List<Touch> touched = new List<Touch>();
		static Touch[] frameTouches = new Touch[0];

		// Called by the player loop at the start of a frame.
		internal static void NextFrame()
		{
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
			frameTouches = touched.ToArray();
			touched.Clear();
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static int touchCount
		{
			get { return frameTouches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])frameTouches.Clone(); }
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	// Unity's key codes (the Android back key is Escape, the menu key Menu).
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		H = 104,
		Menu = 319
	}
}
