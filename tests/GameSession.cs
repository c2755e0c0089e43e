using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// One run of the game as the start command runs it: a fresh engine and game state (every static
/// of the game put back to its start, as in a new process), its own save folder, and the GMS server
/// stand-in on this machine. Restart() quits and starts again on the same saves and server.
/// </summary>
public sealed class GameSession : IDisposable
{
	public readonly string DataDir;
	public readonly List<string> Screen = new List<string>();
	public readonly Gms.GmsServer Gms;
	public GameHost Host;
	private readonly List<Exception> thrown = new List<Exception>();

	/// <param name="gmsData">What the GMS server stand-in holds at its start (its gms-server.json), or null.</param>
	public GameSession(string gmsData = null)
	{
		DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataDir);
		if (gmsData != null)
			File.WriteAllText(Path.Combine(DataDir, "gms-server.json"), gmsData);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Gms = new Gms.GmsServer(Path.Combine(DataDir, "gms-server.json"));
		Gms.Start();
		Environment.SetEnvironmentVariable("GMS_SERVER_URL", Gms.Url);
		StaticState.Reset();
	}

	public void Start()
	{
		Host = new GameHost(Screen.Add);
		Host.Start();
	}

	/// <summary>
	/// Runs command lines as typed into the start command.
	/// </summary>
	public void Do(params string[] lines)
	{
		foreach (string line in lines)
			Host.Execute(line);
	}

	/// <summary>
	/// From the logo to the main menu, as a player goes: the logo and the opening end, the title
	/// animation ends, a tap on the title.
	/// </summary>
	public void ToMainMenu()
	{
		Do("call LogoIntro EndFrameLogoIntro", "call Opening EndFrameOpening", "call Title OnEndTitleAni flashValue", "call Title OnScreen", "wait 2");
	}

	/// <summary>
	/// Starts the game and goes to the main menu as a new player does, taking the first-play gift.
	/// </summary>
	public void StartAtMainMenu()
	{
		Start();
		ToMainMenu();
		Do("call CheckButton OnOK_exitClicked");
	}

	/// <summary>
	/// From the main menu: Start Game, then theme 1's stage select.
	/// </summary>
	public void OpenStageSelect()
	{
		Do("call MainMenu Main_StartGame_Clicked", "wait 2", "call ThemeStage OnStageselectMovieclipMove 1");
	}

	/// <summary>
	/// On stage select: the stage's details, its mode (Campaign, Hell or Endless) when one is given, and its start.
	/// </summary>
	public void StartStage(int stage, string mode = null)
	{
		Do("call StageSelect OnBtnStageS " + stage);
		if (mode != null)
			Do("call StageSelect OnMode" + mode);
		Do("call StageSelect StartStage_Clicked " + stage);
	}

	/// <summary>
	/// The command of a tap on the screen point where the battle camera sees the field's point.
	/// </summary>
	public static string TapOn(UnityEngine.Vector3 point)
	{
		UnityEngine.Vector3 onScreen = UnityEngine.Camera.main.WorldToScreenPoint(point);
		return string.Format(CultureInfo.InvariantCulture, "tap {0:F1} {1:F1}", onScreen.x, onScreen.y);
	}

	/// <summary>
	/// The units on the field.
	/// </summary>
	public List<UnitBase> Units()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(UnitBase)).Cast<UnitBase>().ToList();
	}

	/// <summary>
	/// Destroys each unit on the field: a hit of its full hp and shield.
	/// </summary>
	public void DestroyUnits()
	{
		foreach (UnitBase unit in Units())
		{
			DamageProperty hit = new DamageProperty();
			hit.Damage = unit.m_UnitTemplate.m_HP + unit.m_UnitTemplate.m_Shild;
			unit.ApplyDamage(hit);
		}
	}

	/// <summary>
	/// Destroys the units on the field, second by second, until the stage is cleared; then its result shows.
	/// </summary>
	public void ClearStage()
	{
		for (int i = 0; i < 200 && !Context.stage.IsStageClear(); i++)
		{
			DestroyUnits();
			Do("wait 1");
		}
		Do("wait 5");
	}

	/// <summary>
	/// Quits and starts the game again on the same saves.
	/// </summary>
	public void Restart()
	{
		thrown.AddRange(UnityEngine.PlayerLoop.Exceptions);
		StaticState.Reset();
		Screen.Clear();
		Start();
	}

	/// <summary>
	/// The renderer log lines of a movie that contain the text.
	/// </summary>
	public List<string> Lines(string movie, string text)
	{
		return Screen.Where(l => l.StartsWith("[" + movie + "]") && l.Contains(text)).ToList();
	}

	public GameContext Context
	{
		get { return GameContext.GetInstance; }
	}

	/// <summary>
	/// Ends the run; an exception that the game threw into the engine during it fails the test.
	/// </summary>
	public void Dispose()
	{
		thrown.AddRange(UnityEngine.PlayerLoop.Exceptions);
		Gms.Stop();
		UnityEngine.PlayerLoop.Reset();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
		if (thrown.Count > 0)
			throw new AggregateException("the game threw during the run", thrown);
	}

	/// <summary>
	/// Puts every static field of the game and host assemblies back to the value it had when the
	/// type was first made, and drops every Singleton instance.
	/// </summary>
	private static class StaticState
	{
		private class Saved
		{
			public FieldInfo Field;
			public object Value;
			public object[] Items;
		}

		private static List<Saved> saved;
		private static readonly Assembly[] assemblies = { typeof(GameContext).Assembly, typeof(GameHost).Assembly };

		public static void Reset()
		{
			if (saved == null)
				Snapshot();
			foreach (Saved s in saved)
			{
				if (!s.Field.IsInitOnly)
					s.Field.SetValue(null, s.Value);
				if (s.Items != null)
					Restore(s.Value, s.Items);
			}
			foreach (Type type in assemblies[0].GetTypes().Where(t => t.IsClass && !t.IsGenericTypeDefinition))
			{
				FieldInfo instance = typeof(Singleton<>).MakeGenericType(type).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
				instance.SetValue(null, null);
			}
		}

		private static void Snapshot()
		{
			saved = new List<Saved>();
			foreach (Type type in assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
			{
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsLiteral)
						continue;
					Saved s = new Saved { Field = field, Value = field.GetValue(null) };
					if (s.Value is IDictionary)
						{
						List<object> entries = new List<object>();
						IDictionaryEnumerator e = ((IDictionary)s.Value).GetEnumerator();
						while (e.MoveNext())
							entries.Add(e.Entry);
						s.Items = entries.ToArray();
					}
					else if (s.Value is IList)
						s.Items = ((IList)s.Value).Cast<object>().ToArray();
					else if (field.IsInitOnly && !IsImmutable(s.Value))
						continue;
					saved.Add(s);
				}
			}
		}

		private static bool IsImmutable(object value)
		{
			return value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum;
		}

		private static void Restore(object collection, object[] items)
		{
			if (collection is IDictionary)
			{
				IDictionary dictionary = (IDictionary)collection;
				dictionary.Clear();
				foreach (DictionaryEntry entry in items)
					dictionary[entry.Key] = entry.Value;
			}
			else if (collection is IList && !((IList)collection).IsFixedSize)
			{
				IList list = (IList)collection;
				list.Clear();
				foreach (object item in items)
					list.Add(item);
			}
		}
	}
}
