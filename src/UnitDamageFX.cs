using UnityEngine;

/// <summary>
/// The hit effect of a tower's shot.
/// </summary>
public class UnitDamageFX
{
	public void PlayEffect(int unitID)
	{
		throw new System.NotImplementedException();
	}

	public void DestroyBullet()
	{
		throw new System.NotImplementedException();
	}
}
