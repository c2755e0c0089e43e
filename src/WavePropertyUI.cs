using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of a stage's wave-bar file.
/// </summary>
public class WavePropertyUI
{
	public List<int> m_EnemyID = new List<int>();
	public int m_Index;
	public float m_Time;

	public WavePropertyUI()
	{
	}

	public WavePropertyUI(CSVLoader loader)
	{
		throw new System.NotImplementedException();
	}
}
