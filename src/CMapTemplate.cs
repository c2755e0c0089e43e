using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One navigation map: its tower bases and its navmesh triangles.
/// </summary>
public class CMapTemplate
{
	public List<CBASE__> BaseTower;
	public List<MapTriangle> MapTriangle;
}
