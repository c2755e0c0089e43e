using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the battle offers around the fight: the ether skills, the Silver Eye, the core's revival, the pause
/// menu, the stage result, the checkpoint and the endless mode.
/// </summary>
public class AroundTheFightTests
{
	/// <summary>
	/// From the logo through stage select to the battle of the stage in the mode (Campaign, Hell or Endless), its
	/// first second passed, for a player who has done stage 1's tutorial; before stage select, the caller sets up the save.
	/// </summary>
	private static void StartStage(GameSession game, int stage, string mode = "Campaign", System.Action<GameData> setUp = null)
	{
		game.StartAtMainMenu();
		game.Context.StageNum = 1;
		game.Context.gameData.SetTutorialFinishedInStage(1);
		if (setUp != null)
			setUp(game.Context.gameData);
		game.OpenStageSelect();
		game.StartStage(stage, mode);
	}

	private static void Hit(IDamageReceiver target, float damage)
	{
		DamageProperty hit = new DamageProperty();
		hit.Damage = damage;
		target.ApplyDamage(hit);
	}

	[Fact]
	public void EachEtherSkillSpendsOneEtherAndHasItsEffect()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 1);
			CorePool cores = CorePool.GetInstance;
			cores.CurrentEtherCount = 5;
			game.Do("wait 12");
			UnitBase unit = Assert.Single(game.Units());

			// Time stop: the unit and the wave clock stand still, and the wave bar counts down.
			game.Do("call InGameHUD Eter_TimeStop_Clicked", "call InGameHUD Eter_TowerSpeed_Clicked");
			Assert.Equal(3, cores.CurrentEtherCount);
			Assert.Equal(ETHER_TYPE.TIMED_BOTH, cores.GetCurrentEtherMode());
			Assert.Contains("[InGameHUD] flashValue.root.wave.text_PauseCount.SetText(\"10\")", game.Screen);
			Vector3 held = unit.transform.position;
			float stageTime = game.Context.gameData.StageTime;
			game.Do("wait 3");
			Assert.Equal(held, unit.transform.position);
			Assert.Equal(stageTime, game.Context.gameData.StageTime);

			// The laser: armed, then aimed at the held unit, its shot destroys it.
			int money = game.Context.gameData.Money;
			game.Do("call InGameHUD Eter_Attack_Clicked");
			Assert.Equal(2, cores.CurrentEtherCount);
			Assert.Contains("[IngameText] flashValue.popupTEXT.SetText(\"Tap the spot where the Ether Strike should hit.\")", game.Screen);
			game.Do(GameSession.TapOn(held), "wait 1");
			Assert.True(unit == null);
			Assert.Equal(money + unit.m_UnitTemplate.m_Money, game.Context.gameData.Money);
			Assert.Contains("[InGameHUD] flashValue.root.EtherAtkTargetPosinst.RemoveMovieAS3(flashValue.root.EtherAtkTargetPosinst)", game.Screen);

			// Repair: the core gets back 30% of its hp.
			CoreBase core = cores.GetMainCoreList()[0];
			Hit(core, 110f);
			Hit(core, 100f);
			game.Do("call InGameHUD Eter_Repair_Clicked", "wait 2");
			Assert.Equal(1, cores.CurrentEtherCount);
			Assert.Equal(160f, core.hp);

			// The sub-core: built on the tapped base, which it closes until it falls.
			IngameMapManager map = GameAssetManagers.GetInstance.ingameMapManager;
			Vector3 baseCentre = map.GetCurrenteMapTemplate().BaseTower[0]._v3PositionCenter;
			game.Do("call InGameHUD Eter_SubCoreBuild_Clicked", GameSession.TapOn(baseCentre));
			Assert.Equal(0, cores.CurrentEtherCount);
			CoreBase subCore = cores.FindCoreModel((int)CoreBase.CORETYPE.SUB_CORE << 24 | 1000);
			Assert.Equal(baseCentre, subCore.transform.position);
			Assert.Equal(-1, map.GetBaseTowerIndex(Camera.main.WorldToScreenPoint(baseCentre)));
			Hit(subCore, 200f);
			Hit(subCore, 200f);
			game.Do("wait 1");
			Assert.Equal(0, map.GetBaseTowerIndex(Camera.main.WorldToScreenPoint(baseCentre)));

			SubMissionEventCollector collector = GameAssetManagers.GetInstance.subMissionEventCollector;
			Assert.Equal(new[] { ETHER_TYPE.TIME_STOP, ETHER_TYPE.BOOST_TOWER, ETHER_TYPE.CORE_BEAM, ETHER_TYPE.HEAL }, collector.EthersUsed);
			Assert.Equal(new[] { 1, 1 }, new[] { collector.SubCoresBuilt, collector.SubCoresLost });
			Assert.Equal(ETHER_TYPE.NONE, cores.GetCurrentEtherMode());
		}
	}

	[Fact]
	public void TheTowerBoostDoublesTheTowersFireAndASubCoreNeedsABaseWithoutTower()
	{
		using (GameSession game = new GameSession())
		{
			// A gun tower on base 0, by the path's start; the first unit, made hard to kill, walks into its range.
			StartStage(game, 1);
			Vector3 baseCentre = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().BaseTower[0]._v3PositionCenter;
			game.Do(GameSession.TapOn(baseCentre), "call TowerBuildUI onTouchSubmachine", "call TowerBuildUI onTouchSubmachine", "wait 8");
			while (game.Units().Count == 0)
				game.Do("wait 0.1");
			UnitBase unit = game.Units()[0];
			unit.m_UnitEnegy = 10000f;
			game.Do("wait 2", "call InGameHUD Eter_TimeStop_Clicked");

			float before = unit.m_UnitEnegy;
			game.Do("wait 3");
			float unboosted = before - unit.m_UnitEnegy;
			game.Do("call InGameHUD Eter_TowerSpeed_Clicked");
			before = unit.m_UnitEnegy;
			game.Do("wait 3");
			Assert.True(unboosted > 0f && before - unit.m_UnitEnegy > 1.5f * unboosted);

			game.Do("call InGameHUD Eter_SubCoreBuild_Clicked", GameSession.TapOn(baseCentre));
			Assert.Equal(1, CorePool.GetInstance.CurrentEtherCount);
			Assert.Equal(0, GameAssetManagers.GetInstance.subMissionEventCollector.SubCoresBuilt);
		}
	}

	[Fact]
	public void AFallenCoreRevivesForTenCrystalsAndTooFewOfferTheShop()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 1);
			GameData gameData = game.Context.gameData;
			CoreBase core = CorePool.GetInstance.GetMainCoreList()[0];
			// At 70 s, wave 3's first unit is out and its second one is to follow.
			game.Do("wait 68");
			UnitBase unit = game.Units().Single(u => u.m_UnitTemplate.m_ModelCode == 1 && u.transform.position.z < 5f);
			Assert.True(Vector3.Distance(unit.transform.position, core.transform.position) < core.m_CoreEther.m_ExplosionRadius);
			while (game.Units().Count < 3)
				game.Do("wait 0.1");

			// The offer holds the units, also the one that comes while it is open: it is made once.
			while (core.hp > 1f)
				Hit(core, 1000f);
			game.Do("wait 12");
			Assert.Single(game.Lines("IngameEYE", "inputTEXT.SetText(\"The main core has been destroyed! Revive it with crystals?\")"));
			Assert.Equal(new Vector3(0f, 0f, 40f), game.Units().Last().transform.position);

			// With 500 crystals: yes revives the core for 10, and its blast takes the unit near it.
			game.Do("call IngameEYE OnYes_eyeClicked");
			Assert.Equal(490, gameData.GetUserCrystal);
			Assert.Equal(200f, core.hp);
			Assert.True(unit == null);
			Assert.False(game.Context.stage.IsStageOver());

			// With 5: yes offers the crystal shop, whose back button brings the offer again; no ends the stage.
			gameData.CrystalTransaction(TRANSACTION_TYPE.DEBUG_DECREASE, -485);
			Hit(core, 300f);
			game.Do("wait 3", "call IngameEYE OnYes_eyeClicked");
			Assert.Contains("[IngameEYE] flashValue.inputTEXT.SetText(\"Not enough crystals.\\nGo to the Crystal Shop?\")", game.Screen);
			game.Do("call IngameEYE OnYes_eyeClicked");
			Assert.Contains("scene CrystalShop_SF", game.Screen);
			game.Do("call CrystalShop OneEbackBtn_Clicked");
			Assert.Equal(3, game.Lines("IngameEYE", "The main core has been destroyed!").Count);
			game.Do("call IngameEYE OnCancel_eyeClicked", "wait 1");
			Assert.Equal(5, gameData.GetUserCrystal);
			Assert.True(game.Context.stage.IsStageOver());
			Assert.Contains("[successAndfail] flashValue2.visible = true", game.Screen);
		}
	}

	[Fact]
	public void AClearShowsStarsAndCrystalsSavesThemAndOpensTheNextStageAndMode()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 1);
			game.ClearStage();
			Assert.Contains("[successAndfail] flashValue1.stars_silver.GotoAndStop(3)", game.Screen);
			Assert.Contains("[successAndfail] flashValue1.title_TEXT.reward.SetText(\"30\")", game.Screen);
			Assert.Contains("[successAndfail] flashValue1.result_popUp.result_text.SetText(\"Hell mode is now open for this stage!\")", game.Screen);
			Assert.Contains("[successAndfail] flashValue1.fix_TEXT.crystalState_tf.SetText(\"500\")", game.Screen);

			// The two sub-missions cleared pay 20 crystals each (the sub-mission popup, on the IngameEYE movie).
			Assert.Contains("[IngameEYE] flashValue.crystal_cost.SetText(\"40\")", game.Screen);
			Assert.Equal(570, game.Context.gameData.GetUserCrystal);
			game.Do("call IngameEYE OnYes_eyeClicked", "call successAndfail OnNextClicked", "call successAndfail OnNextClicked", "wait 1");
			Assert.Contains("[StageSelect] flashValue.stageLock.SetElement(1, false)", game.Screen);
			Assert.Contains("[StageSelect] flashValue.starNum.SetElement(0, 3)", game.Screen);

			game.Restart();
			game.ToMainMenu();
			Assert.Equal(new object[] { 570, 3, false, (int)STAGECLEARMODE.NORMAL }, new object[] { game.Context.gameData.GetUserCrystal,
				game.Context.gameData.GetClearResultStarCnt(1), game.Context.gameData.GetLockedStageList()[1], game.Context.gameData.GetClearMode(1) });
		}
	}

	[Fact]
	public void TheLastStagesClearLeadsToTheEndingAndBackToTheTitle()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 28, setUp: gameData => gameData.UnlockStage(28));
			// A failure goes back to stage select.
			CoreBase core = CorePool.GetInstance.GetMainCoreList()[0];
			Hit(core, 10000f);
			Hit(core, 10000f);
			game.Do("wait 12", "call IngameEYE OnCancel_eyeClicked", "wait 1", "key Escape", "wait 1");
			Assert.Empty(game.Lines("Ending", ""));
			Assert.Equal(2, game.Lines("StageSelect", "CreateMovie").Count);
			game.StartStage(28);
			game.ClearStage();
			Assert.Contains("[successAndfail] flashValue1.Layout_complete.btn_mainmenu.visible = false", game.Screen);
			game.Do("call successAndfail OnNextClicked", "call successAndfail OnNextClicked", "wait 1");
			Assert.Single(game.Lines("Ending", "textEnding.SetText(\"The last enemy wave has been driven back."));
			game.Do("call Ending OnRegisterNext_EndingCallback", "call Ending OnRegisterNext_EndingCallback", "wait 1");
			Assert.Equal("scene Title_Scaleform", game.Screen.Last(line => line.StartsWith("scene ")));
		}
	}

	[Fact]
	public void ACheckpointSavedMidStageIsResumedAfterARestartOfTheProgram()
	{
		using (GameSession game = new GameSession())
		{
			// The core at 150 hp when wave 2's checkpoint (at 40 s) is passed.
			StartStage(game, 1);
			CoreBase core = CorePool.GetInstance.GetMainCoreList()[0];
			Hit(core, 150f);
			Hit(core, 50f);
			game.Do("wait 12");
			Hit(Assert.Single(game.Units()), 100f);
			game.Do("wait 30");
			game.Restart();
			game.ToMainMenu();
			Assert.DoesNotContain("[MainMenu] movClip.mainMenu.all_resume.visible = false", game.Screen);

			game.Do("call MainMenu Main_ResumeGame_Clicked", "wait 1");
			Assert.Contains("scene Stage01", game.Screen);
			Assert.Contains("[InGameHUD] flashValue.SetText(\"2 / 3\")", game.Screen);
			Assert.Equal(new[] { 2 }, game.Units().Select(unit => unit.m_UnitTemplate.m_ModelCode));
			Assert.Equal(150f, CorePool.GetInstance.GetMainCoreList()[0].hp);

			// A new game, after the warning, drops it.
			game.Do("call InGameHUD OptionCliked_InGame", "call PauseMenu Pause_Quit_Clicked", "call CheckButton OnYes_exitClicked",
				"call MainMenu Main_StartGame_Clicked", "call MainMenu OnYes_warningClicked");
			Assert.Equal(0, game.Context.gameData.CheckpointAvailable());
		}
	}

	[Fact]
	public void ThePauseMenuHoldsTheBattleAndResumesOrRestartsIt()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 1);
			game.Do("wait 12");
			UnitBase unit = Assert.Single(game.Units());
			game.Do("call InGameHUD OptionCliked_InGame");
			Vector3 held = unit.transform.position;
			game.Do("call PauseMenu Pause_Help_Option_Clicked", "call Option OnBack_OptionClicked", "wait 3");
			Assert.Contains("[PauseMenu] flashValue.resume.RESUME_GAME_txt.SetText(\"Resume\")", game.Screen);
			Assert.Contains("[Option] DestroyMovie()", game.Screen);
			Assert.Equal(held, unit.transform.position);

			game.Do("call PauseMenu Pause_ResumeGame_Clicked");
			Assert.Contains("[PauseMenu] DestroyMovie()", game.Screen);
			Assert.NotEqual(held, unit.transform.position);

			// A time stop that outlives its battle ends without touching the new one's wave bar.
			game.Do("call InGameHUD Eter_TimeStop_Clicked", "call InGameHUD OptionCliked_InGame", "call PauseMenu Pause_StartGame_Clicked",
				"call CheckButton OnYes_exitClicked", "wait 1");
			Assert.Equal(2, game.Screen.Count(line => line == "scene Stage01"));
			Assert.Empty(game.Units());
			Assert.Equal(1f, Time.timeScale);
			game.Do("wait 12");
		}
	}

	[Fact]
	public void AnEndlessRunEndsAtTheCoresFallWithItsRewardAndBestWave()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 1, "Endless", gameData =>
			{
				gameData.StageMode = STAGEMODE.NORMAL;
				gameData.SetClearMode(1);
				gameData.StageMode = STAGEMODE.HELL;
				gameData.SetClearMode(1);
			});
			Assert.IsType<CEndlessStage>(game.Context.stage);

			// Eleven waves of units come, one every 30 s from 20 s on, and each is destroyed.
			while (game.Context.gameData.StageTime < 325f)
			{
				game.DestroyUnits();
				game.Do("wait 1");
			}
			CoreBase core = CorePool.GetInstance.GetMainCoreList()[0];
			Hit(core, 1000f);
			Hit(core, 1000f);
			// While the revival is offered (here 33 s), no wave comes.
			game.Do("wait 33", "call IngameEYE OnCancel_eyeClicked", "wait 1");

			// The wave count (the core's activation and eleven waves) is 12: round(12 x 0.54) = 6 crystals.
			Assert.Contains("[successAndfail] flashValue3.waveCount.waveCount_text.SetText(\"12\")", game.Screen);
			Assert.Contains("[successAndfail] flashValue3.title_TEXT.reward.SetText(\"6\")", game.Screen);
			Assert.Equal(506, game.Context.gameData.GetUserCrystal);
			Assert.Equal(12, game.Context.gameData.GetEndlessOverWaveCount(1));
			Assert.Equal(11, game.Context.gameData.GetMaxEndlessWave());
		}
	}

	[Fact]
	public void TheSilverEyeWantsItsPriceAndThenMarksTheEnemyRoutes()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 5, setUp: gameData => gameData.UnlockStage(5));
			GameData data = game.Context.gameData;
			data.CrystalTransaction(TRANSACTION_TYPE.DEBUG_DECREASE, -490);
			game.Do("call InGameHUD OnEyeClicked");
			Assert.Contains("[IngameEYE] flashValue.crystal_cost.SetText(\"20\")", game.Screen);
			game.Do("call IngameEYE OnYes_eyeClicked");
			Assert.Contains("[IngameEYE] flashValue.inputTEXT.SetText(\"Not enough crystals.\")", game.Screen);
			Assert.Equal(10, data.GetUserCrystal);

			data.CrystalTransaction(TRANSACTION_TYPE.DEBUG_INCREASE, 100);
			game.Do("call IngameEYE OnYes_eyeClicked");
			Assert.Equal(90, data.GetUserCrystal);
			Assert.True(data.IsSilverEyeUsed());
			List<Vector3> route = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().Paths[0];
			Assert.Equal(route, Enumerable.Range(0, route.Count).Select(point => GameObject.Find("TacticsRoute0." + point).transform.position));
		}
	}
}
