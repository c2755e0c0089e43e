using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tower base of a map: its navmesh triangles (a base of the map files is its own triangle, its
/// index in the map) and its centre.
/// </summary>
public class CBASE__
{
	public List<int> _listIdxTris;
	public Vector3 _v3PositionCenter;
}
