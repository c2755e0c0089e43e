using UnityEngine;

/// <summary>
/// Moves ground units along their paths.
/// </summary>
public class UnitwalkingMover
{
	public static int repathFrameCount;
}
