/*
 * Pairs a UnitWalking reference with a float size value.
 */
using UnityEngine;

internal struct UnitShadowStruct{
	public UnitWalking unit;
	public float size;
}
