// Stand-in for the Scaleform GFx Unity integration: Value, a display object of one movie or a plain value passed to Flash.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Scaleform.GFx
{
	/// <summary>
	/// A display object keeps its members (made on first GetMember and kept), frame, visibility, position and
	/// scale. Calls from C# into Flash are written to SFLog as "[MovieName] path.call(args)", the members that C# sets
	/// (but x and y) as "[MovieName] path.member = value".
	/// The members "x", "y", "visible", "currentFrame" and "parent" read and write the display properties.
	/// </summary>
	public class Value
	{
		public enum ValueType
		{
			TYPE_UNDEFINED,
			TYPE_NULL,
			TYPE_BOOLEAN,
			TYPE_INT,
			TYPE_UINT,
			TYPE_NUMBER,
			TYPE_STRING,
			TYPE_DISPLAYOBJECT
		}

		private ValueType type;
		private object data;
		private Movie movie;
		private string path;
		private Value parent;
		private Dictionary<string, Value> members;
		private int frame = 1;
		internal bool isVisible = true;
		private double x;
		private double y;
		private float scaleValue = 100f;

		public long MovieId { get; set; }

		public Value()
		{
			type = ValueType.TYPE_UNDEFINED;
		}

		public Value(int v, long movieId) : this(ValueType.TYPE_INT, v, movieId) { }
		public Value(uint v, long movieId) : this(ValueType.TYPE_UINT, v, movieId) { }
		public Value(bool v, long movieId) : this(ValueType.TYPE_BOOLEAN, v, movieId) { }

		private Value(ValueType type, object data, long movieId)
		{
			this.type = type;
			this.data = data;
			MovieId = movieId;
		}

		/// <summary>A display object of the movie.</summary>
		internal Value(Movie movie, string path, Value parent)
		{
			type = ValueType.TYPE_DISPLAYOBJECT;
			this.movie = movie;
			this.path = path;
			this.parent = parent;
			MovieId = movie.MovieID;
			isVisible = !SFManager.HiddenAtFirstFrame.Contains(movie.MovieName + "/" + path);
		}

		/// <summary>A plain value read from or written to a member of this object.</summary>
		private Value Plain(object value, string name)
		{
			Value v;
			if (value is bool) v = new Value(ValueType.TYPE_BOOLEAN, value, MovieId);
			else if (value is int) v = new Value(ValueType.TYPE_INT, value, MovieId);
			else if (value is uint) v = new Value(ValueType.TYPE_UINT, value, MovieId);
			else if (value is string) v = new Value(ValueType.TYPE_STRING, value, MovieId);
			else if (value == null) v = new Value(ValueType.TYPE_NULL, null, MovieId);
			else v = new Value(ValueType.TYPE_NUMBER, Convert.ToDouble(value, CultureInfo.InvariantCulture), MovieId);
			v.movie = movie;
			v.path = Child(name);
			return v;
		}

		private string Child(string name)
		{
			return path == null ? name : path + "." + name;
		}

		/// <summary>The Flash type of the value (hides object.GetType, as the integration does).</summary>
		public new ValueType GetType()
		{
			return type;
		}

		public Value GetMember(string name)
		{
			switch (name)
			{
				case "x": return Plain(x, name);
				case "y": return Plain(y, name);
				case "visible": return Plain(isVisible, name);
				case "currentFrame": return Plain(frame, name);
				case "parent": return parent ?? Plain(null, name);
			}
			if (members == null)
				members = new Dictionary<string, Value>();
			Value member;
			if (!members.TryGetValue(name, out member))
			{
				member = new Value(movie, Child(name), this);
				member.MovieId = MovieId;
				members[name] = member;
			}
			return member;
		}

		/// <summary>Puts the member into value.</summary>
		public bool GetMember(string name, ref Value value)
		{
			value = GetMember(name);
			return true;
		}

		/// <summary>Puts the member into value and returns it.</summary>
		public Value GetMember(string name, ref Value value, int flags)
		{
			value = GetMember(name);
			return value;
		}

		/// <summary>Sets a member to a number, bool, string or Value.</summary>
		public bool SetMember(string name, object value)
		{
			switch (name)
			{
				case "x": x = ToNumber(value); return true;
				case "y": y = ToNumber(value); return true;
				case "visible": visible = value is Value ? ((Value)value).GetBool() : Convert.ToBoolean(value, CultureInfo.InvariantCulture); return true;
			}
			if (members == null)
				members = new Dictionary<string, Value>();
			members[name] = value as Value ?? Plain(value, name);
			Log(name + " = " + Format(value));
			return true;
		}

		/// <summary>Sets a number member; scratch is the caller's reusable Value and is left as it is.</summary>
		public bool SetMember(string name, double value, ref Value scratch)
		{
			return SetMember(name, value);
		}

		private static double ToNumber(object value)
		{
			Value v = value as Value;
			return v != null ? v.GetNumber() : Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		public double GetNumber()
		{
			switch (type)
			{
				case ValueType.TYPE_BOOLEAN: return (bool)data ? 1 : 0;
				case ValueType.TYPE_INT:
				case ValueType.TYPE_UINT:
				case ValueType.TYPE_NUMBER: return Convert.ToDouble(data, CultureInfo.InvariantCulture);
				case ValueType.TYPE_STRING:
					double d;
					return double.TryParse((string)data, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
				case ValueType.TYPE_DISPLAYOBJECT: return 0;
				default: return double.NaN;
			}
		}

		public int GetInt()
		{
			return (int)GetNumber();
		}

		public bool GetBool()
		{
			switch (type)
			{
				case ValueType.TYPE_BOOLEAN: return (bool)data;
				case ValueType.TYPE_STRING: return ((string)data).Length > 0;
				case ValueType.TYPE_DISPLAYOBJECT: return true;
				case ValueType.TYPE_UNDEFINED:
				case ValueType.TYPE_NULL: return false;
				default: double d = GetNumber(); return d != 0 && !double.IsNaN(d);
			}
		}

		public string GetString()
		{
			return type == ValueType.TYPE_STRING ? (string)data : Format(this);
		}

		public void SetText(string str)
		{
			Log("SetText(" + Quote(str) + ")");
		}

		public bool GotoAndStop(int frameNumber)
		{
			frame = frameNumber;
			Log("GotoAndStop(" + frameNumber + ")");
			return true;
		}

		public bool GotoAndPlay(int frameNumber)
		{
			frame = frameNumber;
			Log("GotoAndPlay(" + frameNumber + ")");
			return true;
		}

		/// <summary>Goes to a frame label; a label that is a number is that frame.</summary>
		public bool GotoAndStopFrame(string frameLabel)
		{
			int n;
			if (int.TryParse(frameLabel, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
				frame = n;
			Log("GotoAndStopFrame(" + Quote(frameLabel) + ")");
			return true;
		}

		public int CurrentFrame
		{
			get { return frame; }
		}

		public bool visible
		{
			get { return isVisible; }
			set
			{
				isVisible = value;
				Log("visible = " + (value ? "true" : "false"));
			}
		}

		public UnityEngine.Vector2 position
		{
			get { return new UnityEngine.Vector2((float)x, (float)y); }
			set
			{
				x = value.x;
				y = value.y;
			}
		}

		/// <summary>Scale in percent.</summary>
		public float scale
		{
			get { return scaleValue; }
			set { scaleValue = value; }
		}

		public SFDisplayInfo GetDisplayInfo()
		{
			SFDisplayInfo info = new SFDisplayInfo();
			info.Visible = isVisible;
			info.X = x;
			info.Y = y;
			return info;
		}

		public bool SetDisplayInfo(SFDisplayInfo info)
		{
			isVisible = info.Visible;
			x = info.X;
			y = info.Y;
			Log("SetDisplayInfo(Visible=" + (info.Visible ? "true" : "false") + ")");
			return true;
		}

		/// <summary>Attaches a new instance of the library symbol as a child named instanceName and puts it into newClip.</summary>
		public bool AttachMovie(ref Value newClip, string symbolName, string instanceName, int depth)
		{
			Value child = new Value(movie, Child(instanceName), this);
			if (members == null)
				members = new Dictionary<string, Value>();
			members[instanceName] = child;
			newClip = child;
			Log("AttachMovie(" + Quote(symbolName) + ", " + Quote(instanceName) + ", " + depth + ")");
			return true;
		}

		/// <summary>Removes the clip from its parent.</summary>
		public void RemoveMovieAS3(Value clip)
		{
			Log("RemoveMovieAS3(" + Format(clip) + ")");
			if (clip == null || clip.parent == null)
				return;
			if (clip.parent.members != null)
			{
				foreach (KeyValuePair<string, Value> pair in clip.parent.members)
				{
					if (pair.Value == clip)
					{
						clip.parent.members.Remove(pair.Key);
						break;
					}
				}
			}
			clip.parent = null;
		}

		public void SetElement(uint index, Value value)
		{
			Log("SetElement(" + index + ", " + Format(value) + ")");
		}

		public void ClearElements()
		{
		}

		/// <summary>Calls an ActionScript function of this object; Flash functions here return undefined.</summary>
		public bool Invoke(string methodName, Value[] args, ref Value returnValue)
		{
			StringBuilder sb = new StringBuilder("Invoke(" + Quote(methodName));
			if (args != null)
				foreach (Value a in args)
					sb.Append(", ").Append(Format(a));
			Log(sb.Append(")").ToString());
			returnValue = new Value();
			return true;
		}

		public void CallAS3(string methodName)
		{
			Log("CallAS3(" + Quote(methodName) + ")");
		}

		/// <summary>Calls an ActionScript function with plain arguments (arrays are passed element by element).</summary>
		public void CallAS3(string methodName, ref Value returnValue, params object[] args)
		{
			StringBuilder sb = new StringBuilder("CallAS3(" + Quote(methodName));
			foreach (object a in args)
			{
				Array array = a as Array;
				if (array != null)
					foreach (object e in array)
						sb.Append(", ").Append(Format(e));
				else
					sb.Append(", ").Append(Format(a));
			}
			Log(sb.Append(")").ToString());
			returnValue = new Value();
		}

		private void Log(string call)
		{
			SFLog.Write("[" + (movie != null ? movie.MovieName : "?") + "] " + (path ?? "value") + "." + call);
		}

		private static string Quote(string s)
		{
			if (s == null)
				return "null";
			return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
		}

		/// <summary>How an argument is written to the log: a display object by its path, a plain value as a literal.</summary>
		private static string Format(object o)
		{
			Value v = o as Value;
			if (v != null)
			{
				if (v.type == ValueType.TYPE_DISPLAYOBJECT)
					return v.path;
				if (v.type == ValueType.TYPE_UNDEFINED)
					return "undefined";
				o = v.data;
			}
			if (o == null)
				return "null";
			if (o is bool)
				return (bool)o ? "true" : "false";
			if (o is string)
				return Quote((string)o);
			return Convert.ToString(o, CultureInfo.InvariantCulture);
		}
	}
}
