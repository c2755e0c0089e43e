using System.Linq;
using Xunit;

public class LeaderboardTests
{
	[Fact]
	public void SignedInPlayerPagesTheKillRankingAndGoesBack()
	{
		// Thirty other players with rank records: kills 1000, 990, ... 710.
		string users = string.Join(",", Enumerable.Range(0, 30).Select(i =>
			"{\"UserNo\":" + (100 + i) + ",\"NickName\":\"Player" + i + "\",\"HasRankRecord\":true,\"HergusKilled\":" + (1000 - i * 10) + "}"));
		// The JSON is written as gms-server.json before the server starts.
		using (GameSession game = new GameSession("{\"Users\":[" + users + "]}"))
		{
			game.StartAtMainMenu();
			game.Do("call MainMenu On_LeaderBoard_Clicked");
			Assert.Single(game.Lines("CheckButton", "boxTEXT.SetText(\"You need to log in"));
			Assert.DoesNotContain("[LeaderBoard] CreateMovie(\"LeaderBoard.swf\")", game.Screen);

			game.Do("call CheckButton OnYes_exitClicked", "hub join bob secret", "hub login bob secret");
			// Player i has 1000 - 10·i kills, so row 25 (i = 24) shows 760. The member, with the
			// fewest kills, ranks 31st.
			game.Context.gameData.ReportLeaderboard();
			game.Do("call MainMenu On_LeaderBoard_Clicked", "call LeaderBoard OnKill_RankingBTNClickedClicked");
			Assert.Contains("[LeaderBoard] flashValue.Ranking_List.List.element1.UserName_text.SetText(\"Player0\")", game.Screen);
			Assert.Contains("[LeaderBoard] flashValue.Ranking_List.List.element25.ranking_text.SetText(\"760\")", game.Screen);
			Assert.Contains("[LeaderBoard] flashValue.Ranking_List.My_List.MyInfor.Myranking_text.SetText(\"31\")", game.Screen);

			game.Screen.Clear();
			// Pages hold 25 rows, so page 2 starts at rank 26. With 31 entries its seventh row is
			// past the end and shows --.
			game.Do("call LeaderBoard btnClicked 2");
			Assert.Contains("[LeaderBoard] flashValue.Ranking_List.List.element1.Number_text.SetText(\"26\")", game.Screen);
			Assert.Contains("[LeaderBoard] flashValue.Ranking_List.List.element7.Number_text.SetText(\"--\")", game.Screen);
			game.Do("call LeaderBoard btnClicked 1");
			Assert.Contains("[LeaderBoard] flashValue.Ranking_List.List.element1.Number_text.SetText(\"1\")", game.Screen);
			game.Screen.Clear();
			// Switching to the Endless ranking from page 2 starts again at rank 1.
			game.Do("call LeaderBoard btnClicked 2", "call LeaderBoard btnarrow_clicked", "call LeaderBoard Endless_RankingBTNClickedClicked");
			Assert.Contains("[LeaderBoard] flashValue.Ranking_List.List.element1.Number_text.SetText(\"1\")", game.Screen);

			// Further back-arrow presses destroy the leaderboard movie and rebuild the main menu.
			game.Do("call LeaderBoard btnarrow_clicked", "call LeaderBoard btnarrow_clicked");
			Assert.Contains("[LeaderBoard] DestroyMovie()", game.Screen);
			Assert.Contains("[MainMenu] CreateMovie(\"MainMenu.swf\")", game.Screen);
		}
	}
}
