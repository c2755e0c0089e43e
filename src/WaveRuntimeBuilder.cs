using System.Collections.Generic;

/// <summary>
/// The wave control of the endless mode: the main core comes up at once, then one enemy a wave
/// every WAVE_GAP seconds, the enemies of the unit table in turn, with no end.
/// </summary>
public class WaveRuntimeBuilder : WaveControlBase
{
	private const float FIRST_WAVE_TIME = 20f;
	private const float WAVE_GAP = 30f;

	private List<int> enemyIDs;

	public WaveRuntimeBuilder(List<int> enemyIDs)
	{
		this.enemyIDs = enemyIDs;
		WaveProperty activation = new WaveProperty();
		activation.m_Type = (int)WaveProperty.WaveType.CORE_ACTIVATION;
		waves.Add(activation);
		AddWave(1);
	}

	/// <summary>
	/// Moves on, making the next wave when the last one made is passed.
	/// </summary>
	public override void AddWaveCount()
	{
		base.AddWaveCount();
		if (IsWaveComplete())
		{
			AddWave(waves[waves.Count - 1].m_Index + 1);
		}
	}

	private void AddWave(int index)
	{
		WaveProperty wave = new WaveProperty();
		wave.m_Type = (int)WaveProperty.WaveType.UNIT;
		wave.m_Index = index;
		wave.m_Time = FIRST_WAVE_TIME + WAVE_GAP * (index - 1);
		wave.m_EnemyID = enemyIDs[(index - 1) % enemyIDs.Count];
		waves.Add(wave);
	}
}
