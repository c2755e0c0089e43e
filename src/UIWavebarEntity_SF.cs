using UnityEngine;
using Scaleform.GFx;

/// <summary>
/// An enemy icon moving along the wave bar.
/// </summary>
public class UIWavebarEntity_SF : MonoBehaviour
{
	public static float TimePeriod;

	public float time;
	public int index;
	public int offset;

	public void SetWaveFactor(float waveTime, int waveIndex)
	{
		throw new System.NotImplementedException();
	}

	public void SetWavePoint(Value start, Value end)
	{
		throw new System.NotImplementedException();
	}
}
