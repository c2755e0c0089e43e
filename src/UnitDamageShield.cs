using UnityEngine;

/// <summary>
/// The damage shield of a unit: it takes the damage of hits until it is used up.
/// </summary>
public class UnitDamageShield
{
	public float m_Shield;

	public UnitDamageShield(float shield)
	{
		m_Shield = shield;
	}

	/// <summary>
	/// Takes what it can of the damage; returns the rest, which goes to the unit's hp.
	/// </summary>
	public float Absorb(float damage)
	{
		float taken = Mathf.Min(damage, m_Shield);
		m_Shield -= taken;
		return damage - taken;
	}
}
