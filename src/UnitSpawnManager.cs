using UnityEngine;

/// <summary>
/// Turns wave entries into spawned units.
/// </summary>
public class UnitSpawnManager
{
	public bool isloadedEndWave { get; set; }

	public bool isRemainQueueData
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetUnitQueue(WaveProperty waveProperty)
	{
		throw new System.NotImplementedException();
	}

	public void UpdateUnitCreateQueue()
	{
		throw new System.NotImplementedException();
	}

	public void SetArrowUI()
	{
		throw new System.NotImplementedException();
	}

	public void ShowNaviLine()
	{
		throw new System.NotImplementedException();
	}

	public void ShowOnlyFirstNaviLine()
	{
		throw new System.NotImplementedException();
	}

	public void ReleaseUnitSpawnManager()
	{
		throw new System.NotImplementedException();
	}
}
