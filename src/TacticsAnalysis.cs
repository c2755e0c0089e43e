using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Silver Eye analysis of the coming enemies: it marks the enemies' routes of the map in play
/// on the field, a marker ("TacticsRoute" prefab) at each point of each route, for the rest of the
/// battle.
/// </summary>
public class TacticsAnalysis
{
	private const string ROUTE_PREFAB = "TacticsRoute";

	/// <summary>
	/// The Silver Eye can be offered from stage 2 on, outside the endless mode.
	/// </summary>
	public static bool IsEyeUsable()
	{
		GameContext context = GameContext.GetInstance;
		return !context.isEndlessMode && context.StageNum > 1;
	}

	/// <summary>
	/// Marks the routes; after a map change (mapChanged) the map in play is the new one.
	/// </summary>
	public static void StartTacticsAnalysis(bool mapChanged)
	{
		List<List<Vector3>> paths = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().Paths;
		for (int route = 0; route < paths.Count; route++)
		{
			for (int point = 0; point < paths[route].Count; point++)
			{
				GameObject marker = (GameObject)Object.Instantiate(Resources.Load(ROUTE_PREFAB), paths[route][point], Quaternion.identity);
				marker.name = ROUTE_PREFAB + route + "." + point;
			}
		}
	}
}
