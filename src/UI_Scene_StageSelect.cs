/*
 * Runs the Scaleform stage-select screen: a grid of stages showing lock, clear, wave, star and
 * crystal-lock state, plus a detail panel for the chosen stage with mode buttons, sub-missions,
 * rewards and tower limits. Flash calls the register callbacks to hand over its clips, which are
 * kept in valueDictionary and the clip fields. The stage-select callback must come before the
 * stage-field callback, which uses its clips, and the stage-info callback fills stageClearModeList
 * before any stage is picked. After that, OnBtnStageS redraws the panel, the mode handlers switch
 * selectedMode, and StartStage_Clicked passes that mode to gameData and opens the battle.
 */
using UnityEngine;
using System.Collections.Generic;
using Scaleform.GFx;
using Scaleform;

public class UI_Scene_StageSelect : Movie
{
	private const string STAGESELECT = "STAGESELECT";
	private const string SIDEBTNS = "SIDEBTNS";
	private const string STAGEINFO = "STAGEINFO";
	
	private const int THEME_1ST = 1;
	private const int THEME_2ND = 2;
	private const int THEME_3RD = 3;
	
	Value clipStageDetailText;
	Value clipStageSubMSText;
	
	private Value clipCampaignMode;
	private Value clipHellMode;
	private Value clipEndlessMode;
	private Value clipDetailStageInfo;
	
	private Value stageWaveTxt;
	private Value stageCompleteTxt;
	
	/// <summary>
	/// Wave count per stage, built once in the constructor from the wave files and read at stage
	/// number minus one.
	/// </summary>
	private List<int> waveCntList = new List<int>();

    public enum SELECTED_MODE
	{
		CAMPAIGN = 1,
		HELL = 2,
        ENDLESS = 3
	}

    /// <summary>
    /// Frame numbers of the mode button clips.
    /// </summary>
    public enum STAGE_MODE_BTN
    {
        DEACTIVE = 1,   // 선택되지 않은 상태
        ACTIVE = 2,     // 선택된 상태
        LOCK = 3,       // 잠김 상태
        DISABLE = 4     //비활성
    };

	private STAGEMODE selectedMode;
	
    /// <summary>
    /// Clear flags per stage from gameData, at index stage - 1, tested against the STAGECLEARMODE
    /// NORMAL and HELL bits.
    /// </summary>
    int[] stageClearModeList;  // 스테이지 클리어 상태
	
	private int selectStageNum;
	private int selectThemeNum;
	
	private bool allStagesUnlocked;
	
	/// <summary>
	/// Stage number of the last crystal-lock click. The unlock popup reads it to price the unlock
	/// and calls Unlock_CrystalLockedStage to apply it.
	/// </summary>
	public int selectCrystalUnlock;

    /// <summary>
    /// Created on first use in SetSubmissionText and dropped when leaving for the theme screen.
    /// </summary>
    private SubMissionStrMgr smMgr;

    /// <summary>
    /// Selects which group of labels SetLocalString fills.
    /// </summary>
    private enum LOCAL_AREA
    {
        SELECT = 0, DETAILINFO, STARTBTN
    };

	public UI_Scene_StageSelect(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		// Runs before Flash calls back, so the wave counts are ready for
		// OnRegisterStageInfoCallback.
		InitWaveCntOfStages(); //stage selector에서 사용할 wave 카운트를 구한다.
		
		DebugModeControl.Init();
		// Init must run before IsAllStageUnlocked is read; later handlers call Release when
		// leaving or selecting a stage.
		allStagesUnlocked = DebugModeControl.IsAllStageUnlocked;
		
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OnBack_StageSelectClicked);
		valueDictionary = new Dictionary<string, Value>(3);
	}
	
	public bool AllStageUnlock
	{
		get { return allStagesUnlocked; }
		set { allStagesUnlocked = value; }
	}
	
	public override void OnRemoveMovie()
	{	
		clipStageDetailText = null;
		clipStageSubMSText = null;
		clipCampaignMode = null;
		clipHellMode = null;
		clipEndlessMode = null;
		clipDetailStageInfo = null;
		
		stageWaveTxt = null;
		stageCompleteTxt = null;
		
		base.ReleaseValueDictionary();
	}
	
	public void StartStage_Clicked(int stageNum)
	{
		GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
        DebugModeControl.Release();
        
        SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_STAGESELECT);

		GameContext gameContext = GameContext.GetInstance;
		gameContext.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		
		// The mode chosen on the detail panel is stored before the battle scene is requested.
		gameContext.gameData.StageMode = selectedMode;
		gameContext.sceneMover.GotoBattlefieldStage(stageNum);

        GameObject.DestroyObject(GameObject.Find("BackGround"));
	}

	public void OnRegisterStageSelectCallback(Value flashValue, Value flashValue2)
	{
        // Dictionary.Add throws if the key already exists, so each register callback can run only
        // once per movie instance.
        valueDictionary.Add(STAGESELECT, flashValue);
        valueDictionary.Add(SIDEBTNS, flashValue2);
        
        stageWaveTxt = flashValue.GetMember("StageField").GetMember("waveTEXT");
        stageCompleteTxt = flashValue.GetMember("StageField").GetMember("Complete").GetMember("complete_text");

        if (ComponentSwitch.c2sHub)
            SetLocalString(LOCAL_AREA.SELECT);
    }

    public void OnRegisterStageInfoCallback(Value flashValue)
    {
        valueDictionary.Add(STAGEINFO, flashValue);
        
        Value stageLockValue = flashValue.GetMember("stageLock");
        Value stageCompleteValue = flashValue.GetMember("stageCom");
        Value stageWaveValue = flashValue.GetMember("stageWave");
        Value starValue = flashValue.GetMember("starNum");

        GameContext gcCtx = GameContext.GetInstance;

        // The clear-mode list and waveCntList are indexed below with the same i as this list, so
        // both must be at least as long as it.
        bool[] isStageLockedList = gcCtx.gameData.GetLockedStageList().ToArray();
        stageClearModeList = gcCtx.gameData.GetModeClearInfoList().ToArray();
        
        int[] waveCnt = waveCntList.ToArray();
        
        
        valueDictionary.Add("CRYSTAL_LOCK", flashValue.GetMember("CrystalLock"));
        
        int crystalUnlockLastStage = gcCtx.gameData.GetCrystalUnlockLastStage();
        
        //stage info clip의 stageLock, stageCom Value를 구한 정보로 세팅한다.     
        for (uint i = 0; i < isStageLockedList.Length; i++)
        {
            // The debug all-unlocked flag changes only the lock flags sent to Flash, not the saved
            // data.
            if(allStagesUnlocked)
                isStageLockedList[i] = false;
            
            stageLockValue.SetElement(i, new Value(isStageLockedList[i], flashValue.MovieId));

            // A stage counts as cleared when the NORMAL bit is set. This also gates hell mode and
            // the star display.
            bool clearCompleted = (stageClearModeList[i] & (int)STAGECLEARMODE.NORMAL) != 0;
            
            stageCompleteValue.SetElement(i, new Value(clearCompleted, flashValue.MovieId));
            stageWaveValue.SetElement(i, new Value(waveCnt[i], flashValue.MovieId));
								
			bool crystalLock;
			// Only the first 20 stages can be crystal locked. Stage i+1 is open when i < crystalUnlockLastStage.
			// For example, crystalUnlockLastStage = 5 opens stages 1 to 5 and locks 6 to 20.
			if(i < 20)
				crystalLock = (i < crystalUnlockLastStage) ? false : true;
			else
				crystalLock = false;
			
			valueDictionary["CRYSTAL_LOCK"].SetElement(i, new Value(crystalLock, flashValue.MovieId));
    
            // 클리어 정보시 보여줄 별 갯수	
            if(clearCompleted == true)
            {
                // Stage numbers are 1-based, hence i + 1; a star count of 0 leaves that element
                // unset.
                int starCnt = gcCtx.gameData.GetClearResultStarCnt((int)i+1);
                if(starCnt > 0)
                    starValue.SetElement(i, new Value(starCnt, starValue.MovieId));
            }
        }
        
        // Picks the theme from the last selected stage: 1 to 20 is theme one, 21 to 28 theme two
        // and 29 to 36 theme three. Above 36, neither themeNum nor selectThemeNum changes.
        if(gcCtx.lastSelectedStage <= 20)
        {
            flashValue.SetMember("themeNum", THEME_1ST);
            
            selectThemeNum = THEME_1ST;
        }
        else if(gcCtx.lastSelectedStage <= 28)
        {
            flashValue.SetMember("themeNum", THEME_2ND);
            
            selectThemeNum = THEME_2ND;
        }
        else if(gcCtx.lastSelectedStage <= 36)
        {
            flashValue.SetMember("themeNum", THEME_3RD);
            
            selectThemeNum = THEME_3RD;
        }
    }

	public void OnRegisterStageFieldCallback(Value flashValue)
	{
		//StageInfo의 값 레퍼런스 구함
		clipDetailStageInfo = flashValue;
		
		clipStageDetailText = flashValue.GetMember("stageExTEXT");
		// Turning off selectable keeps taps from selecting the text of these fields.
		clipStageDetailText.SetMember("selectable", false);
		
		clipStageSubMSText = flashValue.GetMember("subExTEXT");
		clipStageSubMSText.SetMember("selectable", false);
		
		clipCampaignMode = flashValue.GetMember("MODE_campaign");
		clipHellMode = flashValue.GetMember("MODE_hell");
		clipEndlessMode = flashValue.GetMember("MODE_endless");
		
		if(ComponentSwitch.c2sHub)
            SetLocalString(LOCAL_AREA.DETAILINFO);

		// Needs the STAGESELECT clip that OnRegisterStageSelectCallback stored earlier.
		this.StartSelectFrame(GameContext.GetInstance.lastSelectedStage);
        
        // Starts with the non-endless COMPLETED! label; stageCompleteTxt also comes from the
        // stage-select callback.
        SetCompleteText();
	}
	
	public void crystal_lock_Clicked(int clickStage)
	{
        // Ignores further lock clicks while the purchase popup is open.
        if (UI_Scene_StageCrystalUnlock.activating)
        {
            return;
        }
        
        Debug.Log(clickStage);

        // Stored before the popup opens, because the popup's registration callback reads this
        // number to show the cost.
        selectCrystalUnlock = clickStage;

        GameContext gcCtx	= GameContext.GetInstance;
        gcCtx.sceneMover.ChangeEmptySWFScene("none", SWF_UI_Broker.SWF_STAGECRYSTAL_UNLOCK);
	}

	public void Unlock_CrystalLockedStage()
	{
		GameContext gcCtx			= GameContext.GetInstance;
		// The clicked stage becomes the highest crystal-unlocked stage and is saved at once.
		gcCtx.gameData.SetCrystalUnlockLastStage(selectCrystalUnlock);
		gcCtx.gameData.Save();
		
		int tobeDark = 1;
		
		// Maps the stage number to the crystal_lock clip index of the theme shown. Theme one uses
		// the stage number itself; theme two uses stage - 20, except that 27 and 28 map to 19 and
		// 20. For example, stage 23 hides crystal_lock3 and stage 27 hides crystal_lock19. Other
		// themes keep index 1.
		if(selectThemeNum == THEME_1ST)
		{
			tobeDark = selectCrystalUnlock;	
		}
		else if(selectThemeNum == THEME_2ND)
		{
			if(selectCrystalUnlock == 27 || selectCrystalUnlock == 28) 
				tobeDark = selectCrystalUnlock - 8;
			else
				tobeDark = selectCrystalUnlock - 20;
		}

		// The array element is 0-based, so stage 5 clears element 4, while the clip name uses the
		// index worked out above.
		valueDictionary["CRYSTAL_LOCK"].SetElement((uint)(selectCrystalUnlock - 1), new Value(false, valueDictionary[STAGEINFO].MovieId));
		valueDictionary[STAGESELECT].GetMember("crystal_lock"+tobeDark).visible = false;
	}
	
	public void OnBtnStageS(int stageNum)
	{
        GameContext gameCtx = GameContext.GetInstance;
		gameCtx.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
        
        this.selectStageNum = stageNum;
        
		gameCtx.lastSelectedStage = stageNum;
				
		//Stage info - 부가 정보 텍스트 반영
		int stageInfoStrID = gameCtx.localizedStringData.StageInfoStrMatch[stageNum];

		//스트링 Text 재설정
		clipStageDetailText.SetText(gameCtx.localizedStringData.GetString(stageInfoStrID));
		
		// With c2sHub on, the panel opens on sub-mission 1.
		if (!ComponentSwitch.c2sHub)
            clipStageSubMSText.SetText(string.Empty);
        else
            SetSubmissionText(1);
        
		//인터페이스 선택 모드 클립 변경
		clipCampaignMode.GotoAndStop((int)STAGE_MODE_BTN.ACTIVE); //default campaign
		if((stageClearModeList[stageNum-1] & (int)STAGECLEARMODE.NORMAL) > 0)
			clipDetailStageInfo.GetMember("Complete").visible = true;
		else
			clipDetailStageInfo.GetMember("Complete").visible = false;
			
		// With the debug unlock, hell is open on every stage and endless on every stage except 6,
		// which stays disabled.
		if(allStagesUnlocked == true)
		{
			clipHellMode.GotoAndStop((int)STAGE_MODE_BTN.DEACTIVE);
			
			if(clipEndlessMode != null)
            {
				// Special regard to stage 6
				if (stageNum == 6)
					clipEndlessMode.GotoAndStop((int)STAGE_MODE_BTN.DISABLE);
                else
					clipEndlessMode.GotoAndStop((int)STAGE_MODE_BTN.DEACTIVE);
            }
		}
		else
		{
			// Hell stays locked until the stage has a normal clear.
			STAGE_MODE_BTN hellEnableFlag = (((stageClearModeList[stageNum-1] & (int)STAGECLEARMODE.NORMAL) == 0) ? STAGE_MODE_BTN.LOCK : STAGE_MODE_BTN.DEACTIVE);
            clipHellMode.GotoAndStop((int)hellEnableFlag);  //망모드 On/OFF
			if(clipEndlessMode != null)
			{
				if(stageNum == 6)
				{
					clipEndlessMode.GotoAndStop((int)STAGE_MODE_BTN.DISABLE);
				}
				else
				{
					STAGE_MODE_BTN endlessEnableFlag;
					// With c2sHub on, endless needs a hell clear (the unlock StageResult.NotiClearMode
					// announces) instead of a normal clear.
					if(ComponentSwitch.c2sHub)
						endlessEnableFlag = (((stageClearModeList[stageNum-1] & (int)STAGECLEARMODE.HELL) == 0) ? STAGE_MODE_BTN.LOCK : STAGE_MODE_BTN.DEACTIVE);
					else
						endlessEnableFlag = (((stageClearModeList[stageNum-1] & (int)STAGECLEARMODE.NORMAL) == 0) ? STAGE_MODE_BTN.LOCK : STAGE_MODE_BTN.DEACTIVE);
					
					clipEndlessMode.GotoAndStop((int)endlessEnableFlag);  //무한모드 On/OFF
				}
			}
		}
		// Matches the preselected campaign button.
		selectedMode = STAGEMODE.NORMAL;
		gameCtx.isEndlessMode = false;
		
        if(ComponentSwitch.c2sHub)
        {
            int[] waveCnt = waveCntList.ToArray();
		    SetWaveText(waveCnt[selectStageNum-1]);
	    }
        // Tower icons start with the non-endless limits.
        SetEnableTowerIcon(stageNum);

        if(ComponentSwitch.c2sHub)
            SetLocalString(LOCAL_AREA.STARTBTN);
        
        SetSuccessSubMark();
        DebugModeControl.Release();
        
    }

    private void SetSuccessSubMark()
    {
        // A bitmask of cleared sub-missions for the chosen stage. Each SubMark clip shows frame 2
        // when its bit is set and frame 1 otherwise, so a value with only SUB02 set marks only the
        // second.
        int successSubMission = GameContext.GetInstance.gameData.GetSubMissionValue(selectStageNum);

        Value flashMem = clipDetailStageInfo.GetMember("StageInfo_BG").GetMember("information_down");

        if((successSubMission & (int)SUCCESS_SUBMISSION.SUB01) > 0)
            flashMem.GetMember("SubMark01").GotoAndStop(2);
        else
            flashMem.GetMember("SubMark01").GotoAndStop(1);
            
        if((successSubMission & (int)SUCCESS_SUBMISSION.SUB02) > 0)
            flashMem.GetMember("SubMark02").GotoAndStop(2);
        else
            flashMem.GetMember("SubMark02").GotoAndStop(1);

        if((successSubMission & (int)SUCCESS_SUBMISSION.SUB03) > 0)
            flashMem.GetMember("SubMark03").GotoAndStop(2);
        else
            flashMem.GetMember("SubMark03").GotoAndStop(1);
    }

    public void OnBack_StageSelectClicked()
    {
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);

        // The check-button movie is closed before the screen swaps to theme select.
        SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON);
        GameContext.GetInstance.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_STAGESELECT, SWF_UI_Broker.SWF_THEMESELECT);
        smMgr = null;
        DebugModeControl.Release();
    }

	public void OnBack_StageDetailInfo()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);

		if (ComponentSwitch.c2sHub)
			this.SetLocalString(LOCAL_AREA.SELECT);
	}
        
	public void OnSpecialUpgrade_StageSelect()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		
		// The stage-select clips stay hidden under the added scene until VisibleStageSelect(true)
		// is called.
		this.VisibleStageSelect(false);
		
		Application.LoadLevelAdditive("SpecialUpgrade_Scaleform");

        DebugModeControl.Release();
    }
	
	public void VisibleStageSelect(bool visible)
	{
		valueDictionary[STAGESELECT].visible = visible;
		valueDictionary[SIDEBTNS].visible = visible;
	}
	
	public void OnModeCampaign()
	{
        // When leaving endless, the tower icons return to the non-endless limits before the
        // switch.
        if (selectedMode == STAGEMODE.ENDLESS)
            SetEnableTowerIcon(selectStageNum, false);

        if (ChangeStageMode(clipCampaignMode, clipEndlessMode, clipHellMode))
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
            selectedMode = STAGEMODE.NORMAL;
        }
        else
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL);
		
		// Cleared even when the switch is refused.
		GameContext.GetInstance.isEndlessMode = false;

        if (ComponentSwitch.c2sHub)
        {
			int[] waveCnt = waveCntList.ToArray();
            SetWaveText(waveCnt[selectStageNum-1]);
            // Redraws the wave count and restores the COMPLETED! label that endless mode replaces.
            SetCompleteText(false);
        }
	}
	
	public void OnModeHell()
	{
        if (selectedMode == STAGEMODE.ENDLESS)
            SetEnableTowerIcon(selectStageNum, false);

		if (ChangeStageMode(clipHellMode, clipEndlessMode, clipCampaignMode))
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
            selectedMode = STAGEMODE.HELL;
        }
        else
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL);
		
		GameContext.GetInstance.isEndlessMode = false;

        if (ComponentSwitch.c2sHub)
        {
			int[] waveCnt = waveCntList.ToArray();
            SetWaveText(waveCnt[selectStageNum-1]);
            SetCompleteText(false);
        }
	}

	public void OnModeEndless()
	{
        if (ChangeStageMode(clipEndlessMode, clipCampaignMode, clipHellMode))
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
            
            // Tower icons switch to the endless limits only when coming from another mode, so a
            // repeated tap does not redraw them.
            if (selectedMode != STAGEMODE.ENDLESS)
				SetEnableTowerIcon(selectStageNum, true);
            
            selectedMode = STAGEMODE.ENDLESS;
			GameContext.GetInstance.isEndlessMode = true;
            
            if (ComponentSwitch.c2sHub)
            {
                SetCompleteText(true);
                // A count of 0 makes SetWaveText show the endless label instead of a number.
                SetWaveText(0);
            }
		}
		else
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL);
        }
	}
    
	public void OnArrowTouched()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);	
	}

	#region PRIVATE_INTERNAL_FUNC

    /// <summary>
    /// For a positive count, writes the number, two spaces and the wave label, so 15 gives "15  "
    /// followed by the label. Zero or less writes the endless label instead.
    /// </summary>
    private void SetWaveText(int waveCnt)
    {
        if (waveCnt > 0)
        {
            string waveStr = (waveCnt + "  " + GameContext.GetInstance.localizedStringData.GetString((int)LOCAL_FILE.STAGEWAVE2));

            stageWaveTxt.SetText(waveStr);
        }
        else
            stageWaveTxt.SetText(GameContext.GetInstance.localizedStringData.GetString((int)LOCAL_FILE.STAGEMETAENDLESS));
    }	
	
	/// <summary>
	/// In endless mode, shows the stage's over-wave count from gameData followed by the wave label;
	/// otherwise shows the fixed COMPLETED! text.
	/// </summary>
	private void SetCompleteText(bool endless = false)
	{
		if(endless)
		{
			int overWaveCnt = GameContext.GetInstance.gameData.GetEndlessOverWaveCount(selectStageNum);
			string endlessWaveStr = overWaveCnt + " " + GameContext.GetInstance.localizedStringData.GetString((int)LOCAL_FILE.STAGEWAVE2);
			stageCompleteTxt.SetText(endlessWaveStr);
		}
		else
		{
			stageCompleteTxt.SetText("COMPLETED!");
		}
	}

	/// <summary>
	/// Returns false when the target button sits on its LOCK or DISABLE frame, and the caller then
	/// plays the cancel sound. Otherwise the target becomes ACTIVE and whichever of the other two
	/// is ACTIVE becomes DEACTIVE. A null clip, such as a missing endless button, is skipped.
	/// </summary>
	private bool ChangeStageMode(Value activeMode, Value deactiveMode1, Value deactiveMode2)
	{
		//2=active, 3=lock, 4=disable
		if(activeMode.CurrentFrame == (int)STAGE_MODE_BTN.LOCK) 
			return false;
		if(activeMode.CurrentFrame == (int)STAGE_MODE_BTN.DISABLE) 
			return false;
			
		activeMode.GotoAndStop((int)STAGE_MODE_BTN.ACTIVE);
		if(deactiveMode1 != null && deactiveMode1.GetMember("currentFrame").GetInt() == (int)STAGE_MODE_BTN.ACTIVE)
			deactiveMode1.GotoAndStop((int)STAGE_MODE_BTN.DEACTIVE);
		if(deactiveMode2 != null && deactiveMode2.GetMember("currentFrame").GetInt() == (int)STAGE_MODE_BTN.ACTIVE)
			deactiveMode2.GotoAndStop((int)STAGE_MODE_BTN.DEACTIVE);
		return true;
	}

	private void SetEnableTowerIcon(int stageNum, bool endless = false)
	{
		// Without a tower limit template, the icons are left unchanged.
		if(GameContext.GetInstance.limitTowerTemplate != null)
		{
			// The stage number maps to a map number through StageNumData at index stage - 1.
			int stageMapNum = GameContext.GetInstance.StageNumData[stageNum-1];
			Dictionary<int, bool> towerData = TowerLimitTemplate.ConstructionOfTheLV1TowerLimited(stageMapNum, endless);
	
			if(towerData == null)
				return;
	
			string[] iconBtn = new string[] { "melee", "gun", "flame",
			"mortar", "antiAir", "laser", "special", "barricade"};
			
			for(int i = 0; i < iconBtn.Length; i++)
			{
				// Tower codes run 111 for melee, 211 for gun and so on up to 811 for barricade, in
				// the order of iconBtn. towerData must hold all eight codes, because the
				// dictionary indexer throws on a missing key.
				int code = (i+1)*100 + 11;
				
				// True selects frame 1 and false selects frame 2.
				int codeResult = towerData[code] ? 1 : 2;
				
				Value towerBtnIcon = clipDetailStageInfo.GetMember(iconBtn[i]);
				towerBtnIcon.GotoAndStop(codeResult);
			}
            towerData = null;
		}
	}
	
	#endregion
	
	#region submission region
	
	public void OnSubmission01()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
        SetSubmissionText(1);
	}
	
	public void OnSubmission02()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
        SetSubmissionText(2);
	}

	public void OnSubmission03()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
        SetSubmissionText(3);
	}

	private void SetSubmissionText(int subNum)
	{
        if (smMgr == null)
            smMgr = new SubMissionStrMgr();

        string _subMissionStr = smMgr.GetSubMissionString(selectStageNum, subNum);
		// An empty string means the slot has no sub-mission, so the crystal reward view shows
		// placeholders. Otherwise the text appears with a crystal reward of 20.
		if (_subMissionStr == string.Empty)
        {
			ShowCrystalReward(true);
			
			clipStageSubMSText.SetText("- - - - - - -");
			clipDetailStageInfo.GetMember("Crystal").SetText("--");
        }
		else
        {
			clipStageSubMSText.SetText(_subMissionStr);
			clipDetailStageInfo.GetMember("Crystal").SetText("20");
		}

		// Runs last, so a card reward for this slot replaces the crystal view chosen above.
		SetSubMissionCardReward(selectStageNum, subNum);
	}
	
	private void SetSubMissionCardReward(int stage, int missionNum)
    {
		// Keyed by selectStageNum and missionNum; for example, stage 6 with mission 2 gives key
		// 62, the text "Ether Count +1" and card frame 2.
		string _CardRewardStr = smMgr.GetRewardCardString(selectStageNum, missionNum);

		if(_CardRewardStr == string.Empty)
		{
			ShowCrystalReward(true);
		}
		else
		{
			int _CardRewardFrame = smMgr.GetRewardCardFrame(selectStageNum, missionNum);
			ShowCrystalReward(false);
			
			clipDetailStageInfo.GetMember("CardBG").GetMember("Card").GotoAndStop(_CardRewardFrame);
			clipDetailStageInfo.GetMember("Cardequip_txt").SetText(_CardRewardStr);
		}
	}
	
	/// <summary>
	/// Shows one reward at a time: true shows the crystal and hides the card, and false does the
	/// reverse.
	/// </summary>
	private void ShowCrystalReward(bool visible)
	{
		clipDetailStageInfo.GetMember("Crystal").visible = visible;
		clipDetailStageInfo.GetMember("CrystalBG").visible = visible;
		clipDetailStageInfo.GetMember("CardBG").visible = !visible;
		clipDetailStageInfo.GetMember("Cardequip_txt").visible = !visible;
	}
	#endregion
	
	private void InitWaveCntOfStages()
	{
		// Asks CFileManager for the wave files matching "Stage" and ".pdt" under "waveui". If none
		// are found, waveCntList stays empty.
		string[] waveFiles = CFileManager.GetFileListInDirectory("waveui", "Stage", ".pdt");
		
		if(waveFiles.Length <= 0)
			return;

		int[] stageNumbers = GameContext.GetInstance.StageNumData;
		string targetFile = string.Empty;
		foreach (int stageNum in stageNumbers)
		{
			// Takes the first file whose name contains the map number as two digits, so map 7
			// matches a name containing "07". Array.Find returns null when no file matches.
			targetFile = System.Array.Find(waveFiles, (string file) => { return file.Contains(stageNum.ToString("00"));});
			
			if(targetFile != null)
			{
				int waveCnt = GetWaveCntFromFile(targetFile);
				// Counts of 0 are not added.
				if(waveCnt > 0)
					waveCntList.Add(waveCnt);
			}
		}
	}
	
	private int GetWaveCntFromFile(string fileName)
	{
		// The wave count is the line count of the CSV whose path joins the wave directory, the
		// file name and the CSV extension.
		string fileFullPath = FileConstants.WaveUIDirectory + fileName + FileConstants.CSVfileExt;
		
		CSVLoader loadCSV = new CSVLoader(fileFullPath, null);
		
		return loadCSV.LineMaxNum;
	}

    /// <summary>
    /// Fills the localized labels for one area; the DETAILINFO area needs the clip fields set in
    /// OnRegisterStageFieldCallback.
    /// </summary>
    private void SetLocalString(LOCAL_AREA area)
    {
        LocalizedStringData _lang = GameContext.GetInstance.localizedStringData;
        if (area == LOCAL_AREA.SELECT)
            valueDictionary[STAGESELECT].GetMember("Title_layout").GetMember("title1").GetMember("Text_STAGESELECT").SetText(_lang.GetString((int)LOCAL_FILE.STAGEMETASUB));
        else if (area == LOCAL_AREA.DETAILINFO)
        {
            valueDictionary[STAGEINFO].SetMember("strStage", _lang.GetString((int)LOCAL_FILE.STAGE_STAGE));
            valueDictionary[STAGEINFO].SetMember("strWave", _lang.GetString((int)LOCAL_FILE.STAGEWAVE2));
            valueDictionary[STAGEINFO].SetMember("strSubmission", _lang.GetString((int)LOCAL_FILE.STAGE_SUBMISSION));
            clipDetailStageInfo.GetMember("modeSelect_text").SetText(_lang.GetString((int)LOCAL_FILE.STAGE_MODE));
            clipCampaignMode.GetMember("campaign_text").SetText(_lang.GetString((int)LOCAL_FILE.STAGEMETAMODE));
            clipHellMode.GetMember("hell_text").SetText(_lang.GetString((int)LOCAL_FILE.STAGEMETAHELL));
            clipEndlessMode.GetMember("endless_text").SetText(_lang.GetString((int)LOCAL_FILE.STAGEMETAENDLESS));
            clipDetailStageInfo.GetMember("stageEx_text").SetText(_lang.GetString((int)LOCAL_FILE.DA_STAGEINFO));
        }
        else if (area == LOCAL_AREA.STARTBTN)
        {
            valueDictionary[STAGESELECT].GetMember("StartGame").GetMember("Start_txt").SetText(_lang.GetString((int)LOCAL_FILE.STAGESTART));
        }
    }
    
	/// <summary>
	/// Chooses the start frame of the stage-group animation for the last selected stage. Theme one
	/// groups stages by six with (n - 1) / 6: 1-6 fall in group 0, 7-12 in 1, 13-18 in 2 and 19-20
	/// in 3, so stage 14 plays from frame 38. In themes two and three, the first six stages share
	/// group 0 and the last two use group 3. Stages past 36 keep group 0.
	/// </summary>
	private void StartSelectFrame(int lastStageNum)
	{
		int[] groupStartFrames = new int[] {9, 24, 38, 52};
        int groupIndex = 0;

        if(lastStageNum <= 20)
        {
            groupIndex = (lastStageNum-1) / 6;
        }
        else if(lastStageNum <= 28)
        {
            if(lastStageNum == 27 || lastStageNum == 28)
                groupIndex = 3;
            else
                groupIndex = (lastStageNum-21) / 6;
        }
        else if(lastStageNum <= 36)
        {
            if (lastStageNum == 35 || lastStageNum == 36)
                groupIndex = 3;
            else
                groupIndex = (lastStageNum-29) / 6;
        }

		valueDictionary[STAGESELECT].GotoAndPlay(groupStartFrames[groupIndex]);
	}
	
	public void FrontBlackScreenOff()
	{
		if(clipDetailStageInfo != null)
        {
			clipDetailStageInfo.CallAS3("FrontBlackScreenOff");  // call as3 function
        }
		// Takes the back key back from the crystal popup, which had bound it to its own cancel.
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OnBack_StageSelectClicked);
	}
    
    public void SetBackKeyEvent()
    {
        // Lets other screens make stage select the back-key target again.
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OnBack_StageSelectClicked);
    }
}
