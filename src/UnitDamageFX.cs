using UnityEngine;

/// <summary>
/// The effects of a tower's shot: the hit effect shown on the unit it hits, and the effect that
/// flies with the shell.
/// </summary>
public class UnitDamageFX
{
	public GameObject hitEffect;
	public GameObject bulletEffect;

	public void PlayEffect(int unitID)
	{
		UnitBase unit = UnitPool.GetInstance[unitID];
		if (unit == null || hitEffect == null)
			return;
		Object.Destroy(Object.Instantiate(hitEffect, unit.getCenterWeight(), Quaternion.identity), 1f);
	}

	public void DestroyBullet()
	{
		if (bulletEffect != null)
			Object.Destroy(bulletEffect);
	}
}
