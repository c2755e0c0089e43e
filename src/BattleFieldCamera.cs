using UnityEngine;

/// <summary>
/// The battle camera.
/// </summary>
public class BattleFieldCamera : MonoBehaviour
{
	public void MoveCameraPoint(Vector3 target)
	{
		transform.position = target;
	}
}
