// Stand-in for the Unity engine (UnityEngine): Application (level loading, paths, platform), Screen, SystemInfo, Handheld.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static bool quitRequested;

		// This is an Android game.
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		// The folder named by GAME_DATA_DIR, else "persistent" beside the build output; created on demand.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(AppContext.BaseDirectory, "persistent");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string loadedLevelName
		{
			get { return World.loadedLevelName; }
		}

		// A load takes effect at the end of the current frame.
		public static void LoadLevel(string name)
		{
			World.QueueLoad(name, false);
		}

		public static void LoadLevel(int index)
		{
			World.QueueLoad(World.SceneName(index), false);
		}

		public static void LoadLevelAdditive(string name)
		{
			World.QueueLoad(name, true);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return World.QueueLoad(name, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return World.QueueLoad(name, true);
		}

		public static void Quit()
		{
			quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("Application.OpenURL: " + url);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		French = 14,
		German = 15,
		Japanese = 22,
		Korean = 23
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Screen
	{
		public static int width
		{
			get { return 800; }
		}

		public static int height
		{
			get { return 480; }
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Android Stand-in Device"; }
		}

		public static string operatingSystem
		{
			get { return "Android OS 4.1.2 / API-16"; }
		}
	}

	public static class Handheld
	{
		// The device vibrates; the stand-in has nothing to shake.
		public static void Vibrate()
		{
		}
	}
}
