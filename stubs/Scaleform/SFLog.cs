// Stand-in for the Scaleform GFx Unity integration: the renderer log, one line for each call from C# into Flash ("the screen").
using System;
using System.Collections.Generic;

namespace Scaleform
{
	/// <summary>
	/// Every call from C# into Flash is written here as one line, "[MovieName] path.call(args)" (a member set:
	/// "[MovieName] path.member = value").
	/// The host prints the lines (through Listener) and tests read Lines.
	/// </summary>
	public static class SFLog
	{
		public static readonly List<string> Lines = new List<string>();
		public static Action<string> Listener;

		public static void Clear()
		{
			Lines.Clear();
		}

		internal static void Write(string line)
		{
			Lines.Add(line);
			if (Listener != null)
				Listener(line);
		}
	}
}
