using UnityEngine;

/// <summary>
/// A spawn marker; its arrows point at LookatPos.
/// </summary>
public class SpawnBody_SF : MonoBehaviour
{
	public Vector3 LookatPos;
}
