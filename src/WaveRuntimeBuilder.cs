using UnityEngine;

/// <summary>
/// The wave control of the endless mode.
/// </summary>
public class WaveRuntimeBuilder : WaveControlBase
{
}
