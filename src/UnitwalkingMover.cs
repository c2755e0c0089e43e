using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves a unit along its path (waypoints from its spawn point to the main core).
/// </summary>
public class UnitwalkingMover
{
	public static int repathFrameCount;

	private List<Vector3> path;
	private int next = 1;

	public UnitwalkingMover(List<Vector3> path)
	{
		this.path = path;
	}

	/// <summary>
	/// Moves the unit the distance on along the path, facing its way; false once it is at the end.
	/// </summary>
	public bool Move(Transform unit, float distance)
	{
		Vector3 position = unit.position;
		while (distance > 0f && next < path.Count)
		{
			Vector3 way = path[next] - position;
			float length = way.magnitude;
			if (length > 0f)
				unit.rotation = Quaternion.LookRotation(way);
			if (length <= distance)
			{
				position = path[next];
				distance -= length;
				next++;
			}
			else
			{
				position += way * (distance / length);
				distance = 0f;
			}
		}
		unit.position = position;
		return next < path.Count;
	}
}
