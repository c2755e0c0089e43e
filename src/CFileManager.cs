using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's file access: save files (text) under Application.persistentDataPath, listings of the
/// data folders under Resources, and the developer data/log server settings that IPSetGUI edits.
/// </summary>
public class CFileManager
{
	public static string serverIP = string.Empty;
	public static string serverPort = string.Empty;
	public static string serverPort_2 = string.Empty;
	public static bool isTCP_load = false;
	public static bool isTCP_logger_use = false;

	private static Dictionary<string, string[]> fileLists = new Dictionary<string, string[]>();

	private CFileManager() { }

	public static CFileManager GetInstance
	{
		get { return Singleton<CFileManager>.GetInstance; }
	}

	/// <summary>
	/// Forgets the data folder listings read so far, so the next listing reads the folders again.
	/// </summary>
	public void Reset()
	{
		fileLists.Clear();
	}

	public void Save(string fileName, string data)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(GetSavePath(fileName), data ?? string.Empty);
	}

	/// <summary>
	/// The file's text, or null when there is no such file.
	/// </summary>
	public string Load(string fileName)
	{
		string path = GetSavePath(fileName);
		if (!File.Exists(path))
			return null;
		return File.ReadAllText(path);
	}

	public bool CheckDataExsits(string fileName)
	{
		return File.Exists(GetSavePath(fileName));
	}

	/// <summary>
	/// Names (without folder and extension) of the data files in a Resources folder whose names
	/// start with namePrefix and end with ext, in name order.
	/// </summary>
	public static string[] GetFileListInDirectory(string directory, string namePrefix, string ext)
	{
		string key = directory + "|" + namePrefix + "|" + ext;
		string[] names;
		if (fileLists.TryGetValue(key, out names))
			return names;

		List<string> result = new List<string>();
		string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", directory);
		if (Directory.Exists(folder))
		{
			foreach (string file in Directory.GetFiles(folder, namePrefix + "*" + ext))
			{
				result.Add(Path.GetFileNameWithoutExtension(file));
			}
		}
		result.Sort(System.StringComparer.Ordinal);
		names = result.ToArray();
		fileLists.Add(key, names);
		return names;
	}

	private static string GetSavePath(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}
}
