using UnityEngine;

/// <summary>
/// A built tower.
/// </summary>
public class TowerBase : MonoBehaviour, IDamageReceiver
{
	public float ApplyDamage(DamageProperty dp)
	{
		throw new System.NotImplementedException();
	}
}
