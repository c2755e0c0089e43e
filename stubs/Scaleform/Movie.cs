// Stand-in for the Scaleform GFx Unity integration: Movie, one loaded swf, with this project's own additions to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Scaleform.GFx
{
	public class Movie
	{
		public SFManager sfMgr;

		/// <summary>The swf file name without ".swf".</summary>
		public string MovieName { get; private set; }
		public long MovieID { get; internal set; }

		/// <summary>The movie's named clips, filled by the subclasses' register callbacks.</summary>
		public Dictionary<string, Value> valueDictionary = new Dictionary<string, Value>();

		/// <summary>Kept for the pause logic; the stand-in has no timeline that a pause would stop.</summary>
		public bool bAdvanceWhenGamePaused;
		/// <summary>The advance state that SetReserveAdvance applies.</summary>
		public bool reserveAdvance;
		/// <summary>Whether the manager advances the movie (first frame and Update).</summary>
		internal bool advance = true;

		private bool focused;
		private bool movieVisible = true;

		/// <summary>The register callbacks that the first frame still has to call.</summary>
		private List<MethodInfo> firstFrame;
		/// <summary>The Values handed to the register callbacks, by parameter name (for calls from Flash).</summary>
		private Dictionary<string, Value> flashRoots = new Dictionary<string, Value>();
		/// <summary>How many of SFManager.CalledAtFirstFrame the first frame has been through.</summary>
		private int firstFrameCalls;

		public Movie(SFManager sfmgr, SFMovieCreationParams cp)
		{
			sfMgr = sfmgr;
			MovieName = cp.MovieName.EndsWith(".swf") ? cp.MovieName.Substring(0, cp.MovieName.Length - 4) : cp.MovieName;
			firstFrame = FindRegisterCallbacks(GetType());
			List<MethodInfo> first = firstFrame.FindAll(m => SFManager.CalledFirstAtFirstFrame.Contains(MovieName + "/" + m.Name));
			firstFrame.RemoveAll(first.Contains);
			firstFrame.InsertRange(0, first);
			sfmgr.AddMovie(this);
		}

		/// <summary>
		/// The register callbacks that the swf's first frame calls: the public methods named OnRegister... (or
		/// OneRegister..., UI_Scene_Credit's spelling) whose parameters are all Values (at least one; the
		/// parameterless OnRegister..._EndingCallback methods are buttons). Of overloads only the one with the most
		/// parameters is called (the others forward to it). Order: as they stand in the file, base classes first (the
		/// constructor puts those of SFManager.CalledFirstAtFirstFrame before them).
		/// </summary>
		private static List<MethodInfo> FindRegisterCallbacks(Type type)
		{
			List<MethodInfo> found = new List<MethodInfo>();
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!m.Name.StartsWith("OnRegister", StringComparison.Ordinal) && !m.Name.StartsWith("OneRegister", StringComparison.Ordinal))
					continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0 || Array.Exists(ps, p => p.ParameterType != typeof(Value)))
					continue;
				int i = found.FindIndex(f => f.Name == m.Name);
				if (i < 0)
					found.Add(m);
				else if (ps.Length > found[i].GetParameters().Length)
					found[i] = m;
			}
			found.Sort((a, b) => Depth(a.DeclaringType) != Depth(b.DeclaringType)
				? Depth(a.DeclaringType).CompareTo(Depth(b.DeclaringType))
				: a.MetadataToken.CompareTo(b.MetadataToken));
			return found;
		}

		private static int Depth(Type t)
		{
			int depth = 0;
			for (; t != null; t = t.BaseType)
				depth++;
			return depth;
		}

		/// <summary>
		/// What the swf's first frame does: calls each register callback once, each Value parameter a fresh display
		/// object named after the parameter, then the movie's calls of SFManager.CalledAtFirstFrame. Stops when the
		/// movie is destroyed meanwhile.
		/// </summary>
		internal void PlayFirstFrame()
		{
			while (firstFrame.Count > 0 && sfMgr.IsLive(this))
			{
				MethodInfo m = firstFrame[0];
				firstFrame.RemoveAt(0);
				ParameterInfo[] ps = m.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					Value v = new Value(this, ps[i].Name, null);
					if (SFManager.HiddenAtFirstFrame.Contains(MovieName + "/" + m.Name + "(" + ps[i].Name + ")"))
						v.isVisible = false;
					flashRoots[ps[i].Name] = v;
					args[i] = v;
				}
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			while (firstFrameCalls < SFManager.CalledAtFirstFrame.Count && sfMgr.IsLive(this))
			{
				string[] words = SFManager.CalledAtFirstFrame[firstFrameCalls++].Split(' ');
				if (words[0] == MovieName)
					sfMgr.Call(this, words[1], words.Skip(2).ToArray());
			}
		}

		/// <summary>
		/// The Value a call from Flash passes: a dotted path whose first name is a register parameter's name
		/// (e.g. "flashValue.btnOK"), else a new display object of that name.
		/// </summary>
		internal Value FlashValue(string path)
		{
			string[] names = path.Split('.');
			Value root;
			if (!flashRoots.TryGetValue(names[0], out root))
				return new Value(this, path, null);
			for (int i = 1; i < names.Length; i++)
				root = root.GetMember(names[i]);
			return root;
		}

		/// <summary>Called every frame by the manager.</summary>
		public virtual void Update()
		{
		}

		public void SetFocus(bool focus)
		{
			focused = focus;
		}

		public virtual void OnRemoveMovie()
		{
		}

		public virtual void SetMovieVisible(bool visible)
		{
			movieVisible = visible;
			SFLog.Write("[" + MovieName + "] SetMovieVisible(" + (visible ? "true" : "false") + ")");
		}

		public void SetReserveAdvance()
		{
			advance = reserveAdvance;
		}

		public void RegisterRootMovie(Value root)
		{
			valueDictionary["Root"] = root;
		}

		public void ReleaseValueDictionary()
		{
			valueDictionary.Clear();
		}

		/// <summary>Whether the clip registered under clipName in valueDictionary is visible.</summary>
		public bool IsClipVisible(string clipName)
		{
			Value clip;
			return valueDictionary.TryGetValue(clipName, out clip) && clip != null && clip.visible;
		}
	}
}
