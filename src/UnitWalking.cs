using UnityEngine;

/// <summary>
/// A ground unit.
/// </summary>
public class UnitWalking : UnitBase
{
}
