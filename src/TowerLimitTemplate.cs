using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Which towers a stage allows. tower/TowerLimit.pdt holds one line a tower kind (the hundreds of
/// its id: 1 melee ... 8 barricade): the kind, then the first stage map that allows it. Endless
/// allows every tower.
/// </summary>
public class TowerLimitTemplate
{
	private const string TOWER_LIMIT_PATH = "tower/TowerLimit.pdt";

	/// <summary>
	/// The first stage map that allows each tower kind, read from TOWER_LIMIT_PATH on first use.
	/// </summary>
	private static Dictionary<int, int> firstStageMaps;

	/// <summary>
	/// Every tower of tower/Tower.tpd, allowed or not on the stage being played.
	/// </summary>
	public SortedDictionary<int, bool> ConstructionOfTheTowerLimited()
	{
		GameContext gc = GameContext.GetInstance;
		SortedDictionary<int, bool> towerLimit = new SortedDictionary<int, bool>();
		CSVLoader loader = new CSVLoader("tower/Tower.tpd");
		for (int i = 0; i < loader.LineMaxNum; i++)
		{
			int towerID = loader.GetInt();
			towerLimit[towerID] = IsAllowed(towerID / 100, gc.StageMapNum, gc.isEndlessMode);
			loader.NextLine();
		}
		return towerLimit;
	}

	/// <summary>
	/// The level 1 tower of each kind (111, 211 ... 811), allowed or not on the stage map.
	/// </summary>
	public static Dictionary<int, bool> ConstructionOfTheLV1TowerLimited(int stageMapNum, bool endless)
	{
		Dictionary<int, bool> towerLimit = new Dictionary<int, bool>();
		for (int kind = 1; kind <= 8; kind++)
			towerLimit[kind * 100 + 11] = IsAllowed(kind, stageMapNum, endless);
		return towerLimit;
	}

	private static bool IsAllowed(int kind, int stageMapNum, bool endless)
	{
		if (endless)
			return true;
		if (firstStageMaps == null)
		{
			firstStageMaps = new Dictionary<int, int>();
			CSVLoader loader = new CSVLoader(TOWER_LIMIT_PATH);
			for (int i = 0; i < loader.LineMaxNum; i++)
			{
				int towerKind = loader.GetInt();
				firstStageMaps[towerKind] = loader.GetInt();
				loader.NextLine();
			}
		}
		int firstStageMap;
		return firstStageMaps.TryGetValue(kind, out firstStageMap) && stageMapNum >= firstStageMap;
	}
}
