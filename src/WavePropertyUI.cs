using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of a stage's wave-bar file (waveui/StageNN.pdt), one wave a line:
/// time (game seconds), wave index (1-based), then the enemy ids of the wave.
/// </summary>
public class WavePropertyUI
{
	public List<int> m_EnemyID = new List<int>();
	public int m_Index;
	public float m_Time;

	public WavePropertyUI()
	{
	}

	/// <summary>
	/// Reads the loader's current line; the caller moves to the next.
	/// </summary>
	public WavePropertyUI(CSVLoader loader)
	{
		m_Time = loader.GetFloat();
		m_Index = loader.GetInt();
		for (string enemyID = loader.GetString(); enemyID != null; enemyID = loader.GetString())
			m_EnemyID.Add(int.Parse(enemyID.Trim()));
	}
}
