/// <summary>
/// The score of a stage: the money gained by kills, the money left and the most money held, and the
/// main cores' remaining hp (in percent), each times its points (twice in hell mode).
/// </summary>
public class GameScore
{
	/// <summary>
	/// Points for one unit of each score part.
	/// </summary>
	public static class ScorePoint
	{
		public static int resourceGain = 1;
		public static int resourceLeft = 2;
		public static int resourceMaxpoint = 1;
		public static int coreMainRemainHP = 10;
	}

	public int TotalGameScore { get; private set; }
	public int ResourceScore { get; private set; }
	public int CoreScore { get; private set; }
	public int ResourceGain { get; private set; }
	public int ResourceLeft { get; private set; }
	public int ResourecRecord { get; private set; }
	public int MainCoreRemainHP { get; private set; }

	/// <summary>
	/// Money earned in the battle (a killed unit's pay): it goes to the player's money and counts
	/// for the score.
	/// </summary>
	public void AddResource(int money)
	{
		GameData gameData = GameContext.GetInstance.gameData;
		gameData.Money += money;
		ResourceGain += money;
		if (gameData.Money > ResourecRecord)
			ResourecRecord = gameData.Money;
	}

	public void CalculateScore()
	{
		GameData gameData = GameContext.GetInstance.gameData;
		int ratio = gameData.StageMode == STAGEMODE.HELL ? 2 : 1;

		ResourceLeft = gameData.Money;
		if (ResourceLeft > ResourecRecord)
			ResourecRecord = ResourceLeft;
		MainCoreRemainHP = (int)(CorePool.GetInstance.GetMainCoreHPPercentage() * 100f);

		ResourceScore = (ResourceGain * ScorePoint.resourceGain + ResourceLeft * ScorePoint.resourceLeft + ResourecRecord * ScorePoint.resourceMaxpoint) * ratio;
		CoreScore = MainCoreRemainHP * ScorePoint.coreMainRemainHP * ratio;
		TotalGameScore = ResourceScore + CoreScore;
	}
}
