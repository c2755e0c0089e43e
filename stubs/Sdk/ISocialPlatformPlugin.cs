// Stand-in for the game-centre glue (Game Center / Google Play games) that GalrarexWrapper forwards to.
public interface ISocialPlatformPlugin
{
	void Connect();
	void SyncServer();
	void ReportAchievement(string achievementID, double progress);
	void ReportLeaderboard(string leaderboardID, long score);
	void ShowAchievementsUI();
	void ShowLeaderboardUI();
}
