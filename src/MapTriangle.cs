using UnityEngine;

/// <summary>
/// A navmesh triangle of a map: the map files give a tower base's triangles, at the base's centre.
/// </summary>
public class MapTriangle
{
	private Vector3 center;

	public MapTriangle(Vector3 center)
	{
		this.center = center;
	}

	public Vector3 GetCenterTri()
	{
		return center;
	}
}
