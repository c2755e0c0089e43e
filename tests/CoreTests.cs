using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
	[Fact]
	public void TitleTapReachesMainMenuWithFirstPlayCrystals()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			game.ToMainMenu();
			Assert.Contains("[MainMenu] CreateMovie(\"MainMenu.swf\")", game.Screen);
			Assert.Single(game.Lines("CheckButton", "boxTEXT.SetText(\"First Play Gift"));

			game.Do("call CheckButton OnOK_exitClicked");
			Assert.Equal(500, game.Context.gameData.GetUserCrystal);
		}
	}

	[Fact]
	public void RestartFindsTheSaveAndSkipsTheOpening()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			game.ToMainMenu();
			game.Do("call CheckButton OnOK_exitClicked");
			string userID = game.Context.gameData.UserID;

			string saved = File.ReadAllText(Path.Combine(game.DataDir, "UserData" + userID));
			Assert.DoesNotContain("CRYSTALPOINT", saved);
			Assert.Contains("CRYSTALPOINT,500", Cryptography.Decrypt(saved));

			game.Restart();
			game.Do("call LogoIntro EndFrameLogoIntro");
			Assert.Empty(game.Lines("Opening", "SetText"));
			Assert.Contains("[Title] CreateMovie(\"Title.swf\")", game.Screen);
			game.Do("call Title OnEndTitleAni flashValue", "call Title OnScreen", "wait 2");
			Assert.Contains("[MainMenu] CreateMovie(\"MainMenu.swf\")", game.Screen);
			Assert.Empty(game.Lines("CheckButton", "First Play Gift"));
			Assert.Equal(userID, game.Context.gameData.UserID);
			Assert.Equal(500, game.Context.gameData.GetUserCrystal);
		}
	}

	[Fact]
	public void LanguageSwitchChangesTheScreenStrings()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			game.ToMainMenu();
			game.Do("call CheckButton OnOK_exitClicked", "call MainMenu Main_Option_Clicked");
			Assert.Single(game.Lines("Option", "Vib_text.SetText(\"Vibration\")"));

			game.Do("call Option OnClickLanguage 1");
			Assert.Single(game.Lines("Option", "Vib_text.SetText(\"진동\")"));
			Assert.Single(game.Lines("MainMenu", "startGame_txt.SetText(\"게임 시작\")"));
			Assert.Equal(1, game.Context.localizedStringData.LocalizeState);
		}
	}

	[Fact]
	public void BackKeyRunsTheScreensBackHandler()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			game.ToMainMenu();
			game.Do("call CheckButton OnOK_exitClicked", "key Escape");
			Assert.Equal(2, game.Screen.Count(l => l == "[Title] CreateMovie(\"Title.swf\")"));

			game.Do("call Title OnEndTitleAni flashValue", "key Escape");
			Assert.Single(game.Lines("CheckButton", "boxTEXT.SetText(\"" + game.Context.localizedStringData.GetString(2505)));
		}
	}

	[Fact]
	public void SettingsAndProgressSurviveSaveAndLoad()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			game.ToMainMenu();
			GameData data = game.Context.gameData;
			game.Context.soundManager.BGMVolume = 0.3f;
			game.Context._input.vibEnable = false;
			game.Context.localizedStringData.LoadString(3);
			data.StageMode = STAGEMODE.NORMAL;
			data.UnlockStage(2);
			data.SetClearMode(1);
			data.SetTheme2_Unlocked();
			data.CrystalTransaction(TRANSACTION_TYPE.GIFT, 42);
			data.SaveSystemData();
			data.Save();

			game.Restart();
			data = game.Context.gameData;
			Assert.Equal(0.3f, game.Context.soundManager.BGMVolume, 3);
			Assert.False(game.Context._input.vibEnable);
			Assert.Equal(3, game.Context.localizedStringData.LocalizeState);
			Assert.False(data.GetLockedStageList()[1]);
			Assert.True(data.GetLockedStageList()[2]);
			Assert.Equal((int)STAGECLEARMODE.NORMAL, data.GetClearMode(1));
			Assert.True(data.GetTheme2_Unlocked());
			Assert.Equal(42, data.GetUserCrystal);
		}
	}

	[Fact]
	public void CrystalTransactionRefusesToGoBelowZero()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			GameData data = game.Context.gameData;
			Assert.True(data.CrystalTransaction(TRANSACTION_TYPE.GIFT, 10));
			Assert.False(data.CrystalTransaction(TRANSACTION_TYPE.THEME2_UNLOCK, -11));
			Assert.Equal(10, data.GetUserCrystal);
			Assert.True(data.CrystalTransaction(TRANSACTION_TYPE.THEME2_UNLOCK, -10));
			Assert.Equal(0, data.GetUserCrystal);
		}
	}

	[Fact]
	public void StringsComeInTheLanguageLoaded()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			LocalizedStringData strings = game.Context.localizedStringData;
			strings.LoadString(2);
			Assert.Equal("Touch the screen", strings.GetString(2508));
			strings.LoadString(8);
			string german = strings.GetString(2508);
			Assert.NotEqual("Touch the screen", german);
			Assert.NotEmpty(german);
			strings.LoadString(5);
			Assert.Equal(2, strings.LocalizeState);
			Assert.Equal("Touch the screen", strings.GetString(2508));
		}
	}
}
