using UnityEngine;

/// <summary>
/// The score of a cleared stage.
/// </summary>
public class GameScore
{
	/// <summary>
	/// Points for one unit of each score part.
	/// </summary>
	public static class ScorePoint
	{
		public static int resourceGain;
		public static int resourceLeft;
		public static int resourceMaxpoint;
		public static int coreMainRemainHP;
	}

	public int TotalGameScore { get; private set; }
	public int ResourceScore { get; private set; }
	public int CoreScore { get; private set; }
	public int ResourceGain { get; private set; }
	public int ResourceLeft { get; private set; }
	public int ResourecRecord { get; private set; }
	public int MainCoreRemainHP { get; private set; }

	public void CalculateScore()
	{
		throw new System.NotImplementedException();
	}
}
