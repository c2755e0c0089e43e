/*
 * Walks stage 1's tutorial and stage 9's tips through a GameSession. It checks the order of step
 * titles, when game time stops, how the camera is held, and what is remembered once a tutorial
 * ends or is cancelled. Titles reads the titles back from the screen log, so each assertion on it
 * sees every title shown so far in the session, not only the current one. OnOK_tutorialClicked
 * moves through the opening steps and OnOK_TipClicked through the tips.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	private static List<string> Titles(GameSession game)
	{
		// Each title line carries its text as the first quoted string, so element 1 of the split
		// on quotes is the title.
		return game.Lines("Tutorial", "TutorialTitle").Select(l => l.Split('"')[1]).ToList();
	}

	[Fact]
	public void StageOnesTutorialShowsItsStepsInOrderItsTipsStopTheGameTimeAndItWaitsForTheTowerBuild()
	{
		using (GameSession game = new GameSession())
		{
			BattleTests.StartStageOne(game);
			game.Do("wait 1");
			Assert.Equal(new[] { "Tutorial" }, Titles(game));
			Assert.Contains("[Tutorial] flashValue.TutorialEx.SetText(\"Welcome, Commander! Let's learn how to defend the core.\")", game.Screen);
			// Six OKs add six titles, one per HUD part, and game time runs through all of them.
			for (int i = 0; i < 6; i++)
				game.Do("call Tutorial OnOK_tutorialClicked");
			Assert.Equal(new[] { "Tutorial", "Core HP", "Resources", "Waves", "Weather", "Game Speed", "Pause" }, Titles(game));
			Assert.Equal(1f, Time.timeScale);

			// The seventh step is a tip, and it stops game time until it is closed.
			game.Do("call Tutorial OnOK_tutorialClicked");
			Assert.Equal("Defend the Core", Titles(game).Last());
			Assert.Equal(0f, Time.timeScale);
			game.Do("call Tutorial OnOK_TipClicked");
			Assert.Equal("Building Towers", Titles(game).Last());
			Assert.Equal(0f, Time.timeScale);

			// The next step shows where to build: the camera goes to the marked base, and game time goes on
			// until a tower stands there.
			game.Do("call Tutorial OnOK_TipClicked");
			Assert.Equal(1f, Time.timeScale);
			Assert.Contains("[IngameText] flashValue.popupTEXT.SetText(\"Tap the marked spot to build a tower.\")", game.Screen);
			Vector3 marked = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().BaseTower[2]._v3PositionCenter;
			Vector3 onScreen = Camera.main.WorldToScreenPoint(marked);
			// The marked base is brought to within 40 pixels of 400,240, the point the later tap
			// hits.
			Assert.True(Mathf.Abs(onScreen.x - 400f) < 40f && Mathf.Abs(onScreen.y - 240f) < 40f, onScreen.ToString());
			game.Do("wait 5");
			// There are nine titles: the seven intro steps, Defend the Core and Building Towers.
			// Waiting does not move the tutorial on while base 2 has no tower.
			Assert.Equal(9, Titles(game).Count);

			// Building at base 2 and three seconds of play bring up the Wave Alert tip.
			game.Do("tap 400 240", "call TowerBuildUI onTouchSword", "call TowerBuildUI onTouchSword", "wait 3");
			Assert.Equal(111, TowerPool.GetInstance[2].TowerID);
			Assert.Equal("Wave Alert", Titles(game).Last());
			game.Do("call Tutorial OnOK_TipClicked", "call Tutorial OnOK_TipClicked");
			Assert.Equal("Earning Resources", Titles(game).Last());
			game.Do("call Tutorial OnOK_TipClicked");
			// The last tip ends the stage's tutorial, gives input back and leaves time running.
			Assert.True(GameAssetManagers.GetInstance.EventTutorial.IsCurrentStageTutorialDone);
			Assert.True(GameAssetManagers.GetInstance.ingameUI.enableInput);
			Assert.Equal(1f, Time.timeScale);

			// The tower built for the first time has its tool tip on the HUD's new tower button.
			Assert.Contains("[InGameHUD] UI_LayOut.LT.LT_UI.NewTower.visible = true", game.Screen);
			game.Do("call InGameHUD OnNewTowerClicked");
			Assert.Equal("Melee Tower", Titles(game).Last());
		}
	}

	[Fact]
	public void AfterTheBuildStepADragTakesTheViewBackOverTheFieldWhereTwoTowersClearStageOne()
	{
		using (GameSession game = new GameSession())
		{
			BattleTests.StartStageOne(game);
			game.Do("wait 1");
			// These are the same presses as in the first test, and they reach the step that holds
			// the camera on base 2.
			for (int i = 0; i < 7; i++)
				game.Do("call Tutorial OnOK_tutorialClicked");
			game.Do("call Tutorial OnOK_TipClicked", "call Tutorial OnOK_TipClicked");
			// While the tutorial holds the camera on the marked base, a drag does not move it.
			Vector3 held = Camera.main.transform.position;
			game.Do("drag 520 460 640 40");
			Assert.Equal(held, Camera.main.transform.position);

			game.Do("tap 400 240", "call TowerBuildUI onTouchSword", "call TowerBuildUI onTouchSword", "wait 3");
			// Three tips close the tutorial, after which a drag moves the camera again.
			game.Do("call Tutorial OnOK_TipClicked", "call Tutorial OnOK_TipClicked", "call Tutorial OnOK_TipClicked");
			// The field's point under the finger stays under it: base 0 comes to 428,344, then base 4 to 450,143.
			game.Do("drag 520 460 640 40", "tap 428 344", "call TowerBuildUI onTouchSword", "call TowerBuildUI onTouchSword");
			// Two drags the other way bring base 4 under the later tap.
			game.Do("drag 120 20 240 480", "drag 120 20 240 480");
			game.Do("tap 450 143", "call TowerBuildUI onTouchSubmachine", "call TowerBuildUI onTouchSubmachine");
			Assert.Equal(111, TowerPool.GetInstance[0].TowerID);
			Assert.Equal(211, TowerPool.GetInstance[4].TowerID);
			// With towers at bases 2, 0 and 4, a hundred seconds end the stage.
			game.Do("wait 100");
			Assert.Contains("[IngameText] flashValue.popupTEXT.SetText(\"Mission Complete!\")", game.Screen);
		}
	}

	[Fact]
	public void ACanceledTutorialGivesTheHUDBackAndIsNotShownAgainOnAReplayOfTheClearedStage()
	{
		using (GameSession game = new GameSession())
		{
			BattleTests.StartStageOne(game);
			game.Do("wait 1");
			game.Do("call Tutorial OnCancel_tutorialClicked");
			// Only the last SetInputEnable line counts, and it must give input back.
			Assert.Equal("[InGameHUD] flashValue.CallAS3(\"SetInputEnable\", true)", game.Lines("InGameHUD", "SetInputEnable").Last());
			Assert.True(GameAssetManagers.GetInstance.ingameUI.enableInput);
			// Neither the back key nor a new tower's tool tip brings its steps back.
			game.Do("key Escape", "tap 433 267", "call TowerBuildUI onTouchSubmachine", "call TowerBuildUI onTouchSubmachine", "call InGameHUD OnNewTowerClicked");
			// The title list still holds only the first step's title.
			Assert.Equal(new[] { "Tutorial" }, Titles(game));

			game.ClearStage();
			game.Do("call IngameEYE OnYes_eyeClicked", "call successAndfail OnClickPopupOK", "call successAndfail OnRestartClicked", "wait 3");
			// LastIndexOf finds the stage's reload by the restart, or -1 if there is none, and
			// only the lines after it are searched.
			int replay = game.Screen.LastIndexOf("scene Stage01");
			Assert.True(replay > 0);
			Assert.DoesNotContain(game.Screen.Skip(replay), l => l.StartsWith("[Tutorial] flashValue.visible = true"));
			// The cancel counts as a finished tutorial for stage 1.
			Assert.True(game.Context.gameData.IsTutorialFinishedInStage(1));
		}
	}

	[Fact]
	public void ANewEnemysToolTipTheAchievementToastAndTheSubMissionCard()
	{
		using (GameSession game = new GameSession())
		{
			game.StartAtMainMenu();
			// Stage 9 is unlocked directly, so the test does not play the earlier stages.
			game.Context.gameData.UnlockStage(9);
			game.OpenStageSelect();
			game.StartStage(9);
			// By 11 seconds the first enemy has appeared and its tool tip button shows.
			game.Do("wait 11");
			Assert.Contains("[InGameHUD] UI_LayOut.LT.LT_UI.NewEnemy.visible = true", game.Screen);
			game.Do("call InGameHUD OnNewEnemyClicked");
			Assert.Contains("[Tutorial] flashValue.TutorialTitle_Tip.SetText(\"Crawler\")", game.Screen);
			// The enemy tip stops game time until OK, as the tutorial's tips do.
			Assert.Equal(0f, Time.timeScale);
			game.Do("call Tutorial OnOK_TipClicked");
			Assert.Equal(1f, Time.timeScale);

			game.ClearStage();
			Assert.Contains("[InGameHUD] UI_LayOut.LT.LT_UI.Achievement_Msg.Achievement_text.SetText(\"Achievement unlocked: Clear a stage without any core damage\")", game.Screen);
			// Clearing the stage adds exactly one card, a normal tower card, and the result popup
			// shows its cost line.
			CardBase card = Assert.Single(game.Context.gameData.GetPocket.GetCardInventory.GetCards());
			Assert.Equal(CardType.NormalTower, card.GetCardType);
			Assert.Contains("[IngameEYE] flashValue.Card_cost.SetText(\"Cost Down -3%\")", game.Screen);
			Assert.True(game.Context.gameData.IsTutorialFinishedInStage(9));
			// The finished flag is kept per stage, so stage 9's does not mark stage 1.
			Assert.False(game.Context.gameData.IsTutorialFinishedInStage(1));
		}
	}
}
