/*
 * Runs an endless-mode stage as a per-frame state machine. Init resets the shared singletons and
 * frame counters. After that, each Update increments the frame counter and then either advances
 * play or runs the game-over pass, whichever IsStageOver selects. IsStageOver latches _isStageOver
 * once the main cores' summed HP rounds to zero or below; IsStageClear always returns false, so
 * game over is the only ending. During play, UpdateInGame drives the core-damage messages, input,
 * UpdateWave and the unit spawn queue. On game over, the crystal reward, wave records and result
 * screen are produced once, guarded by resultCalled.
 */
using UnityEngine;

public class CEndlessStage : CStageBase
{
	private bool resultCalled = false;
	private bool isPause = false;
	/// <summary>
	/// Set to true only in IsStageOver and never reset within this instance, so once the stage is
	/// over it stays over.
	/// </summary>
	private bool _isStageOver = false;

	/// <summary>
	/// Last A* factor seen, so the debug navigation line is redrawn only when the factor changes.
	/// </summary>
	private int PreCurrentFactor = 0;
	/// <summary>
	/// Accumulates scaled frame time before the game starts; when it reaches 100 seconds, hint text
	/// 469 is shown and the timer restarts.
	/// </summary>
	private float PreStartTime = 0;
	private SpawnNavi navi;


	public CEndlessStage()
	{
		// Constructing the stage changes the global stage mode as a side effect.
		GameContext.GetInstance.gameData.StageMode = STAGEMODE.ENDLESS;
	}

	public override void Init(string stageName)
	{
		m_StageName = stageName;

		GameContext gc = GameContext.GetInstance;

		gc.InitIngame();
		GameAssetManagers.GetInstance.Init(m_StageName, true);

		
		frameCount = 0;
		UnitwalkingMover.repathFrameCount = 0;

		// The chained assignment sets both the global factor and the local copy to 1, so the debug
		// redraw check does not fire on the first frame.
		PreCurrentFactor = GameContext.GetInstance.gameData.CurrentAStarFactor = 1;

		// start합니다
		CorePool.GetInstance.InitStageStart(m_StageName);


		// 타워 제한이 있는지 check해서
		// 타워 제한페이지를 생성한다.
		StageTowerLimit = gc.limitTowerTemplate.ConstructionOfTheTowerLimited();

		navi = UnityEngine.Object.FindObjectOfType(typeof(SpawnNavi)) as SpawnNavi;
	}


	public override bool IsStageClear()
	{
		return false;
	}

	public override bool IsStageOver()
	{
		GameContext gc = GameContext.GetInstance;

		// In design mode this returns false without checking HP or touching the latch.
		if (gc.battleFieldMain.designMode == true)
		{
			return false;
		}

		// 게임이 시작되었고, 스테이지 오버가 아닐때만 조건을 체크한다.
		if (gc.gameData.isGameStart && !_isStageOver && !IsStageClear())
		{
			// Adding 0.5 before truncating rounds the HP: a total of 0.4 gives (int)0.9 = 0, which
			// ends the stage, while 0.5 gives 1 and does not.
			if ((int)(CorePool.GetInstance.GetMainCoreListCurrentTotalHP() + 0.5f) <= 0)
			{
				GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(409);
				gc.voicePlayer.Play((uint)(VOICE.CANNON_05_D));
				_isStageOver = true;
			}
		}

		return _isStageOver;
	}

	public override void Update(float delta)
	{
		frameCount++;

		UnitPool.GetInstance.RefreshCongestedAttacker(30);

		// This call both tests and, when the HP condition holds, latches game over, so it must run
		// every frame.
		if (IsStageOver())
		{
			UpdateStageOver();
		}
		else
		{
			UpdateInGame();
		}
	}

	public override void CallPauseMenu()
	{
		// The pause menu opens only after loading completes and while play is running and not
		// already paused.
		if (!loadComplete || isPause || IsStageOver() || IsStageClear()) return;

		UI_Scene_BattleField in_game_ui = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		in_game_ui.TogglePauseMenu();
	}

	public override bool IsPause()
	{
		return isPause;
	}

	public override void RestartStage()
	{
		GameContext gc = GameContext.GetInstance;

		gc.inputHandler.ClearBackKeyEvent();

		gc.EndEvent("Restart Stage");
		
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_PAUSEMENU);
		gc.sceneMover.GotoBattlefieldStage(gc.StageNum);
	}

	public override void Resume()
	{
		// 메모리 관리 팍팍
		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		isPause = false;
		GameContext gc = GameContext.GetInstance;
		// Resuming clears isPause and restores the time scale to the configured game speed.
		Time.timeScale = gc.gameData.GameSpeed;
	}

	/// <summary>
	/// Lets a stage reference be used as a condition; a null reference yields false.
	/// </summary>
	public static implicit operator bool(CEndlessStage stage)
	{
		return !(stage == null);
	}

	#region private methods

	private void UpdateStageOver()
	{
		GameContext gc = GameContext.GetInstance;
		GameAssetManagers gam = GameAssetManagers.GetInstance;

		IngameUI in_game_ui = gam.ingameUI;
		UnitSpawnManager unit_spawn_manager = gam.unitSpawnManager;

		// Result Called 플래그가 False인 경우는 이 Stage Clear 함수가 호출된 후 딱 한번 정보를 갱신해 준다.
		// Result Called 플래그는 스테이지가 새로 Construcor 될 때 False로 바뀌어 대기한다.
		if (!resultCalled)
		{
			// UpdateStageOver runs every frame after game over, so setting the flag first limits
			// the rewards, records and result UI to one pass.
			resultCalled = true;

			//Final Proceeds와 그래프를 표시하는 작업을 한다.
			int final_proceeds = CalculateFinalCrystal();

			gc.gameData.GMS_AddData(111,
									20001,
									gc.gameData.GetUserCrystal,
									final_proceeds);

			// 크리스탈 경제
			gc.gameData.CrystalTransaction(TRANSACTION_TYPE.STAGE_END, final_proceeds);

			// The data key is derived from the stage number: StageNum 3 gives 80000 + 300 + 30 =
			// 80330.
			gc.gameData.GMS_AddData(111,
									80000 + gc.StageNum * 100 + 30,
									GameAssetManagers.GetInstance.waveControl.GetWaveCount(),
									GameAssetManagers.GetInstance.waveControl.GetWaveCount());

			gc.EndEvent("Mission Failed");

			// 각 아이템 키에 저장
			gc.gameData.SetEndlessOverWaveCount(gc.StageNum, GameAssetManagers.GetInstance.waveControl.GetWaveCount());

			unit_spawn_manager.ReleaseUnitSpawnManager();

			// 게임오버 화면용 브금 설정
			gc.bgmPlayer.Play((uint)BGMPlayer.BGM.GAMEOVER_LOOP, false);

			// 씬이 모두 로드된 후 보여주기 위해 activate 
			UI_Scene_StageResult stage_result_ui = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_STAGERESULT, false) as UI_Scene_StageResult;

			if (stage_result_ui != null)
			{
				stage_result_ui.SetResult(UI_Scene_StageResult.EndlessOver);
				stage_result_ui.SetRewardCrystal(final_proceeds);
			}

			gc.gameData.ReportLeaderboard();
		}

		// Unlike the block above, this notifies all units on every game-over frame.
		UnitPool.GetInstance.NotifyGameOverAllUnits();
	}

	#region result related methods

	private int CalculateFinalCrystal()
	{
		var wave = GameAssetManagers.GetInstance.waveControl;

		if (wave != null)
		{
			int current_endless_wave = wave.GetWaveCount();
			// No reward is given up to wave 10; wave 20 gives RoundToInt(10.8) = 11 crystals. A
			// null wave control also yields 0.
			if (current_endless_wave > 10)
				return Mathf.RoundToInt(current_endless_wave * 0.54f);
		}

		return 0;
	}

	#endregion

	private void UpdateInGame()
	{
		GameContext gc = GameContext.GetInstance;

		UnitSpawnManager unit_spawn_manager = GameAssetManagers.GetInstance.unitSpawnManager;
		IngameUI in_game_ui = GameAssetManagers.GetInstance.ingameUI;

		if (gc.gameData.isGameStart == false)
		{
			PreStartTime += Time.deltaTime;
			if ( PreStartTime >= 100.0f )
			{
				in_game_ui.MessageTextUI.DisplayInGameText(469);
				PreStartTime = 0.0f;
		  }
		}
		else
		{
			var core_pool = CorePool.GetInstance;
			// The state is captured before the checks, so text and voice play only when the state
			// changes this frame.
			int pre_state = GameAssetManagers.GetInstance.ingameUI.IngameMessageState;

			if (core_pool.IsCoreDamagedAtFirst())
			{
				in_game_ui.IngameMessageState = (int)INGAMEMESSAGE.CORE_DAMAGED;
			}
			if (core_pool.IsCoreHPLessThanQuater())
			{
				// This check runs after the damaged check, so a core below a quarter HP ends the
				// frame in the warning state.
				in_game_ui.IngameMessageState = (int)INGAMEMESSAGE.CORE_WARNING;
			}

			// 보이스 / 텍스트 출력
			if (pre_state != in_game_ui.IngameMessageState && in_game_ui.IngameMessageState > (int)INGAMEMESSAGE.OFFSET)
			{
				in_game_ui.MessageTextUI.DisplayInGameText(in_game_ui.IngameMessageState);

				if (in_game_ui.IngameMessageState == (int)INGAMEMESSAGE.CORE_WARNING)
				{
					GameContext.GetInstance.voicePlayer.Play((uint)VOICE.cannon_warning_01_B);
				}
			}
		}



		// Only in debug display, redraws the first navigation line when the A* factor has changed
		// since the last frame.
		if (gc.ShowDebugInfo && PreCurrentFactor != gc.gameData.CurrentAStarFactor)
		{
			unit_spawn_manager.ShowOnlyFirstNaviLine();
			PreCurrentFactor = gc.gameData.CurrentAStarFactor;
		}

		// UI 갱신
		if (unit_spawn_manager != null)
			unit_spawn_manager.SetArrowUI();

		// Input 처리 전에 하는게 좋겠네.
		GameAssetManagers.GetInstance.ingameUI.HandleInput();

		// Update Wave / 매 프레임마다 갱신해야함.
		UpdateWave();

		// The spawn queue runs after UpdateWave, so units queued by a wave entry are processed in
		// the same frame.
		unit_spawn_manager.UpdateUnitCreateQueue();
		GameAssetManagers.GetInstance.ingameMapManager.UpdateMap();
	}


	private void UpdateWave()
	{
		GameContext gc = GameContext.GetInstance;
		UnitSpawnManager unit_spawn_manager = GameAssetManagers.GetInstance.unitSpawnManager;

		WaveRuntimeBuilder waver = GameAssetManagers.GetInstance.waveControl as WaveRuntimeBuilder;

		// 스폰하기 위해서는..
		if ( waver.GetCurrentWaveProperty().m_Type == (int)WaveProperty.WaveType.CORE_ACTIVATION && gc.gameData.isGameStart == false)
		{
			// Before start, a leading CORE_ACTIVATION entry activates the core at its location and
			// is skipped past by advancing the wave count.
			CorePool.GetInstance.ActivateCore(waver.GetCurrentWaveProperty().m_Location);
			waver.AddWaveCount();
		}

		// When the wave update reports true, the current entry is dispatched by type and the count
		// then advances past it.
		if (waver.Update() == true)
		{
			// 다음 웨이브 업데이트
			WaveProperty waveProperty = waver.GetCurrentWaveProperty();

			switch (waveProperty.m_Type) 
			{
				// 유닛
				case (int)WaveProperty.WaveType.UNIT:
					// Only UNIT entries raise the enemy wave count that feeds records and
					// achievements.
					unit_spawn_manager.SetUnitQueue(waveProperty);

					// ENDLESS 웨이브 카운트
					waver.m_currentEnemyWave++;
					break;

				// 맵스왑
				case (int)WaveProperty.WaveType.MAP_SCROLL:
					// Map scroll entries are consumed without effect in this mode.
					break;
					
				// error type
				default:
					gc.ErrorMSG = "Wave type set error: type" + waveProperty.m_Type.ToString() + "\n wave count" + waver.GetWaveCount();
					break;
			}

			waver.AddWaveCount();

			// The music rests when the next entry's m_Index differs from the previous one; in the
			// else branch, && binds tighter than ||, so a completed wave also clears the rest
			// flag.
			if ( waver.IsWaveComplete() == false && waver.GetCurrentWaveProperty().m_Index != waver.GetPrevWaveProperty().m_Index )
			{
				gc.bgmPlayer.isRest = true;
			}			
			else if (waver.IsWaveComplete() == false && waver.GetCurrentWaveProperty().m_Index == waver.GetPrevWaveProperty().m_Index || waver.IsWaveComplete())
			{
				gc.bgmPlayer.isRest = false;	
			}

			gc.gameData.MaxEndlessWaveCount(waver.m_currentEnemyWave);
			// Only one achievement is unlocked per update: above 50 enemy waves gives 17, and 31
			// to 50 gives 16.
			if (waver.m_currentEnemyWave > 50)
			{
				gc.gameData.UnlockAchievement(17);
			}
			else if (waver.m_currentEnemyWave > 30)
			{
				gc.gameData.UnlockAchievement(16);
			}
		}
	}
	#endregion

}
