/*
 * Drives the in-battle HUD, a Scaleform movie whose Flash side registers its clips through the
 * OnRegister…Callback methods, which cache them as Value fields and entries in valueDictionary for
 * later use. Button handlers for the ether skills, pause, game speed, silver eye and new-content
 * tooltips check tutorial, pause and build-menu state, then change CorePool.CurrentEtherCount,
 * input methods or Time.timeScale and mirror the result on the HUD. The nested GlowController
 * plays and stops tutorial glow animations and keeps a queue of activated glows so they can be
 * cleared later. The static isPausing flag and preTimeScale carry pause state between the
 * pause-related methods.
 */
using UnityEngine;
using System.Collections;
using Scaleform;
using Scaleform.GFx;
using System.Collections.Generic;
using System; // for System.Array.Find


public class UI_Scene_BattleField : Movie
{
	/// <summary>
	/// Lowest stage number on which the repair and laser ethers may be used; endless mode skips
	/// this gate.
	/// </summary>
	private const int core_EtherEnableStage = 1;
	
	public int coreHPRate; // 코어체력 "퍼센테이지" 표시중. (실체력 표시하려면, Mathf.CeilToInt(){}를 사용해서 올림수로 표현해야 한다.)
	public Clip_CoreHPState clipCoreHPState;
	public Clip_WaveInfo clipWaveInfo;
		
	const string ROOT = "root";
	
	/// <summary>
	/// Text clips that show the ether count; SetCoreEtherCnt writes the same number into whichever
	/// of these have been registered and skips the null ones.
	/// </summary>
	private Value clip_coreRepairCnt;
	private Value clip_coreLaserCnt;
	private Value clip_coreTimeStopCnt;
	private Value clip_coreAtkSpdUpCnt;
	private Value clip_coreSubCoreCnt;
	/// <summary>
	/// Set by both OnRegisterEtherUICallback and OnRegisterRightDownUICallback, so whichever runs
	/// last wins; SetCoreLaserBtnSelect reads its "eterEF2" child.
	/// </summary>
	private Value clip_coreLaserButton;
	
	/// <summary>
	/// Root layout clip from OnRegisterTutorialGlowCallback; most HUD animation paths start here,
	/// so those calls need that callback to have run first.
	/// </summary>
	private Value clip_UiLayOut;
	
	// 다음 Wave 스프라이트 가지고 있는 Value
	private Value clip_Wave;
	
	// 실버아이 스프라이트 가진 Value 
	private Value clip_Eye;
	
	// 적유닛 key-note 스프라이트 value 
	private Value clip_Tuto_Enemy;
	
	// 타워 key-note 스프라이트 value 
	private Value clip_Tuto_Tower;	
	
	/// <summary>
	/// True while the laser button is toggled on and one ether has already been taken from CorePool
	/// to pay for it; see Eter_Attack_Clicked and Eter_Repair_Clicked.
	/// </summary>
	private bool isCoreLaserReady = false; // 코어 무기 선택 유무
	
	public bool clickablePause = true;

	/// <summary>
	/// Game speed to restore after a pause; the constructor seeds it and both pause methods
	/// overwrite it from gameData.GameSpeed at the moment of pausing.
	/// </summary>
	private float preTimeScale;
	
	// UI Resource 갱신 object들
	private float rscUpdateCycle = 0;
	
	/// <summary>
	/// Non-null while an ether attack target marker exists; Eter_Attack_Clicked ignores clicks
	/// until DeleteCoreAtkPos clears it.
	/// </summary>
	private EtherAtkTargetPos targetPos;


	GlowController glowController = new GlowController();
	public enum InGameHudGlow // 이름 바꾸지 말것. Visual Studio 또는 xcode에서 인식못함. setter, getter 추가하면 무쪼록 해결할 수 있을 듯.
	{
		GLOW_COREHP = 0,
		GLOW_PLAYSPEED = 1,
		GLOW_RESOURCE = 2,
		GLOW_WHEATHER = 3,
		GLOW_ETHER_REPAIR = 4,
		GLOW_OPTION = 5,
		GLOW_WAVE = 6,
		GLOW_ETHER_ATTACK = 7,
		GLOW_EYE = 8,
		GLOW_SUBCORE_CONSTRUCTION = 9,
		GLOW_TIMESTOP = 10,
		GLOW_TOWERBOOST = 11,
		GLOW_TUTORIAL_END = 12,
	};
	
	/// <summary>
	/// Plays a glow animation by jumping its clip to frame 2 and stops it by returning to frame 1,
	/// finding the HUD movie through SWF_UI_Broker on each call instead of holding a reference.
	/// </summary>
	public class GlowController
	{

		/// <summary>
		/// Every activation is enqueued, duplicates included; DeactivateGlow does not dequeue, so a
		/// glow switched off directly stays queued and is switched off again when the queue is
		/// cleared.
		/// </summary>
		Queue<InGameHudGlow> activatedGlowQueue = new Queue<InGameHudGlow> ();
		
		
		public void ActivateGlow(InGameHudGlow glowCommand)
		{
			// The cast yields null if the HUD movie is missing or of another type, and the switch
			// below would then throw.
			UI_Scene_BattleField battleSceneRef = SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
			
			
			switch (glowCommand) 
			{
				case InGameHudGlow.GLOW_COREHP:
					battleSceneRef.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_coreHP").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_RESOURCE:
					battleSceneRef.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_resource").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_WAVE:
					battleSceneRef.clip_Wave.GetMember("LO_wave").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_WHEATHER:
					battleSceneRef.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_weather").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_PLAYSPEED:
					battleSceneRef.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_playSpeed").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_ETHER_ATTACK:
					battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("Attack").GetMember("LO_eterA").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_ETHER_REPAIR:
					battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("Repair").GetMember("LO_eterR").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_SUBCORE_CONSTRUCTION:
					battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("subcorebuild").GetMember("LO_eterD").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_TIMESTOP:
					battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("TimeStop").GetMember("LO_eterB").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_TOWERBOOST:
					battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("TowerSpeed").GetMember("LO_eterC").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_OPTION:
					// The option glow first stops the repair glow, so the two never show together
					// on this path.
					battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("Repair").GetMember("LO_eterR").GotoAndStop(1);
					battleSceneRef.clip_UiLayOut.GetMember("Option").GetMember("LO_option").GotoAndPlay(2);
				break;
				case InGameHudGlow.GLOW_EYE:
					battleSceneRef.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_eye").GotoAndPlay(2);
				break;
				// Ending the tutorial only stops the option glow; the value is still enqueued
				// below like any other.
				case InGameHudGlow.GLOW_TUTORIAL_END:
					battleSceneRef.clip_UiLayOut.GetMember("Option").GetMember("LO_option").GotoAndStop(1);
				break;
			}
			
			activatedGlowQueue.Enqueue(glowCommand);
		}
		
		
		/// <summary>
		/// tutorial이 모두 종료된 상태이면 glow를 전부 지운다.
		/// </summary>
		public IEnumerator ClearCoroutine()
		{
			// Deactivates one queued glow per frame, waiting for end of frame between each, so N
			// queued glows take N frames to clear.
			while(activatedGlowQueue.Count > 0)
			{
				DeactivateGlow(activatedGlowQueue.Dequeue());
				yield return new WaitForEndOfFrame();
			}
			yield return null;	
		}
		
		
		public void DeactivateGlow(InGameHudGlow glowCommand)
		{
			UI_Scene_BattleField battleSceneRef = SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
			
			
			switch (glowCommand) 
			{
			case InGameHudGlow.GLOW_COREHP: 
				battleSceneRef.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_coreHP").GotoAndStop(1);
				break;
			case InGameHudGlow.GLOW_RESOURCE:
				battleSceneRef.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_resource").GotoAndStop(1);
				break;
			case InGameHudGlow.GLOW_WAVE:
				battleSceneRef.clip_Wave.GetMember("LO_wave").GotoAndStop(1);
				break;
			case InGameHudGlow.GLOW_WHEATHER:
				battleSceneRef.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_weather").GotoAndStop(1);
				break;
			case InGameHudGlow.GLOW_PLAYSPEED:
				battleSceneRef.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_playSpeed").GotoAndStop(1);
				break;
			case InGameHudGlow.GLOW_ETHER_ATTACK:
				battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("Attack").GetMember("LO_eterA").GotoAndStop(1);
				break;
			case InGameHudGlow.GLOW_ETHER_REPAIR:
				battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("Repair").GetMember("LO_eterR").GotoAndStop(1);
				break;
			case InGameHudGlow.GLOW_SUBCORE_CONSTRUCTION:
				// These three skill glows are reset with GotoAndPlay(1) instead of GotoAndStop(1),
				// so their timelines keep running from frame 1.
				battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("subcorebuild").GetMember("LO_eterD").GotoAndPlay(1);
				break;
			case InGameHudGlow.GLOW_TIMESTOP:
				battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("TimeStop").GetMember("LO_eterB").GotoAndPlay(1);
				break;
			case InGameHudGlow.GLOW_TOWERBOOST:
				battleSceneRef.clip_UiLayOut.GetMember("Skill").GetMember("TowerSpeed").GetMember("LO_eterC").GotoAndPlay(1);
				break;
			case InGameHudGlow.GLOW_OPTION:
				battleSceneRef.clip_UiLayOut.GetMember("Option").GetMember("LO_option").GotoAndStop(1);
				break;
			case InGameHudGlow.GLOW_EYE:
				battleSceneRef.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_eye").GotoAndStop(1);
				break;
			case InGameHudGlow.GLOW_TUTORIAL_END:
				battleSceneRef.clip_UiLayOut.GetMember("Option").GetMember("LO_option").GotoAndStop(1);
				break;
			}
		}
		
		
		/// <summary>
		/// Queue is first-in first-out, so this switches off the oldest still-queued glow, not the
		/// newest; it does nothing on an empty queue.
		/// </summary>
		public void DeactivateLatestGlow()
		{
			if (activatedGlowQueue.Count > 0) 
			{
				DeactivateGlow (activatedGlowQueue.Dequeue ());
			}	
		}
	}
	
	
	/// <summary>
	/// Binds OptionCliked_InGame to the back key and to inputHandler.SetupPreviousEvent, so
	/// pressing back on the HUD opens the pause menu.
	/// </summary>
	public UI_Scene_BattleField (SFManager sfmgr, SFMovieCreationParams cp) : base (sfmgr, cp)
	{
		preTimeScale = GameContext.GetInstance.gameData.GameSpeed;

        // Initial capacity of 10 for the inherited cache; keys are added by the Wave and
        // tutorial-glow callbacks.
        valueDictionary = new Dictionary<string, Value> (10);
        GameContext.GetInstance.inputHandler.SetupPreviousEvent = OptionCliked_InGame;
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey (OptionCliked_InGame);
	}

	
	
	
	/// <summary>
	/// Static, so the pause state is shared with any code that checks
	/// UI_Scene_BattleField.isPausing and outlives a single HUD instance.
	/// </summary>
	public static bool isPausing = false; //Pause인지 아닌지 구별하는 bool변수. Pause에서도 컨텍스트에서 게임에 진입 할 수 없게 만들어서 수정을 최소화 하려한다
	
	public override void Update ()
	{
		// Time.deltaTime is scaled by Time.timeScale, so while paused at timeScale 0 the counter
		// stops and the HP bar is not refreshed.
		rscUpdateCycle  += Time.deltaTime;
		// Any time past the one-second mark is dropped on reset, e.g. 1.02 s refreshes and
		// restarts at 0, not 0.02.
		if(rscUpdateCycle > 1.0)
		{
			RenewalResource();
			
			rscUpdateCycle = 0;
		}
		
	}
	
	public void TurnSilverEyeTutorialArrwoOn(bool on)
	{
		clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("arrow_silver").visible = on;
	}

	
	public void SetBackKeyEvent()
	{
		// Puts back the pause-menu binding that TogglePauseMenu replaces with BackKeyEvent when
		// the game resumes.
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OptionCliked_InGame);
		GameContext.GetInstance.inputHandler.SetupPreviousEvent = OptionCliked_InGame;
	}

	/// <summary>
	/// Back key handler used after resuming: opens a two-button check popup with localized string
	/// 47 and quits the application only on confirm.
	/// </summary>
	void BackKeyEvent()
	{
		UI_Scene_CheckButton checkBtnRef = SWF_UI_Broker.GetInstance.CreateSWF_UI (SWF_UI_Broker.SWF_CHECKBUTTON, false) as UI_Scene_CheckButton;

		string quitMsg = GameContext.GetInstance.localizedStringData.GetString (47);
		checkBtnRef.SetCheckMsg (quitMsg, false, true);
		checkBtnRef.OnConfirm = () => {
			Application.Quit ();
		};
	}


	//**************** core_HPbar call back method ******************//
	public void OnRegisterHPbarCallback(Value flashValue, Value hell2)
	{
		// 코어가 소환될 때 코어체력바를 등록해준다.
		GameObject[] clipArray = GameObject.FindGameObjectsWithTag("SF_Clip");
		// Picks the first scene object tagged "SF_Clip" with this exact name; if none is found
		// clipCoreHPState keeps its old value, which SetInputEnable uses without a null check.
		GameObject go = System.Array.Find(clipArray, delegate(GameObject obj) {
			return obj.name == "Clip_CoreHPState";	    // coreHP
		});
		if(go != null)
		{
			clipCoreHPState = go.GetComponent<Clip_CoreHPState> ();
			clipCoreHPState.Init(flashValue, hell2, true);
			clipCoreHPState.RenewalResource();
		}
		
	}
	
	
	public void OnRegisterWeatherCallback(Value flashValue)
	{
		GameObject[] clipArray = GameObject.FindGameObjectsWithTag("SF_Clip");
		GameObject go = System.Array.Find(clipArray, delegate(GameObject obj) {
			return obj.name == "Clip_WeatherInfo";	    // weather
		});
		if(go != null)
		{
			// 날씨 표시 초기화.
			go.GetComponent<UIClip> ().flashclip = flashValue;
			// Each registration resets the weather display to sunny.
			WeatherChange.GetInstance.ChangeWeather(WaveConstant.WEATHER_SUNNY);
		}
	}
	
	public void OnRegisterWave_TCallback(Value flashValue, Value pointValue)
	{
		GameObject[] clipArray = GameObject.FindGameObjectsWithTag("SF_Clip");
		GameObject go = System.Array.Find(clipArray, delegate(GameObject obj) {
			return obj.name == "Clip_WaveInfo";	    // waveInfo
		});
		if(go != null)
		{
			clipWaveInfo = go.GetComponent<Clip_WaveInfo> ();
			clipWaveInfo.SetValueClip(flashValue, true);
			clipWaveInfo.SetWavePointValue(pointValue.GetMember("wave_start"), pointValue.GetMember("wave_end"));
		}
		
		// 배경값 읽어와서 넣어준다.
		valueDictionary.Add(ROOT, flashValue.GetMember(ROOT));
		valueDictionary.Add("BACKBG", valueDictionary[ROOT].GetMember("Bsolid_Back"));
		valueDictionary.Add("FRONTBG", valueDictionary[ROOT].GetMember("Bsolid_Front"));
		// Both backgrounds start hidden; VisibleBlackBG also calls into clip_UiLayOut, so the
		// tutorial-glow callback must have registered it before this one.
		VisibleBlackBG(true, false);
		VisibleBlackBG(false, false);
		
		if(clipWaveInfo != null)
		{
			clipWaveInfo.SetTimePauseText(valueDictionary[ROOT].GetMember("wave").GetMember("text_PauseCount"));
		}
	}
	
	public void OnRegisterEtherUICallback(Value flashValue)
	{
		// Count is read once here; later changes reach the HUD only through SetCoreEtherCnt.
		string cnt = CorePool.GetInstance.CurrentEtherCount.ToString();
		
		clip_coreLaserButton = flashValue.GetMember("Attack");
		
		clip_coreRepairCnt = flashValue.GetMember("repairCount");
		clip_coreRepairCnt.SetText(cnt);
	}
	
	// 우측하단 UI의 에테르 카운트 세팅
	public void OnRegisterRightDownUICallback(Value flashValue)
	{
		// The whole right-bottom clip becomes the laser button, replacing anything
		// OnRegisterEtherUICallback stored.
		clip_coreLaserButton = flashValue;
		clip_coreLaserCnt = clip_coreLaserButton.GetMember("attackCount");
		clip_coreLaserCnt.SetText( CorePool.GetInstance.CurrentEtherCount.ToString() );	//에테르 자원값 초기화	
	}
	
	// 좌측하단 UI의 에테르 카운트 세팅
	public void OnRegisterLeftDownUICallback(Value flashValue)
	{
		Value clip_leftDown = flashValue;
		SWF_UI_Broker.GetInstance.SetMovieClipVisible(clip_leftDown, true);
		clip_coreRepairCnt = clip_leftDown.GetMember("repairCount");
		clip_coreRepairCnt.SetText( CorePool.GetInstance.CurrentEtherCount.ToString() );	//에테르 자원값 초기화	
	}
	
	// 튜토리얼에 나오는 글로우는 ingameUI.mxml에 들어 있다. 해당 컨트롤도 in gameUI에서 작동하게 해준다.
	public void OnRegisterTutorialGlowCallback(Value UI_LayOut)
	{
		// Registers the layout without a wave clip, so clip_Wave stays null in that case.
		OnRegisterTutorialGlowCallback (UI_LayOut, null);
	}
	
	public void OnRegisterTutorialGlowCallback(Value UI_LayOut,Value wave)
	{
		clip_UiLayOut = UI_LayOut;
		clip_Wave = wave;

		// Hit effect, achievement message, eye and tooltip clips all live under LT/LT_UI of the
		// layout.
		Value tutorial = UI_LayOut.GetMember ("LT").GetMember ("LT_UI");
		
		// BackGround 이펙트 변수..
		valueDictionary.Add ("HitEff", tutorial.GetMember ("Hit_Effect"));
		
		// hp활용
		valueDictionary.Add ("Achive_MSG", tutorial.GetMember ("Achievement_Msg"));
		clip_Eye = tutorial.GetMember ("Eye");
		
		// key-note 용 스프라이트 캐쉬
		clip_Tuto_Enemy = tutorial.GetMember ("NewEnemy");
		clip_Tuto_Tower = tutorial.GetMember ("NewTower");
		// A scale of 0.01 is how this class hides clips; OnVisibleTutoEnemy and OnVisibleTutoTower
		// later grow them to 140.
		clip_Tuto_Enemy.scale = 0.01f;
		clip_Tuto_Tower.scale = 0.01f;
		
		// Three eye states: hidden when tactics analysis does not allow it, frame 3 when allowed
		// and not yet used this game, hidden again once used.
		if (clip_Eye != null)
		{
			if (!TacticsAnalysis.IsEyeUsable ()) {
				clip_Eye.visible = false;
				clip_Eye.scale = 0.01f;
			}
			else if (!GameContext.GetInstance.gameData.IsSilverEyeUsed ())
				clip_Eye.GotoAndPlay(3);
			else {
				clip_Eye.visible = false;
				clip_Eye.scale = 0.01f;
			}
		}
	}
	
	public void SetAchivementMsg (int msgNum)
	{
		// The indexer throws KeyNotFoundException if the tutorial-glow callback has not run; only
		// a registered null value is tolerated.
		if (valueDictionary ["Achive_MSG"] != null)
		{
			valueDictionary["Achive_MSG"].GotoAndPlay(2);
			
			LocalizedStringData localRef = GameContext.GetInstance.localizedStringData;
			valueDictionary ["Achive_MSG"].GetMember ("Achievement_text").SetText (localRef.GetString (msgNum));
		}
	}

	/// <summary>
	/// True while the current stage tutorial is unfinished or the tower-build tutorial is running;
	/// every ether handler returns early in that case.
	/// </summary>
	bool IsTutorialUndergoing()
	{
		if(GameAssetManagers.GetInstance.EventTutorial.IsCurrentStageTutorialDone == false)
			return true;

		if(GameAssetManagers.GetInstance.EventTutorial.IsTowerBuildTutorialOn == true)
			return true;
		
		return false;
	}

	public void Eter_Repair_Clicked()
	{
		if(IsTutorialUndergoing())
			return;
		
		if(SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU)!= null)
			return;
		
		UI_Scene_TowerBuild towerBuildUiRef = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
		
		// towerBuildUiRef is used without a null check, so the tower build movie must be loaded
		// before an ether button is pressed.
		if(towerBuildUiRef.IsShowBuildMenu())
			return;
		
		// Heal is refused with an error sound when total HP, truncated to int, equals the maximum,
		// when a sub-core is being placed, or when no ether is left.
		if( ((int)CorePool.GetInstance.GetMainCoreListCurrentTotalHP()) == CorePool.GetInstance.MainCorestoalMaxHP || GameAssetManagers.GetInstance.ingameUI.IsUserSubcoreBuilding() || CorePool.GetInstance.CurrentEtherCount == 0)
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
			return;
		}
		
		if(GameContext.GetInstance.StageNum >= core_EtherEnableStage || GameContext.GetInstance.isEndlessMode)
		{
			List<CoreBase> coreList = CorePool.GetInstance.GetMainCoreList();
			
			//currently get 1st core only
			CoreBase targetCore = coreList.ToArray()[0];
			
			// A core already firing its beam or healing does not take a second heal.
			if(targetCore != null && targetCore.EtherMode != ETHER_TYPE.CORE_BEAM && targetCore.EtherMode != ETHER_TYPE.HEAL )
			{
				Value clickedSkill = clip_UiLayOut.GetMember("Skill").GetMember("Repair");
				clickedSkill.GetMember("eter_effect").GotoAndPlay(2);
				clickedSkill.GetMember("eterEF1").GotoAndPlay(2);
				
				targetCore.EtherMode = ETHER_TYPE.HEAL;
				GameAssetManagers.GetInstance.subMissionEventCollector.EthersUsed.Add(ETHER_TYPE.HEAL);
				
				FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_USE_ETHER, new string[]{});
				
				targetCore.effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_READY, false);
				//50% slow motion 영상 보정
				/// Reset to original HealingSpeed To Prevent SlowMotion Effect problem
				if(targetCore.HeadRotation != null)
				{
					targetCore.HeadRotation.RotSpeed = targetCore.HeadRotHealingSpeed;
				}

				{
					// If the laser was armed, its already-paid ether is reused for the heal: with
					// 3 ethers, arming the laser leaves 2, and pressing repair keeps 2 and cancels
					// laser input instead of taking a third.
					if(isCoreLaserReady)
					{
						isCoreLaserReady = false;
						GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.DEFAULT);
						SetCoreLaserBtnSelect(isCoreLaserReady);
					}
					else
						SetCoreEtherCnt(--CorePool.GetInstance.CurrentEtherCount);
				}
			}
		}
	}
	
	public void Eter_Attack_Clicked()
	{
		if(IsTutorialUndergoing())
			return;

		if(SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU)!= null)
			return;
		
		// Blocks re-arming while a target marker is on the field.
		if(targetPos != null)
			return; // 조준중일 때는 침범하지 않는다.

		UI_Scene_TowerBuild towerBuildUiRef = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
		
		if(towerBuildUiRef.IsShowBuildMenu())
			return;
		
		if(GameAssetManagers.GetInstance.ingameUI.IsUserSubcoreBuilding() )
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
			return;
		}
		
		// Only a negative count stops here; a count of 0 gets through and is handled after the
		// toggle.
		if(CorePool.GetInstance.CurrentEtherCount < 0)
			return;
		
		if(GameContext.GetInstance.StageNum < core_EtherEnableStage && !GameContext.GetInstance.isEndlessMode)
			return;
		
		
		
		
		//변경. 레이저 버튼을 누르고 땔 경우 툴팁이 다시 나오던 오류를 수정
		isCoreLaserReady = !isCoreLaserReady;
		
		if(isCoreLaserReady)
		{
			// With 0 ethers the toggle is undone and an error sound plays, so the button never
			// stays armed unpaid.
			if(CorePool.GetInstance.CurrentEtherCount == 0)
			{
				isCoreLaserReady = false;
				GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
				return;
			}
			GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.CORE_LASER);
			SetCoreLaserBtnSelect(isCoreLaserReady);
			// Example: 3 ethers become 2 when arming; the else branch turns 2 back into 3 when
			// disarming.
			SetCoreEtherCnt(--CorePool.GetInstance.CurrentEtherCount);
		}
		else
		{
			GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.DEFAULT);
			SetCoreLaserBtnSelect(isCoreLaserReady);
			SetCoreEtherCnt(++CorePool.GetInstance.CurrentEtherCount);
		}
	}
	
	/// <summary>
	/// Refunds the armed ether and clears the button highlight, but leaves the input method as it
	/// is, so callers that need it must reset it.
	/// </summary>
	public void CancelCoreLaserMode()
	{
		UnityEngine.Debug.Log("Cancel");
		SetCoreLaserBtnSelect(false);
		SetCoreEtherCnt(++CorePool.GetInstance.CurrentEtherCount);
		isCoreLaserReady = false;
	}
	
	public void SetCoreLaserBtnSelect(bool select)
	{
		// Frame 2 of "eterEF2" is the selected look and frame 1 the normal one; the ether help
		// message follows the same flag.
		clip_coreLaserButton.GetMember("eterEF2").GotoAndStop(select ? 2 : 1);

		GameAssetManagers.GetInstance.ingameUI.MessageTextUI.ActiveEtherHelpMsg(select);
	}
	
	public void Eter_TimeStop_Clicked()
	{
		if(IsTutorialUndergoing())
			return;
		
		// Refused while another time stop or a combined timed ether is already active, as well as
		// at 0 ethers, during sub-core placement or before the game has started.
		if(CorePool.GetInstance.CurrentEtherCount == 0 || GameAssetManagers.GetInstance.ingameUI.IsUserSubcoreBuilding() || CorePool.GetInstance.GetCurrentEtherMode().Equals(ETHER_TYPE.TIME_STOP) || CorePool.GetInstance.GetCurrentEtherMode().Equals(ETHER_TYPE.TIMED_BOTH)  || GameContext.GetInstance.gameData.isGameStart == false)
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
			return;
		}
		
		CoreTimedEther.CreateTimedEther(ETHER_TYPE.TIME_STOP);
		GameAssetManagers.GetInstance.subMissionEventCollector.EthersUsed.Add(ETHER_TYPE.TIME_STOP);
		
		// The timed ether is created before the ether is taken off and shown.
		CorePool.GetInstance.CurrentEtherCount--;
		SetCoreEtherCnt(CorePool.GetInstance.CurrentEtherCount);
	}
	
	public void Eter_TowerSpeed_Clicked()
	{
		if(IsTutorialUndergoing())
			return;
		
		// Same checks as time stop, but against an active tower boost.
		if(CorePool.GetInstance.CurrentEtherCount == 0 || GameAssetManagers.GetInstance.ingameUI.IsUserSubcoreBuilding() || CorePool.GetInstance.GetCurrentEtherMode().Equals(ETHER_TYPE.BOOST_TOWER) || CorePool.GetInstance.GetCurrentEtherMode().Equals(ETHER_TYPE.TIMED_BOTH)  || GameContext.GetInstance.gameData.isGameStart == false)
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
			return;
		}
		
		CoreTimedEther.CreateTimedEther(ETHER_TYPE.BOOST_TOWER);
		GameAssetManagers.GetInstance.subMissionEventCollector.EthersUsed.Add(ETHER_TYPE.BOOST_TOWER);
		
		CorePool.GetInstance.CurrentEtherCount-- ;
		SetCoreEtherCnt(CorePool.GetInstance.CurrentEtherCount);
	}
	
	public void Eter_SubCoreBuild_Clicked()
	{
		if(IsTutorialUndergoing())
				return;
		
		// No ether is spent here; this only switches input to sub-core placement, and the
		// placement is expected to spend it.
		if(CorePool.GetInstance.CurrentEtherCount == 0 || GameContext.GetInstance.gameData.isGameStart == false)
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
			return;
		}
		
		GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(1037);
		GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.CONSTRUCT_SUBCORE);
	}
	
	/// <summary>
	/// Back key and option button handler; the early return on isPausing means this path only ever
	/// pauses, never resumes.
	/// </summary>
	public void OptionCliked_InGame()
	{
		if(!GameContext.GetInstance.stage.loadComplete)
			return;
		
		// Pausing is blocked while a purchase is in progress or the stage tutorial is unfinished.
		if(clickablePause == false || UI_PURCHASEWINDOW_STATUS.PURCHASETYPE != TRANSACTION_TYPE.NONE || GameAssetManagers.GetInstance.EventTutorial.IsCurrentStageTutorialDone == false)
			return;
		
		Movie checkUI = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CHECKBUTTON);
		
		// An open two-button popup or a stage result screen also blocks the pause menu.
		if(checkUI != null && checkUI.IsClipVisible("twoBtnPopup"))
			return;
		
		Movie stageResult = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT);
		
		if(stageResult != null)
			return;
		
		if(isPausing)
			return;

		TogglePauseMenu();
	}
	
	/// <summary>
	/// 실버아이 클릭되었을 때.
	/// </summary>
	public void OnEyeClicked()
	{
		if(!GameContext.GetInstance.stage.loadComplete)
			return;
		
		if(isPausing || !GameAssetManagers.GetInstance.ingameUI.enableInput)
			return;		
		
		// 실버아이 튜토리얼
		if(GameAssetManagers.GetInstance.EventTutorial.IsSilverEyeUsable == false)
			return;

		// Plays the eye animation before the pause check, so it also plays when the purchase
		// window is not opened.
		bool used = GameContext.GetInstance.gameData.IsSilverEyeUsed();
		
		if(used == false && TacticsAnalysis.IsEyeUsable())
		{			
			clip_Eye.GotoAndPlay(3);


			Movie pauseMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);

			if(pauseMenu != null)
				return;

			UI_Scene_TowerBuild towerBuildUiRef = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
			
			// The tower build menu is closed first so it does not stay open behind the purchase
			// window.
			if(towerBuildUiRef.IsShowBuildMenu())
				towerBuildUiRef.TurnOff();

			// 타입설정하고
			if(GameContext.GetInstance.StageNum > 1)
			{
				UI_PURCHASEWINDOW_STATUS.PURCHASETYPE = TRANSACTION_TYPE.SILVER_EYE;
				UI_PURCHASEWINDOW_STATUS.SetPurchasePrice();
			}

			Application.LoadLevelAdditive("PurchaseWindow_SF");
		}
	}
	
	
	/// <summary>
	/// 옵션 버튼 클릭시
	/// </summary>
	public void CallPauseMenu()
	{
		// Because of this guard isPausing is false on entry, so input is disabled, isPausing
		// becomes true and timeScale drops to 0.
		if(isPausing == true)
			return;
		
		clip_UiLayOut.GetMember("Option").GotoAndPlay(2);
		
		// Assigned before the flip: false when pausing, true when resuming.
		GameAssetManagers.GetInstance.ingameUI.enableInput = isPausing;
		
		// 전역게임싸이클 지연계..
		isPausing = !isPausing;
		// Time.timeScale is set before preTimeScale is refreshed below.
		Time.timeScale = isPausing ? 0f : preTimeScale;
		
		if(isPausing)
		{
			preTimeScale = GameContext.GetInstance.gameData.GameSpeed; // 보존.. 퍼즈전에 타임스케일

			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
			Application.LoadLevelAdditive("PauseMenu_SF");
		}
	}
	
	public void TogglePauseMenu()
	{
		clip_UiLayOut.GetMember("Option").GotoAndPlay(2);
		
		// Same pre-flip trick as CallPauseMenu: pausing disables HUD input and resuming enables it
		// again.
		GameAssetManagers.GetInstance.ingameUI.enableInput = isPausing;
		
		// 전역게임싸이클 지연계..
		isPausing = !isPausing;

		if(isPausing)
		{
			preTimeScale = GameContext.GetInstance.gameData.GameSpeed; // 보존.. 퍼즈전에 타임스케일

			// Collection and asset unloading run before the pause menu scene is loaded, freeing
			// memory for its images.
			System.GC.Collect();		// instantiate 시 from apk에서 이미지 로딩 하기 전에 미리 정리 하여 메모리 확보
			Resources.UnloadUnusedAssets ();

			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
			GameContext.GetInstance.gameData.PauseGameTime(); // 씬 에니 재생중 사운드 재생되는 현상 패치
			// Also disables the core HP clip's input; SetInputEnable needs clipCoreHPState to be
			// registered.
			SetInputEnable(false);
			Application.LoadLevelAdditive("PauseMenu_SF");
		}
		// Resume!!
		else
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
			
			SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_PAUSEMENU);
			// After resume the back key asks to quit instead of pausing again, until
			// SetBackKeyEvent restores the pause binding.
			GameContext.GetInstance.inputHandler.SetDelegateToBackKey(BackKeyEvent);
			
			// 게임정지중 튜토리얼 도중에 다이얼로그팝업
			// 타워빌드 튜토라얼이 아닐 때
			// && 모달 메시지가 뜨지않았을 때
			bool isModalmsg = UI_InGameMessage.IsModalMessageEnabled;
			
			// 튜토리얼 모드라도 pause기능을 풀어준다
			if(!GameAssetManagers.GetInstance.EventTutorial.IsTowerBuildTutorialOn && !isModalmsg)
				GameContext.GetInstance.gameData.ResumeGameTime();
			else if (!isModalmsg)
				GameContext.GetInstance.gameData.ResumeGameTime(); // 씬 에니 재생중 사운드 재생되는 현상 패치
			
			SetInputEnable(true);
		}
	}
	
	/// <summary>
	/// Raises the game speed by one step and plays the speed clip from frame 2; any limit on
	/// GameSpeed is left to gameData.
	/// </summary>
	public void GameSpeed2()
	{
		GameContext cx = GameContext.GetInstance;
		CStageBase stageRef = cx.stage;
		
		if(!stageRef.loadComplete)
			return;
		
		if(stageRef.IsStageClear() || stageRef.IsStageOver() || stageRef.IsPause())
			return;
		
		// A timeScale of 0 means paused, so speed changes are ignored then.
		if(Time.timeScale == 0f)
			return;
		
		if(!GameAssetManagers.GetInstance.ingameUI.enableInput)
			return;
		
		cx.gameData.GameSpeed++;
		clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("Play_speed").GotoAndPlay(2);
	}
	
	/// <summary>
	/// Lowers the speed by one step and plays the speed clip from frame 1; unlike GameSpeed2 it
	/// does not check loadComplete.
	/// </summary>
	public void GameSpeed1()
	{
		GameContext cx = GameContext.GetInstance;
		CStageBase stageRef = cx.stage;
		
		if(stageRef.IsStageClear() || stageRef.IsStageOver() || stageRef.IsPause())
			return;
		
		if(Time.timeScale == 0f)
			return;
		
		if(!GameAssetManagers.GetInstance.ingameUI.enableInput)
			return;
		
		cx.gameData.GameSpeed--;
		clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("Play_speed").GotoAndPlay(1);
	}
	
	// 신규타워 컨텐츠 툴팁버튼이 보일 때 el_tower
	public void OnNewTowerClicked()
	{
		// ToolTrip을 하나씩 클릭 예외문제 해결. && ModalMessage시 예외처리 
		var towerList = GameContext.GetInstance.gameData.GetNewTowerList();
		
		// Each click shows one queued new tower: with two ids queued, the first click shows the
		// first tooltip, the second shows the next one and hides the button.
		if(towerList.Count > 0 && !GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage)
		{
			TutorialEventControl Eventtutorial = GameAssetManagers.GetInstance.EventTutorial;
			
			if(Eventtutorial.IsTowerBuildTutorialOn)
				return;
			
			int towerId = towerList.Dequeue();
			Eventtutorial.SetToolTip(TOOL_TIP_TYPE.TOWER, towerId);
			
			if(towerList.Count == 0)
			{
				TurnOffTowerToolTip();
			}
			
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		}
	}
	
	// 신규몬스터 컨텐츠 툴팁버튼이 보일 때 el_enemy
	public void OnNewEnemyClicked()
	{
		// ToolTrip을 하나씩 클릭 예외문제 해결. && ModalMessage시 예외처리 
		var unitList = GameContext.GetInstance.gameData.GetNewUnitList();
		
		// Same one-per-click flow for new enemies, hiding the enemy button once its queue is
		// empty.
		if(unitList.Count > 0 && !GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage)
		{
			TutorialEventControl Eventtutorial = GameAssetManagers.GetInstance.EventTutorial;
			
			if(Eventtutorial.IsTowerBuildTutorialOn)
				return;
			
			int unitId = unitList.Dequeue();
			Eventtutorial.SetToolTip(TOOL_TIP_TYPE.ENEMY, unitId);
			
			if(unitList.Count == 0)
			{
				TurnOffEnemyToolTip();
			}
			
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		}
	}
	
	// 신규 몬스터 contents tip보여주기
	public void OnVisibleTutoEnemy()
	{
		if (clip_Tuto_Enemy != null)
		{
			clip_Tuto_Enemy.visible = true;
			clip_Tuto_Enemy.scale = 140.0f;
			clip_Tuto_Enemy.GetMember("NewEnemyAni").GotoAndPlay(2);
		}
	}
	
	// 신규 타워 contents tip보여주기
	public void OnVisibleTutoTower()
	{
		if (clip_Tuto_Tower != null)
		{
			clip_Tuto_Tower.visible = true;
			clip_Tuto_Tower.scale = 140.0f;
			clip_Tuto_Tower.GetMember("NewTowerAni").GotoAndPlay(2);
		}
	}
	
	public void TurnOffTowerToolTip()
	{
		if(clip_Tuto_Tower != null)
		{
			clip_Tuto_Tower.visible = false;
			clip_Tuto_Tower.scale = 0.01f;
		}
	}
	
	public void TurnOffEnemyToolTip()
	{
		// The guard checks the tower clip while the body changes the enemy clip.
		if(clip_Tuto_Tower != null)
		{
			clip_Tuto_Enemy.visible = false;
			clip_Tuto_Enemy.scale = 0.01f;
		}
	}
	
	// Hp bar 하단 어둡게 
	public void RunHitEff_HPBar()
	{
		// Safe to call before the tutorial-glow callback, since the key is checked before it is
		// used.
		if (valueDictionary.ContainsKey ("HitEff"))
		{
			if (valueDictionary ["HitEff"] != null)
				valueDictionary ["HitEff"].GotoAndPlay(2);
		}
	}
	
	// 집중효과 영역내부를 반투명처리해주는 기능
	public void VisibleBlackBG(bool frontBG, bool visible)
	{
		if(frontBG == true)
			valueDictionary["FRONTBG"].scale = (visible == true) ? 1000 : 0.1f;
		else
			valueDictionary["BACKBG"].scale = (visible == true) ? 1000 : 0.1f;
		
		// Receives the ActionScript return value, which is not used.
		Scaleform.GFx.Value value = new Scaleform.GFx.Value();
		clip_UiLayOut.GetMember("LT").GetMember("LT_UI").CallAS3("VisibleBG", ref value, frontBG, visible);
		
	}
	
	/// <summary>
	/// 에테르 화면에 에테르 갯수를 기록해준다.
	/// </summary>
	/// <param name="cnt">Count.</param>
	public void SetCoreEtherCnt(int cnt)
	{
		if(clip_coreLaserCnt != null)
			clip_coreLaserCnt.SetText( cnt.ToString() );
		
		if(clip_coreRepairCnt != null)
			clip_coreRepairCnt.SetText( cnt.ToString() );
		
		if(clip_coreTimeStopCnt != null)
			clip_coreTimeStopCnt.SetText( cnt.ToString() );
		
		if(clip_coreAtkSpdUpCnt != null)
			clip_coreAtkSpdUpCnt.SetText( cnt.ToString() );
		
		if(clip_coreSubCoreCnt != null)
			clip_coreSubCoreCnt.SetText( cnt.ToString() );
	}
	
	/// <summary>
	/// Starts a glow, then hides the front backdrop and shows the back one to dim the rest of the
	/// HUD.
	/// </summary>
	public void GlowControl(InGameHudGlow GlowNum)
	{
		glowController.ActivateGlow (GlowNum);
		
		VisibleBlackBG(true, false);
		VisibleBlackBG(false, true);
	}
	
	public void DisableGlow()
	{
		// Clearing runs as a coroutine, so the glows go off over the following frames, not at
		// once.
		CoroutineHandler.Start_Coroutine ( glowController.ClearCoroutine() );
	}
	
	public void DisableGlowOnUI(InGameHudGlow command)
	{
		if(glowController != null)
		{
			glowController.DeactivateGlow(command);
		}
	}

	/// <summary>
	/// Through DeactivateLatestGlow this switches off the oldest queued glow.
	/// </summary>
	public void DisableLatestGlowOnUI()
	{
		glowController.DeactivateLatestGlow ();
	}
	
	/// <summary>
	/// 일시정지 버튼 보임 처리
	/// </summary>
	/// <param name="visible"></param>
	public void VisiblePauseBtn(bool visible)
	{
		if(clip_UiLayOut != null)
		{
			Value op = clip_UiLayOut.GetMember("Option");
			if(op != null)
				op.visible = visible;
		}
	}
	
	/// <summary>
	/// Drops every cached clip reference, then lets the base class release valueDictionary; the
	/// static isPausing flag is not reset here.
	/// </summary>
	public override void OnRemoveMovie ()
	{
		if(clip_coreRepairCnt != null)
			clip_coreRepairCnt = null;
		
		if(clip_coreLaserCnt != null)
			clip_coreLaserCnt = null;
		
		if(clip_coreTimeStopCnt != null)
			clip_coreTimeStopCnt = null;
		
		if(clip_coreAtkSpdUpCnt != null)
			clip_coreAtkSpdUpCnt = null;
		
		if(clip_coreSubCoreCnt != null)
			clip_coreSubCoreCnt = null;
		
		if(clip_coreLaserButton != null)
			clip_coreLaserButton = null;
		
		if(clip_UiLayOut != null)
			clip_UiLayOut = null;
		
		if(clip_Wave != null)
			clip_Wave = null;
		
		if(clip_Eye != null)
			clip_Eye = null;
		
		if(clip_Tuto_Enemy != null)
			clip_Tuto_Enemy = null;
		
		if(clip_Tuto_Tower != null)
			clip_Tuto_Tower = null;
		
		base.ReleaseValueDictionary();
	}

	public void CreateCoreAtkPos(Vector3 pos)
	{
		// Loads the "EtherAtkTargetPos" prefab from Resources at the origin, then moves it through
		// its Pos property.
		GameObject targetObj = UnityEngine.Object.Instantiate(Resources.Load("EtherAtkTargetPos"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		targetPos = targetObj.GetComponent<EtherAtkTargetPos>();
		targetPos.Pos = pos;
		// Disarms without a refund, so the ether paid when arming is spent on this attack.
		isCoreLaserReady = false;
		GameAssetManagers.GetInstance.ingameUI.MessageTextUI.ActiveEtherHelpMsg(false);
	}

	public void DeleteCoreAtkPos()
	{
		if(targetPos != null)
		{
			// The marker removes itself through DeleteTargetPos; nulling the field lets
			// Eter_Attack_Clicked accept clicks again.
			targetPos.DeleteTargetPos();
			targetPos = null;
		}
	}

	/// <summary>
	/// Static helper so code without a HUD reference can drive the eye clip; it does nothing if the
	/// HUD or eye is not registered.
	/// </summary>
	public static void ClipEye_GotoAndPlay(int frame)
	{
		UI_Scene_BattleField battleSceneUiRef = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		if(battleSceneUiRef != null && battleSceneUiRef.clip_Eye != null)
		{
			battleSceneUiRef.clip_Eye.GotoAndPlay(frame);
		}
	}

	public void SetInputEnable(bool enable)
	{
		clipCoreHPState.EnableInput(enable);
	}
	
	/// <summary>
	/// Called once a second from Update and safe before the HP bar is registered.
	/// </summary>
	public void RenewalResource()
	{
		if(clipCoreHPState!=null)
		{
			clipCoreHPState.RenewalResource();
		}
	}

	/// <summary>
	/// Shows at scale 100 and hides at 0.01 along with visibility; clip_Eye must already be
	/// registered.
	/// </summary>
	public void SetEyeVisible(bool value)
	{
		clip_Eye.visible = value;
		if (value)
			clip_Eye.scale = 100.0f;
		else
			clip_Eye.scale = 0.01f;
	}
}
