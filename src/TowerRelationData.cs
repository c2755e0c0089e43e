using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tower's damage factors against bionic and big enemies, by tower id.
/// </summary>
public class TowerRelationData
{
	public static Dictionary<string, TowerRelationData> RelationData;

	public float Bionic;
	public float SizeBig;
}
