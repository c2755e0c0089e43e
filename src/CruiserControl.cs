using UnityEngine;

/// <summary>
/// The cruiser event of a wave.
/// </summary>
public class CruiserControl
{
	public void SetCruiser(WaveProperty waveProperty, int waveCount, CMapTemplate map)
	{
		throw new System.NotImplementedException();
	}
}
