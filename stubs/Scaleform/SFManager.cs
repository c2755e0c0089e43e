// Stand-in for the Scaleform GFx Unity integration: SFManager, which keeps the live movies, advances them and carries calls from Flash into C#.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Scaleform.GFx;

namespace Scaleform
{
	public class SFManager
	{
		/// <summary>
		/// The display objects that the movies' first frames hide (the .swf files are not here, so the host says
		/// which): "Movie/path" for a member (e.g. "Option/flashValue.Save_PopUP"), "Movie/Callback(param)" for
		/// a value a register callback is given.
		/// </summary>
		public static readonly HashSet<string> HiddenAtFirstFrame = new HashSet<string>();

		/// <summary>
		/// The other calls that the movies' first frames make into C#, after the register callbacks (the host says
		/// which): "Movie method arg...", as a call from Flash, e.g. a callback handing over a clip by its path.
		/// </summary>
		public static readonly List<string> CalledAtFirstFrame = new List<string>();

		/// <summary>
		/// The register callbacks that a movie's first frame calls before the others, where the .swf's order is not
		/// the order they stand in the file (the host says which): "Movie/Callback".
		/// </summary>
		public static readonly List<string> CalledFirstAtFirstFrame = new List<string>();

		/// <summary>The live movies, in creation order.</summary>
		public List<Movie> SFMovieList { get; private set; }

		private long lastMovieID;

		public SFManager()
		{
			SFMovieList = new List<Movie>();
		}

		/// <summary>Called by the Movie constructor.</summary>
		internal void AddMovie(Movie movie)
		{
			movie.MovieID = ++lastMovieID;
			SFMovieList.Add(movie);
			SFLog.Write("[" + movie.MovieName + "] CreateMovie(\"" + movie.MovieName + ".swf\")");
		}

		internal bool IsLive(Movie movie)
		{
			return SFMovieList.Contains(movie);
		}

		/// <summary>
		/// Removes the movie. A movie already gone is ignored. It does not call OnRemoveMovie (SWF_UI_Broker does).
		/// </summary>
		public void DestroyMovie(Movie movie)
		{
			if (movie == null || !SFMovieList.Remove(movie))
				return;
			SFLog.Write("[" + movie.MovieName + "] DestroyMovie()");
		}

		/// <summary>
		/// One frame: each live movie that advances plays its first frame (its register callbacks) if it has not yet,
		/// then gets its Update(). Movies created during this frame start on the next one.
		/// </summary>
		public void Update()
		{
			foreach (Movie movie in SFMovieList.ToArray())
			{
				if (!IsLive(movie) || !movie.advance)
					continue;
				movie.PlayFirstFrame();
				if (IsLive(movie))
					movie.Update();
			}
		}

		/// <summary>The stand-in keeps no movie geometry, so no point is over a movie.</summary>
		public bool DoHitTest(float x, float y)
		{
			return false;
		}

		public void ApplyLanguage(string fontSetName)
		{
			SFLog.Write("[SFManager] ApplyLanguage(\"" + fontSetName + "\")");
		}

		/// <summary>
		/// A call from Flash into C#, which is what a player's tap does: finds the live movie whose MovieName equals
		/// movieName (else containing it), the newest first, plays its first frame if it has not yet, picks its public
		/// method by name and argument count, converts the arguments to the parameter types (int, uint, float, double,
		/// bool, string, enum by name or number, Value: a path such as "flashValue.btn" from a Value the movie
		/// was given at registration, else a new display object of that name) and invokes it. Exceptions of the method
		/// pass through. Returns false, with a log line, when there is no such movie or method.
		/// </summary>
		public bool CallFromFlash(string movieName, string method, params string[] args)
		{
			if (args == null)
				args = new string[0];

			Movie movie = SFMovieList.FindLast(m => m.MovieName == movieName);
			if (movie == null)
				movie = SFMovieList.FindLast(m => m.MovieName.Contains(movieName));
			if (movie == null)
			{
				SFLog.Write("[" + movieName + "] CallFromFlash: no live movie named " + movieName);
				return false;
			}

			movie.PlayFirstFrame();
			if (!IsLive(movie))
				return false;
			return Call(movie, method, args);
		}

		/// <summary>Calls the movie's public method by name and argument count, with the arguments converted.</summary>
		internal bool Call(Movie movie, string method, string[] args)
		{
			foreach (MethodInfo mi in movie.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				ParameterInfo[] ps = mi.GetParameters();
				if (mi.Name != method || ps.Length != args.Length)
					continue;

				object[] values = new object[ps.Length];
				bool converted = true;
				for (int i = 0; i < ps.Length && converted; i++)
					converted = TryConvert(args[i], ps[i].ParameterType, movie, out values[i]);
				if (!converted)
					continue;

				// An exception in a call from Flash is logged and the game goes on, as Unity does.
				try
				{
					mi.Invoke(movie, BindingFlags.DoNotWrapExceptions, null, values, null);
				}
				catch (Exception e)
				{
					UnityEngine.World.Report(e);
				}
				return true;
			}

			SFLog.Write("[" + movie.MovieName + "] CallFromFlash: no method " + method + " taking " + args.Length + " argument(s) of these values");
			return false;
		}

		private static bool TryConvert(string s, Type type, Movie movie, out object result)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			result = null;
			if (type == typeof(string))
			{
				result = s;
				return true;
			}
			if (type == typeof(Value))
			{
				result = movie.FlashValue(s);
				return true;
			}
			if (type.IsEnum)
				return Enum.TryParse(type, s, true, out result);

			bool ok = false;
			if (type == typeof(int)) { int v; ok = int.TryParse(s, NumberStyles.Integer, inv, out v); result = v; }
			else if (type == typeof(uint)) { uint v; ok = uint.TryParse(s, NumberStyles.Integer, inv, out v); result = v; }
			else if (type == typeof(float)) { float v; ok = float.TryParse(s, NumberStyles.Float, inv, out v); result = v; }
			else if (type == typeof(double)) { double v; ok = double.TryParse(s, NumberStyles.Float, inv, out v); result = v; }
			else if (type == typeof(bool)) { bool v; ok = bool.TryParse(s, out v); result = v; }
			return ok;
		}
	}
}
