using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Which towers a stage allows.
/// </summary>
public class TowerLimitTemplate
{
	public SortedDictionary<int, bool> ConstructionOfTheTowerLimited()
	{
		throw new System.NotImplementedException();
	}

	public static Dictionary<int, bool> ConstructionOfTheLV1TowerLimited(int stageMapNum, bool endless)
	{
		throw new System.NotImplementedException();
	}
}
