using UnityEngine;

/// <summary>
/// The facing marker of a laser tower: it stands on the base being built on and turns to the
/// facing that the player chooses; the tower is built with the marker's facing.
/// </summary>
public class AngleSetter : MonoBehaviour
{
	private static AngleSetter angleSetter;

	/// <summary>
	/// The marker, made on first use and shown.
	/// </summary>
	public static AngleSetter CreateAngleSetter()
	{
		if (angleSetter == null)
		{
			angleSetter = new GameObject("AngleSetter").AddComponent<AngleSetter>();
		}
		angleSetter.gameObject.active = true;
		return angleSetter;
	}

	public float Angle
	{
		get { return transform.rotation.eulerAngles.y; }
	}

	public void RotateAngleObject(float angle)
	{
		transform.rotation = Quaternion.Euler(0f, angle, 0f);
	}

	public void DeActivateAngleObject()
	{
		gameObject.active = false;
	}
}
