using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a comma separated data file from Resources: one record a line, fields read in order with
/// GetInt/GetFloat/GetString, NextLine moves to the next record. A missing file has no lines.
/// </summary>
public class CSVLoader
{
	private List<string[]> lines = new List<string[]>();
	private int lineIndex = 0;
	private int fieldIndex = 0;

	public CSVLoader(string path, char[] separators = null)
	{
		if (separators == null)
			separators = new char[] { ',' };

		TextAsset textAsset = Resources.Load(path) as TextAsset;
		if (textAsset == null)
		{
			Debug.LogError("CSVLoader : no data file " + path);
			return;
		}

		foreach (string line in textAsset.text.Split('\n'))
		{
			string record = line.TrimEnd('\r');
			if (record.Trim().Length > 0)
				lines.Add(record.Split(separators));
		}
	}

	public int LineMaxNum
	{
		get { return lines.Count; }
	}

	public void NextLine()
	{
		lineIndex++;
		fieldIndex = 0;
	}

	/// <summary>
	/// The next field of the current line, or null past its end.
	/// </summary>
	public string GetString()
	{
		if (lineIndex >= lines.Count || fieldIndex >= lines[lineIndex].Length)
			return null;
		return lines[lineIndex][fieldIndex++];
	}

	public int GetInt()
	{
		string field = GetString();
		return field == null ? 0 : int.Parse(field.Trim());
	}

	public float GetFloat()
	{
		string field = GetString();
		return field == null ? 0f : float.Parse(field.Trim(), System.Globalization.CultureInfo.InvariantCulture);
	}
}
