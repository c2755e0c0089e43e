// Stand-in for the Unity engine (UnityEngine): PlayerLoop, the host-facing driver of the engine (not Unity API).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// What the host and the tests use to drive the engine: scenes and prefabs by name, frames, keys.
	public static class PlayerLoop
	{
		// Exceptions thrown by game code that the engine called (logged and kept going, as Unity does).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// Destroys the whole world and puts every engine setting back to its start.
		public static void Reset()
		{
			World.Reset();
			Resources.prefabBuilders.Clear();
			Resources.soundFolders.Clear();
			Resources.assets.Clear();
			AudioSource.playing.Clear();
			Input.pressed.Clear();
			Input.down.Clear();
			Input.up.Clear();
			Input.touched.Clear();
			Physics.touching.Clear();
			Time.timeValue = 0f;
			Time.deltaTimeValue = 0f;
			Time.frameCountValue = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Application.quitRequested = false;
			PlayerPrefs.Reload();
			Exceptions.Clear();
		}

		// The builder creates the scene's GameObjects; Awake/OnEnable run once it returns.
		public static void RegisterScene(string name, Action build)
		{
			World.RegisterScene(name, build);
		}

		// The builder fills a fresh template GameObject (components, fields, children) on the first Resources.Load.
		public static void RegisterPrefab(string path, Action<GameObject> build)
		{
			Resources.prefabBuilders[path] = build;
		}

		// Resources.Load(path) with no type gives an AudioClip for paths in this first folder (e.g. "BGM").
		public static void RegisterSoundFolder(string folder)
		{
			Resources.soundFolders.Add(folder);
		}

		// Loads a scene at once (outside any frame).
		public static void LoadFirstScene(string name)
		{
			World.QueueLoad(name, false);
			World.Settle();
		}

		public static void Frame(float deltaTime)
		{
			World.Frame(deltaTime);
		}

		// Runs frames for the given game seconds, stopping early when the game has quit.
		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
			for (int i = 0; i < frames && !Application.quitRequested; i++)
				World.Frame(deltaTime);
		}

		// The key is down during the next frame and up the frame after.
		public static void PressKey(KeyCode key)
		{
			Input.pressed.Add(key);
		}

		// A finger on the screen at the point (pixels from the bottom left) during the next frame, in the phase (it
		// begins there, moves there or ends there).
		public static void Touch(float x, float y, TouchPhase phase)
		{
			Touch touch = new Touch();
			touch.position = new Vector2(x, y);
			touch.phase = phase;
			Input.touched.Add(touch);
		}

		public static bool QuitRequested
		{
			get { return Application.quitRequested; }
		}
	}
}
