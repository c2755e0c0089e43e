using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tower's damage factors against bionic and big enemies, by tower id; filled as the tower
/// templates are read.
/// </summary>
public class TowerRelationData
{
	public static Dictionary<string, TowerRelationData> RelationData = new Dictionary<string, TowerRelationData>();

	public float Bionic;
	public float SizeBig;
}
