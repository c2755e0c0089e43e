using UnityEngine;

/// <summary>
/// The Silver Eye analysis of the coming enemies.
/// </summary>
public class TacticsAnalysis
{
	/// <summary>
	/// The Silver Eye can be offered from stage 2 on, outside the endless mode.
	/// </summary>
	public static bool IsEyeUsable()
	{
		GameContext context = GameContext.GetInstance;
		return !context.isEndlessMode && context.StageNum > 1;
	}

	public static void StartTacticsAnalysis(bool mapChanged)
	{
		throw new System.NotImplementedException();
	}
}
