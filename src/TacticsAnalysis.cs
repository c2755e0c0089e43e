using UnityEngine;

/// <summary>
/// The Silver Eye analysis of the coming enemies.
/// </summary>
public class TacticsAnalysis
{
	public static bool IsEyeUsable()
	{
		throw new System.NotImplementedException();
	}

	public static void StartTacticsAnalysis(bool mapChanged)
	{
		throw new System.NotImplementedException();
	}
}
