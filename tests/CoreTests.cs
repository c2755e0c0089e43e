/*
 * Walks the game's core flow through GameSession. Each test drives a fresh run with command lines
 * and checks the renderer log in Screen and the shared GameContext. Restart keeps the save folder
 * but clears Screen, so lines read after it come only from the new run. They show what the saves
 * carried over: user ID, crystals, member name, language and options.
 */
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
			// A fresh save shows the first-play gift popup once, and its OK pays 500 crystals.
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

			// The save is named UserData plus the user ID. Its raw text lacks the key, and only
			// the decrypted text holds CRYSTALPOINT,500, so the file is stored encrypted.
			string saved = File.ReadAllText(Path.Combine(game.DataDir, "UserData" + userID));
			Assert.DoesNotContain("CRYSTALPOINT", saved);
			Assert.Contains("CRYSTALPOINT,500", Cryptography.Decrypt(saved));

			game.Restart();
			game.Do("call LogoIntro EndFrameLogoIntro");
			// The restart cleared Screen, so the absence of Opening text means the second run went
			// from the logo to the title with no opening played.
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
	public void RestartFindsTheMembersNameAsTyped()
	{
		// One name is all digits and one holds a comma, the separator of the save's key,value
		// lines.
		foreach (string name in new[] { "12345", "Kim,Lee" })
			using (GameSession game = new GameSession())
			{
				game.StartAtMainMenu();
				game.Do("call MainMenu Main_Option_Clicked", "call Option On_GalrarexHub_Clicked", "hub join " + name + " pw", "hub login " + name + " pw");
				game.Restart();
				Assert.Equal(name, game.Context.gameData.UserName);
			}
	}

	[Fact]
	public void LanguageSwitchChangesTheScreenStringsAndTheOptionsSurviveARestart()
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

			// BGM slider 3 and vibration off must come back after the restart, as slider value 3
			// and offBtn on frame 2.
			game.Do("call Option OnMoveBGMSlidersCallback 3", "call Option OnBibOff", "call Option OnBack_OptionClicked");
			game.Restart();
			game.ToMainMenu();
			game.Do("call MainMenu Main_Option_Clicked");
			Assert.Single(game.Lines("MainMenu", "startGame_txt.SetText(\"게임 시작\")"));
			Assert.Contains("[Option] flashValue.BGMSlider.value = 3", game.Screen);
			Assert.Contains("[Option] flashValue.offBtn.GotoAndStop(2)", game.Screen);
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
			// Escape on the main menu goes back to the title, which creates the second Title
			// movie. The third comes from Escape after the Information menu has closed.
			Assert.Equal(2, game.Screen.Count(l => l == "[Title] CreateMovie(\"Title.swf\")"));
			game.Do("call Title OnScreen", "wait 2", "call MainMenu Main_Information_Clicked", "call InfomationMenu OneEbackBtn_Clicked 0", "key Escape");
			Assert.Equal(3, game.Screen.Count(l => l == "[Title] CreateMovie(\"Title.swf\")"));

			// On the title itself, Escape opens a popup with string 2505 of the current language.
			game.Do("call Title OnEndTitleAni flashValue", "key Escape");
			Assert.Single(game.Lines("CheckButton", "boxTEXT.SetText(\"" + game.Context.localizedStringData.GetString(2505)));
		}
	}
}
