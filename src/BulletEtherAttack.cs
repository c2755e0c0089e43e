using UnityEngine;

/// <summary>
/// The core laser's projectile.
/// </summary>
public class BulletEtherAttack : MonoBehaviour
{
	public void SetProperty(Vector3 hitPoint, float bossDamagePercent, float explosionRadius, float bulletSpeed)
	{
		throw new System.NotImplementedException();
	}
}
