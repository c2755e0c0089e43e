using UnityEngine;

/// <summary>
/// The ring mesh of a tower with a minimum and a maximum range.
/// </summary>
public class AttackRangeMinValue : MonoBehaviour
{
	public float maxRadius;
	public float minRadius;

	public void ResetVertex()
	{
		throw new System.NotImplementedException();
	}

	public void SetVertex(Vector3 center)
	{
		throw new System.NotImplementedException();
	}
}
