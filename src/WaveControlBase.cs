using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cursor over the stage's wave script. The stage time runs from the game's start; an entry is due
/// when the stage time reaches its time.
/// </summary>
public class WaveControlBase
{
	public int m_currentEnemyWave;

	protected List<WaveProperty> waves = new List<WaveProperty>();
	protected int waveCount;

	protected WaveControlBase()
	{
	}

	/// <summary>
	/// Reads the wave script of the stage (wave/StageNN.pdt).
	/// </summary>
	public WaveControlBase(string stageName)
	{
		CSVLoader loader = new CSVLoader(FileConstants.WaveDirectory + stageName + FileConstants.CSVfileExt);
		for (int i = 0; i < loader.LineMaxNum; i++)
		{
			waves.Add(new WaveProperty(loader));
			loader.NextLine();
		}
	}

	/// <summary>
	/// Advances the stage time (once the game has started, and neither during a time stop nor while
	/// the units are held for the fallen core); true when the current entry is due.
	/// </summary>
	public bool Update()
	{
		GameData gameData = GameContext.GetInstance.gameData;
		if (gameData.isGameStart && !CorePool.GetInstance.IsEtherRunning(ETHER_TYPE.TIME_STOP) && !UnitPool.GetInstance.IsHolding)
		{
			gameData.StageTime += Time.deltaTime;
		}
		return !IsWaveComplete() && waves[waveCount].m_Time <= gameData.StageTime;
	}

	public bool IsWaveComplete()
	{
		return waveCount >= waves.Count;
	}

	/// <summary>
	/// The entry to come; the last one once the script is through.
	/// </summary>
	public WaveProperty GetCurrentWaveProperty()
	{
		return waves[Mathf.Min(waveCount, waves.Count - 1)];
	}

	public WaveProperty GetPrevWaveProperty()
	{
		return waves[waveCount - 1];
	}

	public virtual void AddWaveCount()
	{
		waveCount++;
	}

	/// <summary>
	/// The entries passed so far.
	/// </summary>
	public int GetWaveCount()
	{
		return waveCount;
	}

	/// <summary>
	/// The number of waves: the highest wave index of the script.
	/// </summary>
	public int GetEndWaveNumber()
	{
		int end = 0;
		foreach (WaveProperty wave in waves)
		{
			if (wave.m_Index > end)
				end = wave.m_Index;
		}
		return end;
	}
}
