using Xunit;

public class TowerTests
{
	[Fact]
	public void EncyclopediaShowsTheStatsOfATowerAndItsUpgrades()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			game.ToMainMenu();
			game.Do("call CheckButton OnOK_exitClicked", "call MainMenu Main_Information_Clicked", "call InfomationMenu TowerInformation_Clicked");
			Assert.Contains("[TowerInfo] flashValue.towertree.towerTree2.Invoke(\"SetTowerTreeID\", 211, 212, 223, 233, 224, 234)", game.Screen);
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.Name.SetText(\"Gun Tower\")", game.Screen);
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.Cost.SetText(\"100\")", game.Screen);
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.FireRate.GotoAndStop(20)", game.Screen);

			game.Screen.Clear();
			game.Do("call TowerInfo OnClickedTowerTreeButton 223");
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.Name.SetText(\"Vulcan I\")", game.Screen);
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.Cost.SetText(\"180\")", game.Screen);
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.Damage.GotoAndStop(24)", game.Screen);

			game.Do("call TowerInfo btnarrow_clicked");
			Assert.Contains("[InfomationMenu] CreateMovie(\"InfomationMenu.swf\")", game.Screen);
		}
	}
}
