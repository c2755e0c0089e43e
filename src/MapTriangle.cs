using UnityEngine;

/// <summary>
/// A navmesh triangle of a map.
/// </summary>
public class MapTriangle
{
	public Vector3 GetCenterTri()
	{
		throw new System.NotImplementedException();
	}
}
