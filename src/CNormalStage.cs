using UnityEngine;
using System.Collections;
using Scaleform.GFx;
using System.Collections.Generic;

/// <summary>
/// Scripted stage that clears when the end wave is loaded and no units remain, and fails when core
/// HP rounds to zero. Both checks latch, so each attempt gets one result.
/// </summary>
public class CNormalStage : CStageBase
{
	protected float PreStartTime = 0f;

	private bool resultCalled = false;
	private bool _isStageClear = false;
	private bool _isStageOver = false;
	private int PreCurrentFactor = 0;

	private CoroutineHandler coroutineHandle = null;

	public int unitCountOfWave;

	public CNormalStage()
	{
	}

	public CNormalStage(string stageName)
	{
	}

	public override void RestartStage()
	{
		GameContext gc = GameContext.GetInstance;

		gc.EndEvent("Restart Stage");

		gc.inputHandler.ClearBackKeyEvent();

		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_PAUSEMENU);
		gc.sceneMover.GotoBattlefieldStage(gc.StageNum);
	}

	/// <summary>
	/// Restores the player's game-speed setting rather than 1.
	/// </summary>
	public override void Resume()
	{
		// 메모리 관리 팍팍
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		isPause = false;
		GameContext gc = GameContext.GetInstance;
		Time.timeScale = gc.gameData.GameSpeed;
	}

	public override bool IsPause()
	{
		return isPause;
	}

	public override void CallPauseMenu()
	{
		// IsStageOver and IsStageClear latch and play their message and voice the first time their
		// condition holds, so this guard can trigger them.
		if (!loadComplete || isPause || IsStageOver() || IsStageClear()) return;

		UI_Scene_BattleField in_game_ui = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		in_game_ui.TogglePauseMenu();
	}

	public override void Update(float delta)
	{
		frameCount++;

		UnitPool.GetInstance.RefreshCongestedAttacker(30);

		// Clear is tested first, so a frame that meets both conditions counts as a clear.
		if (IsStageClear())
		{
			UpdateStageClear();
		}
		else if (IsStageOver())
		{
			UpdateGameOver();
		}
		else
		{
			UpdateIngame();
		}
	}

	#region private methods

	private void UpdateStageClear()
	{
		GameContext gc = GameContext.GetInstance;

		IngameUI in_game_ui = GameAssetManagers.GetInstance.ingameUI;

		if (!resultCalled)
		{
			resultCalled = true;

			// This must be read before SetClearMode below overwrites the clear mode, and the
			// stage-4 gift depends on this flag.
			if (gc.gameData.GetClearMode(gc.StageNum) == (int)STAGECLEARMODE.NONE)
			{
				isFirstCleared = true;
			}

			CheckifNeeded_And_GiveAdditionalGiftShouldBeGivenToPlayer();

			// 스테이지 클리어시 저장된 체크포인트를 지운다.
			gc.gameData.DeleteCheckpoint();

			// 가장 최초로 클리어 했을 때만 해금 시킨다.
			gc.gameData.UnlockStage(gc.StageNum + 1);
			gc.gameData.SetClearMode(gc.StageNum);
			gc.gameData.SetTutorialStateNum();

			// New Tower List 초기화
			gc.gameData.GetNewTowerList().Clear();
			gc.gameData.GetNewUnitList().Clear();

			// Endless 처럼, MainCore를 Max로 올리는 것이 NormalEvent를 해결하는 한 방법이 될 것 같다.
			// 관련해서 EventCondtionList, NormalEventcompelete를 참고 할 것.
			gc.gameData.SetTutorialFinishedInStage(1);

			// The save comes after every progress change above, so it holds the unlock, clear mode
			// and cleared lists.
			gc.gameData.Save();

			gc.gameData.SaveSystemData();

			gc.EndEvent("Mission Clear");

			// 게임 클리어시 퀘스트를 먼저 로딩할 수 있게 BGM을 변경한다.
			gc.bgmPlayer.Play((uint)BGMPlayer.BGM.STAGE_COMPLETE_LOOP, false);

			GameAssetManagers.GetInstance.unitSpawnManager.ReleaseUnitSpawnManager();

			// 레어 업적
			if (CorePool.GetInstance.GetMainCoreHPPercentage() > 0.9999F)
			{
				// Above 0.9999 means the core was effectively untouched, and 0.05 or less
				// (achievement 33) means a narrow win.
				gc.gameData.UnlockAchievement(18);
			}
			else if (CorePool.GetInstance.GetMainCoreHPPercentage() <= 0.05F)
			{
				gc.gameData.UnlockAchievement(33);
			}
			if (!gc.gameData.resourceUnder1000)
			{
				gc.gameData.UnlockAchievement(30);
			}

			FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_STAGE_CLEAR);
			FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_COUNT_TOWER);

			GameAssetManagers.GetInstance.subMissionEventCollector.Validate_Submissions();

			UI_Scene_BattleField battle_field_ui = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;

			battle_field_ui.SetInputEnable(false);
			gc.gameData.ReportLeaderboard();
		}

		// 텍스트 출력이 끝나고 보여주자.
		// 타이틀로 돌아가기 FLASH를 보여줌.
		if (!in_game_ui.MessageTextUI.isIngameMsg)
		{
			// The result screen waits for the in-game message to finish. The handle and the
			// existing-movie check keep it from opening twice.
			if (coroutineHandle == null)
			{
				Movie stageResult = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT);

				if (stageResult != null) return;

				coroutineHandle = CoroutineHandler.Start_Coroutine(OpenStageResult());
			}
		}
	}

	private IEnumerator OpenStageResult()
	{
		yield return new WaitForSeconds(0.1F);

		GameContext gc = GameContext.GetInstance;

		// 씬이 모두 로드된 후 보여주기 위해 activate 
		UI_Scene_StageResult stage_result_ui = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_STAGERESULT, false) as UI_Scene_StageResult;

		if (stage_result_ui != null)
		{
			// startPlayMode was captured in Init, before this clear changed the mode, so the
			// screen receives both the old and the new mode.
			stage_result_ui.NotiClearMode(startPlayMode, gc.gameData.GetClearMode(gc.StageNum));
			stage_result_ui.SetResult(UI_Scene_StageResult.Success);
		}
		coroutineHandle = null;

		yield return null;
	}

	#region result related method

	// 코어Card는 투명코어 제작시 반드시 필요함으로 반드시 지급하여야함.
	private void CheckifNeeded_And_GiveAdditionalGiftShouldBeGivenToPlayer()
	{
		GameContext gc = GameContext.GetInstance;

		if (isFirstCleared && gc.StageNum == 4)
		{
			gc.gameData.AddCoreLV1CardForTutorialEvent();
		}
	}

	#endregion

	private void UpdateGameOver()
	{
		GameContext gc = GameContext.GetInstance;

		GameAssetManagers gam = GameAssetManagers.GetInstance;

		IngameUI in_game_ui = gam.ingameUI;
		UnitSpawnManager unit_spawn_manager = gam.unitSpawnManager;

		// Result Called 플래그가 False인 경우는 이 Stage Clear 함수가 호출된 후 딱 한번 정보를 갱신해 준다.
		// Result Called 플래그는 스테이지가 새로 Construcor 될 때 False로 바뀌어 대기한다.
		if (!resultCalled)
		{
			resultCalled = true;

			// 게임오버 화면용 브금 설정
			gc.bgmPlayer.Play((uint)BGMPlayer.BGM.GAMEOVER_LOOP, false);

			UI_Scene_BattleField battle_field_scene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;

			battle_field_scene.SetInputEnable(false);
		}
	}

	// 각각의 테이터를 update 처리함
	private void UpdateIngame()
	{
		GameContext gc = GameContext.GetInstance;

		GameAssetManagers gam = GameAssetManagers.GetInstance;

		UnitSpawnManager unit_spawn_manager = gam.unitSpawnManager;
		gam.EventTutorial.Update();

		if (!gc.gameData.isGameStart)
		{
			// The pre-start hint timer runs only after the tutorial is complete.
			if(GameAssetManagers.GetInstance.EventTutorial.IsTutorialCompeted == true)
				PreStartTime += Time.deltaTime;

			if (PreStartTime >= 100.0f)
			{
				gam.ingameUI.MessageTextUI.DisplayInGameText(469);
				PreStartTime = 0.0f;
		  }
		}
		else
		{
			int pre_state = gam.ingameUI.IngameMessageState;

			// With a max of 1000, 600 gives CORE_DAMAGED, 250 gives CORE_WARNING, and 400 leaves
			// the previous state in place.
			if ( CorePool.GetInstance.MainCorestoalMaxHP > CorePool.GetInstance.GetMainCoreListCurrentTotalHP() && CorePool.GetInstance.GetMainCoreListCurrentTotalHP() >= CorePool.GetInstance.MainCorestoalMaxHP / 2)
			{
				gam.ingameUI.IngameMessageState = (int)INGAMEMESSAGE.CORE_DAMAGED;

				}

			if ( CorePool.GetInstance.GetMainCoreListCurrentTotalHP() <= CorePool.GetInstance.MainCorestoalMaxHP / 4 )
			{
				gam.ingameUI.IngameMessageState = (int)INGAMEMESSAGE.CORE_WARNING;
		  }

			// 보이스 / 텍스트 출력
			if ( pre_state != gam.ingameUI.IngameMessageState )
			{
				// States above OFFSET are shown as text, and lower ones are played directly as
				// voice ids.
				if (gam.ingameUI.IngameMessageState > (int)INGAMEMESSAGE.OFFSET)
			{
					gam.ingameUI.MessageTextUI.DisplayInGameText(gam.ingameUI.IngameMessageState);

					if (gam.ingameUI.IngameMessageState == (int)INGAMEMESSAGE.CORE_WARNING)
					{
						GameContext.GetInstance.voicePlayer.Play((uint)VOICE.cannon_warning_01_B);
					}
				}
				else
				{
					GameContext.GetInstance.voicePlayer.Play((uint)(gam.ingameUI.IngameMessageState));
				}
			}
		}

		if (gc.ShowDebugInfo && PreCurrentFactor != gc.gameData.CurrentAStarFactor)
		{
			unit_spawn_manager.ShowNaviLine();
			PreCurrentFactor = gc.gameData.CurrentAStarFactor;
		}
		
		// UI 갱신
		if (unit_spawn_manager != null)
			unit_spawn_manager.SetArrowUI();

		// Input 처리 전에 하는게 좋겠네.
		gam.ingameUI.HandleInput();

		// Update Wave / 매 프레임마다 갱신해야함.
		UpdateWave();

		unit_spawn_manager.UpdateUnitCreateQueue();
		gam.ingameMapManager.UpdateMap();

		gam.subMissionEventCollector.Update();
	    // This rearms the one-shot result blocks on every in-game frame, so they run once when
	    // clear or game over next begins.
	    resultCalled = false;
    }

	#region update wave related methods

	private int startPlayMode;

	protected virtual void UpdateWave()
	{
		GameContext gc = GameContext.GetInstance;
		UnitSpawnManager unit_spawn_manager = GameAssetManagers.GetInstance.unitSpawnManager;
		IngameMapManager map_manager = GameAssetManagers.GetInstance.ingameMapManager;

		WaveControlBase waver = GameAssetManagers.GetInstance.waveControl;

		// isWaveComplete이면 패스
		if (waver.IsWaveComplete() == false)
		{
			// 튜토리얼이 시작되고, ISGAMESTART고, 프리로딩 된 GameSpeed가 경우에
			// 초가 흐르면서 Core가 활성화 되는 경우가 생겨서 해당 WaveType에 진입했을 때 WaitNextWave를 하지 않고, 
			// CorePool에 직접 요청해서 Core에 Damage가 입혀지는 에러가 발생하였음.
			// 수정전에는 Initialization을 처음으로 진입했을때 Activate를 실행함. 때문에 Initialization단계에서는
			// 이 실행이 가려졌지만, 실제 CORE_ACTIVATION이 나타나는 Wave로 이동하였을때, 
			// CorePool단계에서 CORE_ACTIVATION Message를 실행한 후, Damage메세지를 받게 되면서 핵을 활성화 시키는 것이 아닌, 핵에 Damage를 입히고 있었음.
			// ReadyActivation과 Activation은 Core에 데미지를 입히지 않는다고 판단함. => 단, 실제 행동을 행하지 않도록 수정하는 경우 문제가 발생해 봐야 한다.
			// ISGAMESTART는 ISGAMESTART시 false로 다시 정의하기 때문에, Initialization으로 진입했을 때 ActivateFirstCore며, SceneWorker를 거침으로
			// 이후 ACTIVATION과 MAIN_CORE_ACTIVE시 게임 상승조건인 CORE_ACTIVATION이 실행된다.
			if (!gc.gameData.isGameStart && !unit_spawn_manager.isloadedEndWave && waver.GetCurrentWaveProperty().m_Type == (int)WaveProperty.WaveType.CORE_ACTIVATION && !gc.sceneMover.ResumeCheckpoint)
			{
				// Pre-start core activation is skipped when resuming from a checkpoint or once the
				// end wave is loaded.
				CorePool.GetInstance.ActivateCore(waver.GetCurrentWaveProperty().m_Location);
				waver.AddWaveCount();
			}
			if (waver.Update() == true)
			{
				// 다음 웨이브 업데이트
				WaveProperty waveProperty = waver.GetCurrentWaveProperty();

				switch (waveProperty.m_Type)
				{
					// 유닛
					case (int)WaveProperty.WaveType.UNIT:
						unit_spawn_manager.SetUnitQueue(waveProperty);

						// ENDLESS 웨이브 카운트
						waver.m_currentEnemyWave++;
						break;

						// 맵스왑
					case (int)WaveProperty.WaveType.MAP_SCROLL:
						map_manager.setMapChange();

						break;

					case (int)WaveProperty.WaveType.CRUISER:
						if (GameAssetManagers.GetInstance.cruiserControl != null)
						{
							GameAssetManagers.GetInstance.cruiserControl.SetCruiser(waveProperty, waver.GetWaveCount(), map_manager.GetCurrenteMapTemplate());
						}

						break;

						// 이벤트
					case (int)WaveProperty.WaveType.FOG_OFF:
					case (int)WaveProperty.WaveType.RAIN_PACKET_ON:
					case (int)WaveProperty.WaveType.SNOW_FALL_SLOW_ON:
					case (int)WaveProperty.WaveType.TORNADO_ON:
						WeatherChange.GetInstance.ChangeWeather(waveProperty.m_Type);
						break;

					case (int)WaveProperty.WaveType.CORE_ACTIVATION:
						CorePool.GetInstance.AddCoreNum = waveProperty.m_Location;
						break;

					case (int)WaveProperty.WaveType.CHECK_POINT:
						gc.gameData.SaveCheckpoint();
						break;

						// error type
					default:
						gc.ErrorMSG = "Wave type set error: type" + waveProperty.m_Type.ToString() + "\n wave count" + waver.GetWaveCount();
						break;
				}

				waver.AddWaveCount();

				if ( waver.IsWaveComplete() == false && waver.GetCurrentWaveProperty().m_Index != waver.GetPrevWaveProperty().m_Index )
				{
					gc.bgmPlayer.isRest = true;
				}
				else if (waver.IsWaveComplete() == false && waver.GetCurrentWaveProperty().m_Index == waver.GetPrevWaveProperty().m_Index || waver.IsWaveComplete()) 
				{
					gc.bgmPlayer.isRest = false;
				}
			}

			if (Input.GetKeyDown(KeyCode.H))
			{
				if (unit_spawn_manager.isRemainQueueData == false)
				{
					gc.gameData.StageTime = waver.GetCurrentWaveProperty().m_Time;
				}
			}
		}

		// 다음 Wave가 없으면!
		if (waver.IsWaveComplete())
		{
			// Stage3 의 BGM처럼, End Wave의 좋은 효과를 주기 위해 BGM 마지막에 BGM을 변경해준다.
			if (!unit_spawn_manager.isloadedEndWave)
			{
				// This happens only once, on the first frame with no waves left, because
				// isloadedEndWave is set right after.
				switch (gc.StageNum)
				{
					// 3-2, 5-4, 4-4, 3-4, 2-4
					case 19:
					case 22:
					case 5:
					case 10:
					case 14:

						gc.bgmPlayer.Play((uint)BGMPlayer.BGM.STAGE3_ENDWAVE_LOOP, false);
						break;

					default: break;
				}
			}

			unit_spawn_manager.isloadedEndWave = true;
		}
	}

	#endregion

	#endregion

	public override void Init(string stageName)
	{
		GameContext gc = GameContext.GetInstance;

		gc.InitIngame();
		GameAssetManagers.GetInstance.Init(stageName, false);

		
		frameCount = 0;
		UnitwalkingMover.repathFrameCount = 0;

		m_StageName = stageName;
		PreCurrentFactor = GameContext.GetInstance.gameData.CurrentAStarFactor = 1;

		// start합니다
		CorePool.GetInstance.InitStageStart(stageName);


		// 타워 제한이 있는지 check해서
		// 타워 제한페이지를 생성한다.
		StageTowerLimit = gc.limitTowerTemplate.ConstructionOfTheTowerLimited();

		// 만약 조건을 충족한다면.
		if (gc.gameData.IsSilverEyeUsed() && TacticsAnalysis.IsEyeUsable())
		{
			TacticsAnalysis.StartTacticsAnalysis(false);
		}

		// Captured before play, so the result screen can tell whether this clear changed the mode.
		startPlayMode = gc.gameData.GetClearMode(gc.StageNum);
	}

	public override bool IsStageClear()
	{
		GameContext gc = GameContext.GetInstance;

		if (gc.battleFieldMain.designMode == true)
		{
			return false;
		}

		// 게임이 시작되었고,
		// 로드 엔드 웨이브 되었고,
		// 남은 큐 데이터가 없고, 게임 실행을 중단하지 않을 경우에만 실행
		if (gc.gameData.isGameStart && GameAssetManagers.GetInstance.unitSpawnManager.isloadedEndWave && GameAssetManagers.GetInstance.unitSpawnManager.isRemainQueueData == false && !_isStageOver)
		{
			// A clear requires that the game has started, the end wave is loaded, the queue is
			// empty, the stage is not over, no message is showing and no units remain. Then input
			// is disabled and an open build menu is closed.
			UnitPool unit_pool = UnitPool.GetInstance;
			// 텍스트 출력 상태가 아니고, 모두 클리어 했음으로 유닛이 없을 경우, 단 한번만 Clear를 호출 한다.
			if (!GameAssetManagers.GetInstance.ingameUI.MessageTextUI.isIngameMsg && unit_pool.GetUnitCount() == 0 && !_isStageClear)
			{
				GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(408);
				gc.voicePlayer.Play((uint)VOICE.CANNON_07_B);
				_isStageClear = true;

				GameAssetManagers.GetInstance.ingameUI.enableInput = false;
				
				UI_Scene_TowerBuild tower_build_ui = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
				if (tower_build_ui.IsShowBuildMenu())
				{
					tower_build_ui.RequestToggleTowerBuildMenu(-1, -1);
				}
			}
		}

		return _isStageClear;
	}

	public override bool IsStageOver()
	{
		GameContext gc = GameContext.GetInstance;

		if (gc.battleFieldMain.designMode == true)
		{
			return false;
		}

		// 게임이 시작되었고, 스테이지 오버가 아닐때만 조건을 체크한다.
		if (gc.gameData.isGameStart && !_isStageOver && !IsStageClear())
		{
			// Same rounding as for the total, so any value below 0.5 counts as destroyed. Clear is
			// checked first, so a cleared stage cannot also fail.
			if ((int)(CorePool.GetInstance.GetMainCoreListCurrentTotalHP() + 0.5f) <= 0)
			{
				GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(409);
				gc.voicePlayer.Play((uint)(VOICE.CANNON_05_D));
				_isStageOver = true;
				
				GameAssetManagers.GetInstance.ingameUI.enableInput = false;
				
				UI_Scene_TowerBuild tower_build_ui = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
				if (tower_build_ui.IsShowBuildMenu())
				{
					tower_build_ui.RequestToggleTowerBuildMenu(-1, -1);
				}
			}
		}
		return _isStageOver;
	}

	public bool isStageOver
	{
		get
		{
			return _isStageOver;
		}

		set
		{
			_isStageOver = value;
		}
	}

	/// <summary>
	/// Backed by the static UI_Scene_BattleField.isPausing. It reads false and ignores writes while
	/// the HUD movie is not loaded.
	/// </summary>
	public bool isPause
	{
		get
		{
			Movie movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI);

			if (movie == null)
				return false;

			return UI_Scene_BattleField.isPausing;
				
		}

		set
		{
			Movie movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI);

			if (movie == null) 
				return;

			UI_Scene_BattleField.isPausing = value;
		}
	}

	public static implicit operator bool(CNormalStage stage)
	{
		return !(stage == null);
	}
}
