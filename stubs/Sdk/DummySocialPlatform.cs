// Stand-in for the game-centre glue's no-platform implementation: it accepts the calls and reports nothing.
public class DummySocialPlatform : ISocialPlatformPlugin
{
	public void Connect()
	{
	}

	public void SyncServer()
	{
	}

	public void ReportAchievement(string achievementID, double progress)
	{
	}

	public void ReportLeaderboard(string leaderboardID, long score)
	{
	}

	public void ShowAchievementsUI()
	{
	}

	public void ShowLeaderboardUI()
	{
	}
}
