using UnityEngine;

/// <summary>
/// Spins the core head.
/// </summary>
public class Rotation : MonoBehaviour
{
	public float RotSpeed;
	public float RotSpeedToChange;
}
