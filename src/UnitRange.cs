using UnityEngine;

/// <summary>
/// The range trigger of a unit.
/// </summary>
public class UnitRange : MonoBehaviour
{
}
