using UnityEngine;

/// <summary>
/// Cursor over the stage's wave script.
/// </summary>
public class WaveControlBase
{
	public int m_currentEnemyWave;

	public bool Update()
	{
		throw new System.NotImplementedException();
	}

	public bool IsWaveComplete()
	{
		throw new System.NotImplementedException();
	}

	public WaveProperty GetCurrentWaveProperty()
	{
		throw new System.NotImplementedException();
	}

	public WaveProperty GetPrevWaveProperty()
	{
		throw new System.NotImplementedException();
	}

	public void AddWaveCount()
	{
		throw new System.NotImplementedException();
	}

	public int GetWaveCount()
	{
		throw new System.NotImplementedException();
	}

	public int GetEndWaveNumber()
	{
		throw new System.NotImplementedException();
	}
}
