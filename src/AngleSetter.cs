using UnityEngine;

/// <summary>
/// The facing marker of a laser tower.
/// </summary>
public class AngleSetter
{
	public static AngleSetter CreateAngleSetter()
	{
		throw new System.NotImplementedException();
	}

	public void RotateAngleObject(float angle)
	{
		throw new System.NotImplementedException();
	}

	public void DeActivateAngleObject()
	{
		throw new System.NotImplementedException();
	}
}
