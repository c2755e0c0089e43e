using UnityEngine;

/// <summary>
/// CORE is 0, the default of an unset target.
/// </summary>
public enum ATTACK_TARGET
{
	CORE = 0, TOWER
}
