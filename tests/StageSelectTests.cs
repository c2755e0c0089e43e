/*
 * Drives theme 1's stage select for a new player who took the 500-crystal first-play gift. It
 * covers locks and wave counts, starting a stage, crystal unlocks and the shop path, Hell and
 * Endless gating, the sub-mission tabs and popup, and the card screen. Most checks take the last
 * matching renderer line, so they see the screen's state after several clicks. Some tests set
 * GameData directly, then save and restart or move scenes, to reach states that would otherwise
 * need a cleared stage.
 */
using System.IO;
using System.Linq;
using Xunit;

public class StageSelectTests
{
	/// <summary>
	/// A new player, the first-play gift taken, Start Game, theme 1.
	/// </summary>
	private static void ToStageSelect(GameSession game)
	{
		game.StartAtMainMenu();
		game.OpenStageSelect();
	}

	[Fact]
	public void StageSelectShowsLocksAndTheWaveCountOfEachStagesFile()
	{
		using (GameSession game = new GameSession())
		{
			ToStageSelect(game);
			// Flash arrays are zero-based, so stage n is element n - 1: stage 1 is open and stage
			// 2 is locked.
			Assert.Contains("[StageSelect] flashValue.stageLock.SetElement(0, false)", game.Screen);
			Assert.Contains("[StageSelect] flashValue.stageLock.SetElement(1, true)", game.Screen);
			for (int stage = 1; stage <= 28; stage++)
			{
				// The wave count is the number of non-blank lines in the stage's file, named with
				// two digits (for example Stage05.pdt) under Resources/waveui.
				int waves = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "waveui", "Stage" + stage.ToString("00") + ".pdt")).Count(l => l.Trim().Length > 0);
				Assert.Contains("[StageSelect] flashValue.stageWave.SetElement(" + (stage - 1) + ", " + waves + ")", game.Screen);
			}

			// The details of stage 22 print its count as "6  Waves", with two spaces.
			game.Do("call StageSelect OnBtnStageS 22");
			Assert.Equal("[StageSelect] flashValue.StageField.waveTEXT.SetText(\"6  Waves\")", game.Lines("StageSelect", "waveTEXT").Last());

			// The details' tower icons: frame 1 buildable, 2 not yet (flame from stage map 2, mortar from 3).
			game.Do("call StageSelect OnBtnStageS 2");
			Assert.Equal("[StageSelect] flashValue.flame.GotoAndStop(1)", game.Lines("StageSelect", "flame.GotoAndStop").Last());
			Assert.Equal("[StageSelect] flashValue.mortar.GotoAndStop(2)", game.Lines("StageSelect", "mortar.GotoAndStop").Last());
		}
	}

	[Fact]
	public void StartHandsTheStageOnAndRemovesTheTitlesBackground()
	{
		using (GameSession game = new GameSession())
		{
			ToStageSelect(game);
			Assert.NotNull(UnityEngine.GameObject.Find("BackGround"));
			game.StartStage(1);
			// The stage scene loads by way of the Empty scene, and the title's BackGround object
			// is gone once it has loaded.
			int empty = game.Screen.IndexOf("scene Empty");
			Assert.True(empty >= 0 && empty < game.Screen.IndexOf("scene Stage01"));
			Assert.Equal(1, game.Context.StageNum);
			// With no mode chosen, the stage starts in NORMAL.
			Assert.Equal(STAGEMODE.NORMAL, game.Context.gameData.StageMode);
			Assert.Null(UnityEngine.GameObject.Find("BackGround"));
		}
	}

	[Fact]
	public void CrystalLockedStageUnlocksForTenCrystalsAndStaysUnlocked()
	{
		using (GameSession game = new GameSession())
		{
			ToStageSelect(game);
			// CrystalLock element 4 is stage 5. Unlocking it costs 10, so 500 leaves 490.
			Assert.Contains("[StageSelect] flashValue.CrystalLock.SetElement(4, true)", game.Screen);
			game.Do("call StageSelect crystal_lock_Clicked 5");
			Assert.Contains("[IngameEYE] flashValue.crystal_cost.SetText(\"10\")", game.Screen);
			game.Do("call IngameEYE OnYes_eyeClicked");
			Assert.Equal(490, game.Context.gameData.GetUserCrystal);
			Assert.Contains("[StageSelect] flashValue.crystal_lock5.visible = false", game.Screen);

			game.Restart();
			game.ToMainMenu();
			game.OpenStageSelect();
			// After the restart stage 5 stays open, and stage 6 (element 5) is the next crystal
			// lock.
			Assert.Contains("[StageSelect] flashValue.CrystalLock.SetElement(4, false)", game.Screen);
			Assert.Contains("[StageSelect] flashValue.CrystalLock.SetElement(5, true)", game.Screen);
		}
	}

	[Fact]
	public void TooFewCrystalsOffersTheShopWhichReturnsToStageSelect()
	{
		using (GameSession game = new GameSession())
		{
			ToStageSelect(game);
			// 500 - 495 leaves 5, short of the 10 the unlock costs, so the popup offers the shop,
			// and going there spends nothing.
			game.Context.gameData.CrystalTransaction(TRANSACTION_TYPE.CRYSTAL_STAGE_UNLOCK, -495);
			game.Do("call StageSelect crystal_lock_Clicked 5", "call IngameEYE OnYes_eyeClicked");
			Assert.Contains("[CheckButton] flashValue1.boxTEXT.SetText(\"Not enough crystals. Go to the Crystal Shop?\")", game.Screen);
			game.Do("call CheckButton OnYes_exitClicked");
			Assert.Contains("[CrystalShop] CreateMovie(\"CrystalShop.swf\")", game.Screen);
			Assert.Equal(5, game.Context.gameData.GetUserCrystal);

			// The shop's back button returns to stage select, which lifts its black screen once.
			// The last crystal-unlocked stage stays at 4.
			game.Do("call CrystalShop OneEbackBtn_Clicked");
			Assert.Contains("[CrystalShop] DestroyMovie()", game.Screen);
			Assert.Single(game.Lines("StageSelect", "CallAS3(\"FrontBlackScreenOff\")"));
			Assert.Equal(4, game.Context.gameData.GetCrystalUnlockLastStage());
			// Escape then leaves for the theme screen, its second ThemeStage movie.
			game.Do("key Escape");
			Assert.Contains("[StageSelect] DestroyMovie()", game.Screen);
			Assert.Equal(2, game.Lines("ThemeStage", "CreateMovie").Count);
		}
	}

	[Fact]
	public void HellNeedsANormalClearAndEndlessAHellClear()
	{
		using (GameSession game = new GameSession())
		{
			ToStageSelect(game);
			// Hell on a stage without a normal clear stays on frame 3.
			game.Do("call StageSelect OnBtnStageS 1", "call StageSelect OnModeHell");
			Assert.Equal("[StageSelect] flashValue.MODE_hell.GotoAndStop(3)", game.Lines("StageSelect", "MODE_hell.GotoAndStop").Last());

			GameData data = game.Context.gameData;
			data.StageMode = STAGEMODE.NORMAL;
			data.SetClearMode(1);
			// The normal clear is saved and read back by the restart. Hell then shows frame 2,
			// while Endless stays on frame 3 without a Hell clear, so the start keeps HELL.
			data.Save();
			game.Restart();
			game.ToMainMenu();
			game.OpenStageSelect();
			game.Do("call StageSelect OnBtnStageS 1", "call StageSelect OnModeHell", "call StageSelect OnModeEndless");
			Assert.Equal("[StageSelect] flashValue.MODE_hell.GotoAndStop(2)", game.Lines("StageSelect", "MODE_hell.GotoAndStop").Last());
			Assert.Equal("[StageSelect] flashValue.MODE_endless.GotoAndStop(3)", game.Lines("StageSelect", "MODE_endless.GotoAndStop").Last());
			game.Do("call StageSelect StartStage_Clicked 1");
			Assert.Equal(STAGEMODE.HELL, game.Context.gameData.StageMode);

			data = game.Context.gameData;
			data.StageMode = STAGEMODE.HELL;
			data.SetClearMode(1);
			data.SetEndlessOverWaveCount(1, 12);
			// This clear is not saved: the scene move rebuilds stage select from the GameData in
			// memory, and 12 waves is the record it shows for Endless.
			game.Context.sceneMover.GotoStageSelect();
			game.Do("wait 1", "call StageSelect OnBtnStageS 1", "call StageSelect OnModeEndless");
			Assert.Equal("[StageSelect] flashValue.StageField.Complete.complete_text.SetText(\"12 Waves\")", game.Lines("StageSelect", "complete_text").Last());
			Assert.Equal("[StageSelect] flashValue.StageField.waveTEXT.SetText(\"Endless\")", game.Lines("StageSelect", "waveTEXT").Last());
			Assert.True(game.Context.isEndlessMode);
			Assert.Equal("[StageSelect] flashValue.barricade.GotoAndStop(1)", game.Lines("StageSelect", "barricade.GotoAndStop").Last());
		}
	}

	[Fact]
	public void SubMissionTabsShowTheirTextAndReward()
	{
		using (GameSession game = new GameSession())
		{
			ToStageSelect(game);
			LocalizedStringData strings = game.Context.localizedStringData;
			// Stage 5's second sub-mission shows the SMS_US1 string. Its third tab has no mission
			// and shows dashes and no crystal reward.
			game.Do("call StageSelect OnBtnStageS 5", "call StageSelect OnSubmission02");
			Assert.Equal("[StageSelect] flashValue.subExTEXT.SetText(\"" + strings.GetString((int)LOCAL_FILE.SMS_US1) + "\")", game.Lines("StageSelect", "subExTEXT").Last());
			game.Do("call StageSelect OnSubmission03");
			Assert.Equal("[StageSelect] flashValue.subExTEXT.SetText(\"- - - - - - -\")", game.Lines("StageSelect", "subExTEXT").Last());
			Assert.Equal("[StageSelect] flashValue.Crystal.SetText(\"--\")", game.Lines("StageSelect", "Crystal.SetText").Last());

			// Stage 3's third sub-mission rewards a card, shown as frame 9 with the text Core
			// Shield +100.
			game.Do("call StageSelect OnBtnStageS 3", "call StageSelect OnSubmission03");
			Assert.Equal("[StageSelect] flashValue.CardBG.Card.GotoAndStop(9)", game.Lines("StageSelect", "Card.GotoAndStop").Last());
			Assert.Equal("[StageSelect] flashValue.Cardequip_txt.SetText(\"Core Shield +100\")", game.Lines("StageSelect", "Cardequip_txt.SetText").Last());
		}
	}

	[Fact]
	public void SubMissionPopupListsTheClearedMissionsAndPaysTheirCrystals()
	{
		using (GameSession game = new GameSession())
		{
			ToStageSelect(game);
			game.StartStage(1);
			int crystals = game.Context.gameData.GetUserCrystal;

			// As the stage result opens it after a clear of missions 1 and 3.
			UI_Scene_SMPopup popup = (UI_Scene_SMPopup)SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_SMPOPUP, false);
			popup.SetSubMissionContents(true, false, true);
			game.Do("wait 1");
			SubMissionStrMgr missions = new SubMissionStrMgr();
			// Each cleared mission is listed after two line breaks. Together the two pay 40
			// crystals on top of the balance read at the stage start.
			Assert.Contains("[IngameEYE] flashValue.inputTEXT.SetText(\"\\n\\n- " + missions.GetSubMissionString(1, 1) + "\\n\\n- " + missions.GetSubMissionString(1, 3) + "\\n\\n\")", game.Screen);
			Assert.Contains("[IngameEYE] flashValue.titleTEXT.SetText(\"Sub-mission Complete\")", game.Screen);
			Assert.Contains("[IngameEYE] flashValue.crystal_cost.SetText(\"40\")", game.Screen);
			Assert.Equal(crystals + 40, game.Context.gameData.GetUserCrystal);
		}
	}

	[Fact]
	public void CardScreenButtonHidesStageSelectUntilTheCardScreenCloses()
	{
		using (GameSession game = new GameSession())
		{
			ToStageSelect(game);
			// The card screen hides stage select rather than closing it. Its back arrow shows
			// stage select again, and Escape then reaches the theme screen a second time.
			game.Do("call StageSelect OnSpecialUpgrade_StageSelect");
			Assert.Contains("[StageSelect] flashValue.visible = false", game.Screen);
			Assert.Contains("[SpecialUpgrade] CreateMovie(\"SpecialUpgrade.swf\")", game.Screen);

			game.Do("call SpecialUpgrade btnarrow_clicked");
			Assert.Equal("[StageSelect] flashValue.visible = true", game.Lines("StageSelect", "flashValue.visible").Last());
			game.Do("key Escape");
			Assert.Equal(2, game.Lines("ThemeStage", "CreateMovie").Count);
		}
	}
}
