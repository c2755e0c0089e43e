using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tower base of a map: its navmesh triangles (first its own, its index in the map, then those that the
/// map file adds) and its centre.
/// </summary>
public class CBASE__
{
	public List<int> _listIdxTris;
	public Vector3 _v3PositionCenter;
}
