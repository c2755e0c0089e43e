using UnityEngine;

/// <summary>
/// The damage shield of a unit.
/// </summary>
public class UnitDamageShield
{
}
