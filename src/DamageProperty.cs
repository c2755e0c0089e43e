using UnityEngine;

/// <summary>
/// One hit: its damage and, for the core log, the attacker's data.
/// </summary>
public class DamageProperty
{
	public float Damage;
	public int BirthDay;
	public float AttackerHP;
	public float AttackerShield;
	public int AttackerID;

	public void SetDamageProperty(float damage, int towerID, CEnums.SIZE_TYPE sizeType, float shield, CEnums.SHELL_TYPE shellType)
	{
		throw new System.NotImplementedException();
	}
}
