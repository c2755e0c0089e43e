using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by string id, for the current language. Each language has its own table under
/// Resources/string/: one "id&lt;TAB&gt;text" a line, "\n" standing for a line break.
/// </summary>
public class LocalizedStringData
{
	private const int ENGLISH = 2;

	private static readonly Dictionary<int, string> tableNames = new Dictionary<int, string>
	{
		{ 1, "Korean" },
		{ 2, "English" },
		{ 3, "Japanese" },
		{ 4, "French" },
		{ 6, "ChineseSimplified" },
		{ 7, "ChineseTraditional" },
		{ 8, "German" },
	};

	private Dictionary<int, string> strings = new Dictionary<int, string>();

	// Unit, tower and stage id to the string id of its description, name or tutorial text.
	public Dictionary<int, int> UnitInfoStrMatch = new Dictionary<int, int>();
	public Dictionary<int, int> UnitInfoTitleStrMatch = new Dictionary<int, int>();
	public Dictionary<int, int> UnitInfoTutorialStrMatch = new Dictionary<int, int>();
	public Dictionary<int, int> TowerInfoStrMatch = new Dictionary<int, int>();
	public Dictionary<int, int> TowerInfoTitleMatch = new Dictionary<int, int>();
	public Dictionary<int, int> TowerInfoTutorialStrMatch = new Dictionary<int, int>();
	public Dictionary<int, int> StageInfoStrMatch = new Dictionary<int, int>();

	/// <summary>
	/// Reads the match tables: "table name,unit/tower/stage id,string id" a line.
	/// </summary>
	public LocalizedStringData()
	{
		CSVLoader loader = new CSVLoader(FileConstants.StringMatchPath);
		for (int i = 0; i < loader.LineMaxNum; i++)
		{
			Dictionary<int, int> table = GetMatchTable(loader.GetString().Trim());
			int id = loader.GetInt();
			table.Add(id, loader.GetInt());
			loader.NextLine();
		}
	}

	private Dictionary<int, int> GetMatchTable(string name)
	{
		switch (name)
		{
		case "UnitInfoStrMatch":
			return UnitInfoStrMatch;
		case "UnitInfoTitleStrMatch":
			return UnitInfoTitleStrMatch;
		case "UnitInfoTutorialStrMatch":
			return UnitInfoTutorialStrMatch;
		case "TowerInfoStrMatch":
			return TowerInfoStrMatch;
		case "TowerInfoTitleMatch":
			return TowerInfoTitleMatch;
		case "TowerInfoTutorialStrMatch":
			return TowerInfoTutorialStrMatch;
		default:
			return StageInfoStrMatch;
		}
	}

	/// <summary>
	/// The language code of the loaded table (1 Korean, 2 English, 3 Japanese, 4 French,
	/// 6 simplified Chinese, 7 traditional Chinese, 8 German).
	/// </summary>
	public int LocalizeState { get; set; }

	/// <summary>
	/// Loads the table of a language; an unknown code loads English.
	/// </summary>
	public void LoadString(int langType)
	{
		string tableName;
		if (!tableNames.TryGetValue(langType, out tableName))
		{
			langType = ENGLISH;
			tableName = tableNames[ENGLISH];
		}

		strings.Clear();
		TextAsset table = Resources.Load(FileConstants.StringTablePath + tableName + FileConstants.CSVfileExt) as TextAsset;
		if (table != null)
		{
			foreach (string line in table.text.Split('\n'))
			{
				int tab = line.IndexOf('\t');
				int id;
				if (tab > 0 && int.TryParse(line.Substring(0, tab), out id))
				{
					strings[id] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
				}
			}
		}
		else
		{
			Debug.LogError("no string table " + tableName);
		}
		LocalizeState = langType;
		SWF_UI_Broker.GetInstance.ApplyLanguage(langType);
	}

	/// <summary>
	/// The text of a string id; an id the table does not hold gives an empty text.
	/// </summary>
	public string GetString(int id)
	{
		string text;
		if (strings.TryGetValue(id, out text))
			return text;
		Debug.Log("no string " + id);
		return string.Empty;
	}
}
