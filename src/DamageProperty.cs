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

	/// <summary>
	/// A tower's hit on a unit: the damage times the tower's factors against a bionic shell and a
	/// big size (TowerRelationData, 1 where the tower has none). The unit's shield takes it first
	/// (UnitBase.ApplyDamage).
	/// </summary>
	public void SetDamageProperty(float damage, int towerID, CEnums.SIZE_TYPE sizeType, float shield, CEnums.SHELL_TYPE shellType)
	{
		Damage = damage;
		TowerRelationData relation;
		if (!TowerRelationData.RelationData.TryGetValue(towerID.ToString(), out relation))
			return;
		if (shellType == CEnums.SHELL_TYPE.SHELL_BIONIC)
			Damage *= relation.Bionic;
		if (sizeType == CEnums.SIZE_TYPE.SIZE_BIG)
			Damage *= relation.SizeBig;
	}
}
