/*
 * Bundles a UnitWalking reference, a float size and a UnitDamageShield reference.
 */
using UnityEngine;

internal struct UnitShieldStruct{
	public UnitWalking unit;
	public float size;
	public UnitDamageShield damageShield;
}
