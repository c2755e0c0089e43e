using UnityEngine;

/// <summary>
/// The ring of a tower with a minimum and a maximum range: its vertices lie on the two circles
/// around the base, an inner and an outer one for each step around.
/// </summary>
public class AttackRangeMinValue : MonoBehaviour
{
	private const int SEGMENTS = 32;

	public float maxRadius;
	public float minRadius;
	public Vector3[] vertices = new Vector3[0];

	public void ResetVertex()
	{
		vertices = new Vector3[0];
	}

	public void SetVertex(Vector3 center)
	{
		vertices = new Vector3[SEGMENTS * 2];
		for (int i = 0; i < SEGMENTS; i++)
		{
			Vector3 direction = Quaternion.Euler(0f, i * 360f / SEGMENTS, 0f) * Vector3.forward;
			vertices[i * 2] = center + direction * minRadius;
			vertices[i * 2 + 1] = center + direction * maxRadius;
		}
	}
}
