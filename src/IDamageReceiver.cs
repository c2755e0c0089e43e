using UnityEngine;

/// <summary>
/// Anything that takes damage: cores, towers and units.
/// </summary>
public interface IDamageReceiver
{
	float ApplyDamage(DamageProperty dp);
}
