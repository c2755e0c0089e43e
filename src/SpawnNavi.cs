using UnityEngine;

/// <summary>
/// Shows where the enemies of a wave spawn.
/// </summary>
public class SpawnNavi : MonoBehaviour
{
	public void StartNaviCoro(WaveProperty waveProperty)
	{
		throw new System.NotImplementedException();
	}
}
