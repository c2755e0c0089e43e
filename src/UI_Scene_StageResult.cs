/*
 * Drives the end-of-stage result screen. SetResult records the outcome and, on a clear, computes
 * the crystal reward and the saved star grade; the Flash side then calls OnRegisterMissionCallback
 * with three result panels, and that outcome picks which one is filled in, shown and saved. The
 * restart, main menu and next handlers pass the same gates (an open unlock popup, then the
 * one-time store review check) before setting next and calling EnterLastFrame, which changes scene
 * and destroys this movie. Update polls the review and theme flags each frame to open those
 * popups, and coroutines close them and restore the back key.
 */
using UnityEngine;

public class UI_Scene_StageResult : Scaleform.GFx.Movie
{
	/// <summary>
	/// Outcome codes passed to SetResult and kept in btnState; when a panel is chosen, any value
	/// other than Success or Fail is handled like EndlessOver.
	/// </summary>
	public const int Success = 1;
	public const int Fail = 2;
	public const int EndlessOver = 3;

	/// <summary>
	/// Timeline frame where ResultPause stops the result clip and where ResultResume restarts
	/// playback while the submission popup is open.
	/// </summary>
	private const int pauseFrame = 3;

	enum BTN_STATE
	{
        SUCCESS = 1,
        FAIL,
        ENDLESSOVER,
	};

	enum Next_Process
	{
		RESTART = 0,
		MAINMENU,
		STAGESELECT,
		ENDING,
		NONE
	}

	enum UNLOCK_MODE
	{
		HELL = 1,
		ENDLESS,
		NONE
	}

	/// <summary>
	/// Outcome code from SetResult; it stays 0 until SetResult runs, and a 0 sends
	/// OnRegisterMissionCallback to the third panel.
	/// </summary>
	int btnState = 0;
	int reward = 0;
	/// <summary>
	/// Crystal balance read in SetResult before the stage reward is added, shown on the panel as
	/// the earlier amount.
	/// </summary>
	int preCrystal = 0;
	/// <summary>
	/// Star count set by CalculateRewardCrystal (1 to 3) and used as the star clip's frame; it
	/// stays 0 for results that are not a clear.
	/// </summary>
	int starCnt = 0;
	int stageClearedCount = 0;

    /// <summary>
    /// Lets the review check run only until it first finds no need or the review popup is
    /// requested; after that the button handlers skip it.
    /// </summary>
    bool checkUserWillingToReview = true;

	/// <summary>
	/// Set by NotiClearMode; any value other than NONE makes a clear open the unlock popup.
	/// </summary>
	UNLOCK_MODE unlockMode = UNLOCK_MODE.NONE;
	Next_Process next = Next_Process.STAGESELECT;

	/// <summary>
	/// True while a popup covers the result; the main menu, restart and special upgrade handlers do
	/// nothing while it is set, and next only closes the popup.
	/// </summary>
	bool isShowPopup = false;
	Scaleform.GFx.Value gameResult;

	/// <summary>
	/// Held weakly so this screen does not keep the review popup alive; null means no review popup
	/// has been created or it has been closed.
	/// </summary>
	System.WeakReference reviewCheckButton;

	bool makeThemeOpenPopup = false;
	
	bool showReviewPopup = false;

	UI_Scene_CheckButton themeOpenPopup;
	
	/// <summary>
	/// Routes the back key to this screen's next action and destroys any tower-angle picker movie
	/// that is still open.
	/// </summary>
	public UI_Scene_StageResult(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp) 
	{
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(this.BackKeyEvent);

		Scaleform.GFx.Movie anglePopup = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERANGLE);

		if (anglePopup != null)
		{
			sfmgr.DestroyMovie(anglePopup);
			anglePopup = null;
		}
	}

	/// <summary>
	/// Drops the references to the Flash panel and the review popup when the movie is removed.
	/// </summary>
	public override void OnRemoveMovie()
	{
		gameResult = null;
		reviewCheckButton = null;
	}

	/// <summary>
	/// Re-registers the back key after a popup that took it over has closed.
	/// </summary>
	public void SetBackKeyEvent()
	{
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(this.BackKeyEvent);
	}

	/// <summary>
	/// The back key acts as the next button, which includes dismissing an open unlock popup.
	/// </summary>
	private void BackKeyEvent()
	{
		OnNextClicked();
	}


	/// <summary>
	/// Must run before OnRegisterMissionCallback, which reads btnState, reward and starCnt. Only a
	/// clear computes and grants a reward and stores the star grade; other outcomes leave reward at
	/// 0 unless SetRewardCrystal sets it.
	/// </summary>
	public void SetResult(int frame)
	{
		btnState = frame;
		preCrystal = GameContext.GetInstance.gameData.GetUserCrystal;
		if(frame == Success)
		{
			int rewardGrade = 0;
			reward = CalculateRewardCrystal(out rewardGrade);
			GameContext gameContext = GameContext.GetInstance;
			gameContext.gameData.GMS_AddData(111, 20001, gameContext.gameData.GetUserCrystal, reward);
			// Logs a code built from stage and grade: grade 5 on stage 5 gives 80000 + 500 + (5/3
			// + 1) * 10 + 5 % 3 = 80522, and grade 3 on the same stage gives 80520.
			gameContext.gameData.GMS_AddData(111, 80000 + gameContext.StageNum * 100 + ((rewardGrade / 3) + 1) * 10 + (rewardGrade % 3), 0, 1);
			// The reward is added after preCrystal was read, so the panel can show the balance
			// from before the reward.
			GameContext.GetInstance.gameData.CrystalTransaction ( TRANSACTION_TYPE.STAGE_END , reward);
            FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_ATTAIN_CRYSTAL);
			GameContext.GetInstance.gameData.SetClearResultStarCnt(GameContext.GetInstance.StageNum, rewardGrade);
		}
	}

	/// <summary>
	/// Only a move from clear mode 0 to 4 unlocks Hell, and only one from 4 to 6 unlocks Endless;
	/// equal modes and any other pair leave unlockMode unchanged.
	/// </summary>
	public void NotiClearMode(int startMode, int clearMode)
	{
		if(startMode == clearMode)return;
		if(startMode == 0 && clearMode == 4)
		{
			unlockMode = UNLOCK_MODE.HELL;
		}
		else if(startMode == 4 && clearMode == 6)
		{
			unlockMode = UNLOCK_MODE.ENDLESS;
		}
	}

	/// <summary>
	/// Called by the Flash side with the success, fail and third result panels; btnState picks
	/// which one becomes gameResult. In every branch in-game input is turned off, the panel is
	/// shown and the data is saved.
	/// </summary>
	public void OnRegisterMissionCallback(Scaleform.GFx.Value flashValue1, Scaleform.GFx.Value flashValue2, Scaleform.GFx.Value flashValue3)
	{
		if(btnState == Success)
		{
			// The play count returned here feeds the every-third-clear rule in
			// NeedToShowReviewPopup.
			stageClearedCount = GameContext.GetInstance.gameData.AddPlayCount();
			gameResult = flashValue1;
			// On stage 28 the main menu button is hidden; outside Endless, next leads to the
			// ending there.
			if (GameContext.GetInstance.StageNum == 28)
			{
				Scaleform.GFx.Value mainMenuButton = flashValue1.GetMember("Layout_complete").GetMember("btn_mainmenu");
				mainMenuButton.visible = false;
			}
			Scaleform.GFx.Value titleText = flashValue1.GetMember( "title_TEXT" );
			
			SetResultTexts(flashValue1);
			SetResultData(flashValue1);

			// Opening the unlock popup sets isShowPopup, so the first next press only closes it
			// and the other buttons do nothing until then.
			if (unlockMode != UNLOCK_MODE.NONE)
			{
				gameResult.SetMember("visiblePopUpWindow", true);
				SetUnlockPopupText(flashValue1);
				isShowPopup = true;
			}

			Scaleform.GFx.Value[] submissions = new Scaleform.GFx.Value[3];
			submissions[0] = titleText.GetMember("SubMark01");
			submissions[1] = titleText.GetMember("SubMark02");
			submissions[2] = titleText.GetMember("SubMark03");
            SubMissionEventCollector collector = GameAssetManagers.GetInstance.subMissionEventCollector;
            if (collector != null)
            {
                bool[] smSuccess = new bool[3];
                for (int i = 0; i < 3; ++i)
                {
                    smSuccess[i] = collector.SubmissionCleared(i);
                    // Frame "2" marks a cleared submission and frame "1" an uncleared one.
                    submissions[i].GotoAndStopFrame((collector.SubmissionCleared(i)) ? "2" : "1");
                }

                // The flags sit in a fresh array, so the coroutine can narrow them to newly
                // cleared submissions without touching the collector.
                CoroutineHandler.Start_Coroutine(OpenSubMissionPopup(smSuccess));
            }
			submissions = null;
		}
		else if(btnState == Fail)
		{
			gameResult = flashValue2;
			Scaleform.GFx.Value layoutFail = gameResult.GetMember( "Layout_complete" );
			Scaleform.GFx.Value buttonSpec = layoutFail.GetMember("btnSU");
			// A failed stage only plays the special upgrade button animation; no texts or score
			// data are filled in.
			buttonSpec.CallAS3("MissionFailedSUAni");
		}
		else
		{
			// Any outcome other than Success or Fail, such as EndlessOver, uses the third panel.
			gameResult = flashValue3;
			SetResultTexts(flashValue3);
			SetResultData(flashValue3);
		}

		GameAssetManagers.GetInstance.ingameUI.enableInput = false;
		gameResult.visible = true;
		GameContext.GetInstance.gameData.Save();
	}

	/// <summary>
	/// Runs the transition chosen by next, then saves and destroys this movie; Next_Process.NONE
	/// matches no case and only saves and closes.
	/// </summary>
	public void EnterLastFrame()
	{
		GameContext gameContext = GameContext.GetInstance;
		gameContext.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

		switch(next)
		{
		case Next_Process.STAGESELECT:
			Go_StageSelect();
			break;
		case Next_Process.RESTART:
			Go_Restart();
			break;
		case Next_Process.MAINMENU:
			Go_MainMenu();
			break;
		case Next_Process.ENDING:
				Go_Ending();
			break;
		}
		
		gameContext.gameData.Save();
		// The movie is destroyed after the scene change is requested; in-game input is re-enabled
		// only if the in-game UI still exists.
		sfMgr.DestroyMovie(this);

		if (GameAssetManagers.GetInstance.ingameUI != null)
		{
			GameAssetManagers.GetInstance.ingameUI.enableInput = true;
		}
	}

	/// <summary>
	/// Sets the reward that SetResultData shows; a later SetResult on a clear replaces it.
	/// </summary>
	public void SetRewardCrystal(int reward)
	{
		this.reward = reward;
	}

	/// <summary>
	/// Non-Endless results show the score breakdown, with each score value followed by its
	/// per-point multiplier; Endless shows only the wave count, the reward and the earlier crystal
	/// balance.
	/// </summary>
	private void SetResultData( Scaleform.GFx.Value resultValue )
	{
		if(GameContext.GetInstance.gameData.StageMode != STAGEMODE.ENDLESS)
		{
			GameScore stageScore = GameContext.GetInstance.gameData.gameScore;
			stageScore.CalculateScore();

			Scaleform.GFx.Value checkValue;
			checkValue = resultValue.GetMember("title_TEXT");
			checkValue.GetMember("scoreState_tf").SetText(stageScore.TotalGameScore.ToString());
			checkValue.GetMember("resState_tf").SetText(stageScore.ResourceScore.ToString());
			checkValue.GetMember("reward").SetText(reward.ToString());
			checkValue.GetMember("coresState_tf").SetText(stageScore.CoreScore.ToString());

			Scaleform.GFx.Value starCase = null;
			
			string text = string.Empty;
			int rewardRantio;

			// Hell results show gold stars and double each multiplier, so a ScorePoint value of 5
			// is shown as " x 10".
			if(GameContext.GetInstance.gameData.StageMode == STAGEMODE.HELL)
			{
				rewardRantio = 2;
				resultValue.GetMember("stars_silver").visible = false;
				starCase = resultValue.GetMember("stars_gold");
			}
			else
			{
				rewardRantio = 1;
				resultValue.GetMember("stars_gold").visible = false;
				starCase = resultValue.GetMember("stars_silver");
			}

			// starCnt is used as the frame number, so a clear at full core HP stops on frame 3.
			starCase.GotoAndStop(starCnt);

			checkValue = resultValue.GetMember("sub_TEXT");
			text = " x " + (GameScore.ScorePoint.resourceGain * rewardRantio).ToString();
			checkValue.GetMember("resGainState_tf").SetText(stageScore.ResourceGain.ToString() + text);

			text = " x " + (GameScore.ScorePoint.resourceLeft * rewardRantio).ToString();
			checkValue.GetMember("resLeftState_tf").SetText(stageScore.ResourceLeft.ToString() + text);
			
			text = " x " + (GameScore.ScorePoint.resourceMaxpoint * rewardRantio).ToString();
			checkValue.GetMember("resRecState_tf").SetText(stageScore.ResourecRecord.ToString() + text);
			
			text = " x " + (GameScore.ScorePoint.coreMainRemainHP * rewardRantio).ToString();
			checkValue.GetMember("remainState_tf").SetText(stageScore.MainCoreRemainHP.ToString() + text);

			checkValue = resultValue.GetMember("fix_TEXT");
			checkValue.GetMember("crystalState_tf").SetText(preCrystal.ToString());
		}
		else
		{
			// 스테이지 라운드 정보
			int round = GameAssetManagers.GetInstance.waveControl.GetWaveCount();
			resultValue.GetMember("waveCount").GetMember("waveCount_text").SetText(round.ToString());
			resultValue.GetMember("title_TEXT").GetMember("reward").SetText(reward.ToString());
			resultValue.GetMember("fix_TEXT").GetMember("crystalState_tf").SetText(preCrystal.ToString());
		}
	}

	/// <summary>
	/// The gates run in order: an open popup, then the one-time review check (which may ask Update
	/// to open the review popup), then a review popup that is still showing.
	/// </summary>
	public void OnMainmenuClicked()
	{
		if (isShowPopup) return;

        if (CheckReviewNeeds())
        {
            return;
        }

		if (showReviewPopup)
			return;

		next = Next_Process.MAINMENU;
		EnterLastFrame();
	}

	/// <summary>
	/// With a popup open, the first press only closes it; isShowPopup stays set if the panel has no
	/// result_popUp member.
	/// </summary>
	public void OnNextClicked()
	{
		if (isShowPopup)
		{
			Scaleform.GFx.Value popupValue = gameResult.GetMember("result_popUp");
			if (popupValue != null)
			{
				popupValue.CallAS3("DelModePopup");
				isShowPopup = false;
			}
			return;
		}

        if (CheckReviewNeeds())
        {
            return;
        }
		
		if (showReviewPopup)
			return;

		GameContext gameContext = GameContext.GetInstance;
		// Only a clear of the last stage (28) outside Endless leads to the ending; every other
		// result returns to stage select.
		if(gameContext.StageNum == 28 && btnState == Success && gameContext.gameData.StageMode != STAGEMODE.ENDLESS)
		{
			next = Next_Process.ENDING;
		}
		else
		{
			next = Next_Process.STAGESELECT;
		}

		EnterLastFrame();

		// The back key binding is cleared after leaving, since EnterLastFrame has already
		// destroyed this movie.
		GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
	}

    /// <summary>
    /// Returns true only when this check finds the review popup is needed; otherwise it switches
    /// the check off for the rest of this screen. Once showReviewPopup is set, Update also switches
    /// the check off and creates the popup.
    /// </summary>
    private bool CheckReviewNeeds()
    {
        if (checkUserWillingToReview)
        {
            showReviewPopup = NeedToShowReviewPopup();
            if (showReviewPopup)
            {
                return true;
            }
        }

        checkUserWillingToReview = false;

        return false;
    }

	/// <summary>
	/// Same gating as OnMainmenuClicked, then the stage is restarted through EnterLastFrame.
	/// </summary>
	public void OnRestartClicked()
	{
		if (isShowPopup) return;

        if (CheckReviewNeeds())
        {
            return;
        }

		if (showReviewPopup)
			return;

		next = Next_Process.RESTART;
		EnterLastFrame();
	}

	/// <summary>
	/// Does nothing while a submission popup movie exists, which leaves isShowPopup set.
	/// </summary>
	public void OnClickPopupOK()
	{
		Scaleform.GFx.Movie subMissionPopup = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SMPOPUP);

		if (subMissionPopup != null) return;

		isShowPopup = false;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		SetBackKeyEvent();
	}

	/// <summary>
	/// Hides the result panel and loads the upgrade scene on top of it; ShowStageResult can show
	/// the panel again.
	/// </summary>
	public void OnSpecialUpgrade()
	{
		if (isShowPopup) return;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		gameResult.visible = false;

		Application.LoadLevelAdditive("SpecialUpgrade_Scaleform");
	}

	/// <summary>
	/// The null check covers calls made before OnRegisterMissionCallback has picked a panel or
	/// after OnRemoveMovie.
	/// </summary>
	public void ShowStageResult(bool visible)
	{
		if (gameResult != null)
		{
			gameResult.visible = visible;
		}
	}
	
	// ======================================================
	// 씬 전환 함수들
	// ======================================================
	void Go_StageSelect()
	{		
		GameContext gameContext = GameContext.GetInstance;
		gameContext.sceneMover.GotoStageSelect();
	}

	void Go_MainMenu()
	{		
		GameContext gameContext = GameContext.GetInstance;
		gameContext.sceneMover.GotoMainMenu();
	}

	/// <summary>
	/// The restart runs only when a current stage object exists, tested through its conversion to
	/// bool.
	/// </summary>
	void Go_Restart()
	{
		CStageBase currentStage = GameContext.GetInstance.stage;
		if(currentStage)
		{
			currentStage.RestartStage();
		}
	}

	/// <summary>
	/// A stage 28 clear outside Endless goes to the ending; otherwise it loads StageNum + 1, so
	/// stage 5 leads to stage 6.
	/// </summary>
	void Go_NextStage()
	{
		GameContext gameContext = GameContext.GetInstance;
		if(gameContext.StageNum == 28 && btnState == Success && gameContext.gameData.StageMode != STAGEMODE.ENDLESS)
		{
			gameContext.sceneMover.GoToEnding();
		}
		else
		{
			gameContext.sceneMover.GotoBattlefieldStage(gameContext.StageNum + 1);
		}
	}

	void Go_Ending()
	{
		GameContext gameContext = GameContext.GetInstance;
		gameContext.sceneMover.GoToEnding();
	}

    /// <summary>
    /// Only a clear that has not yet been store-reviewed qualifies, through either the first clear
    /// of stage 3, or a play count from AddPlayCount that is a multiple of 3 (3, 6, 9...) once
    /// stage 3 has a non-zero clear mode.
    /// </summary>
    bool NeedToShowReviewPopup()
    {
        if (btnState == Success && !GameContext.GetInstance.gameData.IsStoreReviewed())
        {
            // stage-select 전환 시 조건 확인
            if ((GameContext.GetInstance.StageNum == 3) &&
                GameContext.GetInstance.stage.isFirstCleared)
            {
                return true;
            }
            // stageSelect 확인 항목
            if ((stageClearedCount % 3 == 0) && 
                (GameContext.GetInstance.gameData.GetClearMode(3) != 0))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Update calls this each frame while showReviewPopup is set, and the null check makes it
    /// create the popup once. Confirming grants 150 crystals, logs the gift, opens the store review
    /// page and marks the review done; both buttons start the close coroutine.
    /// </summary>
    public void ShowReview()
    {
        if (reviewCheckButton == null)
        {
            reviewCheckButton = new System.WeakReference(SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, true));

            UI_Scene_CheckButton reviewPopup = reviewCheckButton.Target as UI_Scene_CheckButton;
            if (reviewPopup != null)
            {
                reviewPopup.PreInitializeMsg(3015, false, true);

                reviewPopup.OnConfirm = delegate()
                {
                    CoroutineHandler.Start_Coroutine(TurnOffReviewPopup());

                    GameContext.GetInstance.gameData.GMS_AddData(
                        113, 
                        20001,
                        GameContext.GetInstance.gameData.GetUserCrystal, 150);
                    Application.OpenURL("http://store-review.example/r?c=5930");

                    GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.GIFT, 150);
                    GameContext.GetInstance.gameData.StoreReviewed();
                };

                reviewPopup.OnCancel = delegate()
                {
                    CoroutineHandler.Start_Coroutine(TurnOffReviewPopup());
                };
            }
        }
    }

	/// <summary>
	/// Removes the popup, waits one second and removes it again, then clears showReviewPopup and
	/// the reference so the button gates open again. The back key returns to this screen even if
	/// the popup was already collected.
	/// </summary>
	System.Collections.IEnumerator TurnOffReviewPopup()
	{
		if (reviewCheckButton.IsAlive)
		{
			Scaleform.GFx.Movie reviewPopup = reviewCheckButton.Target as Scaleform.GFx.Movie;

            SWF_UI_Broker.GetInstance.RemoveSWF_UI(reviewPopup);

			yield return new WaitForSeconds(1.0f);

            SWF_UI_Broker.GetInstance.RemoveSWF_UI(reviewPopup);

			reviewPopup = null;

			showReviewPopup = false;

			reviewCheckButton = null;
        }

		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(BackKeyEvent);

		yield return null;
	}

	/// <summary>
	/// Clears makeThemeOpenPopup first so Update does not create the popup again on the next frame.
	/// The back key triggers the popup's OK exit until OK gives it back to this screen.
	/// </summary>
	public void ShowThemePopup()
	{
		makeThemeOpenPopup = false;
		
		themeOpenPopup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, true) as UI_Scene_CheckButton;
		
		themeOpenPopup.titleNum = 3057;
		themeOpenPopup.PreInitializeMsg(3058 , true, false);

		themeOpenPopup.OnOK = delegate()
		{
			CoroutineHandler.Start_Coroutine(CloseThemeOpenPopup());
			
			GameContext.GetInstance.inputHandler.SetDelegateToBackKey(BackKeyEvent);
		};

		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(themeOpenPopup.OnOK_exitClicked);
	}
	
	/// <summary>
	/// Waits one second before removing the popup, then gives the back key back to this screen and
	/// clears isShowPopup.
	/// </summary>
	System.Collections.IEnumerator CloseThemeOpenPopup()
	{	
		yield return new WaitForSeconds(1.0f);

		SWF_UI_Broker.GetInstance.RemoveSWF_UI(themeOpenPopup);

		SetBackKeyEvent();
		
		themeOpenPopup = null;

		isShowPopup = false;
		
		yield return null;
	}

	/// <summary>
	/// Fills the labels of a result panel from localized string ids; the same method serves the
	/// success panel and the third panel.
	/// </summary>
	void SetResultTexts( Scaleform.GFx.Value resultValue )
	{
		GameContext gameContext = GameContext.GetInstance;
		LocalizedStringData locData = GameContext.GetInstance.localizedStringData;
		Scaleform.GFx.Value element;
		element = resultValue.GetMember("title_TEXT");

		element.GetMember("score_tf").SetText(locData.GetString(2653));
		element.GetMember("res_tf").SetText(locData.GetString(2654));
		element.GetMember("cores_tf").SetText(locData.GetString(2658));
		element.GetMember("sub_tf").SetText(locData.GetString(2491));

		element = resultValue.GetMember("sub_TEXT");
		element.GetMember("resGain_tf").SetText(locData.GetString(2655));
		element.GetMember("resLeft_tf").SetText(locData.GetString(2656));
		element.GetMember("resRec_tf").SetText(locData.GetString(2657));
		element.GetMember("remain_tf").SetText(locData.GetString(2659));

		int strId1 = gameContext.gameData.StageMode == STAGEMODE.ENDLESS ? 2651 : 2651;
		int strId2 = gameContext.gameData.StageMode == STAGEMODE.ENDLESS ? 2652 : 2652;
		element = resultValue.GetMember("fix_TEXT");
		element.GetMember("title_tf").SetText(locData.GetString(strId1));
		element.GetMember("cong_tf").SetText(locData.GetString(strId2));

		// 라운드 스트링 변경 로직
		if (gameContext.gameData.StageMode == STAGEMODE.ENDLESS)
		{
			resultValue.GetMember("waveCount").GetMember("wave_text").SetText(locData.GetString(2496));
		}
		
		element = resultValue.GetMember("Layout_complete").GetMember("btn_restart");
		element.GetMember("restart_tf").SetText(locData.GetString(2499));

		// Localize states 1 and 4 switch the layout through its LanguageSettingKorean function.
		int localizing = gameContext.localizedStringData.LocalizeState;
		if (localizing == 1 || localizing == 4)
		{
			resultValue.GetMember( "Layout_complete" ).CallAS3("LanguageSettingKorean");
		}

		element = resultValue.GetMember("Layout_complete").GetMember("btn_mainmenu");
		element.GetMember("mainmenu_tf").SetText(locData.GetString(2501));
		element = resultValue.GetMember("Layout_complete").GetMember("btn_next");
		if(gameContext.StageNum != 28 && gameContext.gameData.StageMode != STAGEMODE.ENDLESS)
		{
			element.GetMember("next_tf").SetText(locData.GetString(2509));
		}
		else
		{
			element.GetMember("next_tf").SetText(locData.GetString(3017));
		}
	}

	/// <summary>
	/// The popup title is a localized prefix, a space and the stage number (stage 4 ends in "4");
	/// the body text, the mode name and the ModeImg frame (2 for Hell, 3 for Endless) follow
	/// unlockMode.
	/// </summary>
	void SetUnlockPopupText(Scaleform.GFx.Value resultValue)
	{
		LocalizedStringData locData = GameContext.GetInstance.localizedStringData;
		Scaleform.GFx.Value popupValue = resultValue.GetMember("result_popUp");
		Scaleform.GFx.Value contentsValue = popupValue.GetMember("result_title");
		Scaleform.GFx.Value contentsText = popupValue.GetMember("result_text");
		Scaleform.GFx.Value buttonText = popupValue.GetMember("confirm").GetMember("yes_text");

		contentsValue.SetText(locData.GetString(2490) + " " + GameContext.GetInstance.StageNum.ToString());
		if(unlockMode == UNLOCK_MODE.HELL)
		{
			contentsText.SetText(locData.GetString(3063));
			popupValue.GetMember("UnlockName_txt").SetText(locData.GetString(3055));
			popupValue.GetMember("ModeImg").GotoAndStop(2);
		}
		else if(unlockMode == UNLOCK_MODE.ENDLESS)
		{
			contentsText.SetText(locData.GetString(3064));
			popupValue.GetMember("UnlockName_txt").SetText(locData.GetString(3056));
			popupValue.GetMember("ModeImg").GotoAndStop(3);
		}

		buttonText.SetText(locData.GetString(2608));
	}

	/// <summary>
	/// Returns only the increase over the stage's best saved grade. Saved grades 1 to 3 are normal
	/// and 4 to 6 are Hell, so a saved 5 reads row 1, column 2. Core HP percent decides stars:
	/// exactly 100 gives 3, 50 to 99 gives 2, anything lower gives 1. For example, stage 4 in
	/// normal mode with saved grade 1 and full HP gives 35 - 15 = 20 crystals; a result below the
	/// saved grade goes negative and is clamped to 0.
	/// </summary>
	int CalculateRewardCrystal(out int rewardGrade)
	{
		GameContext gameContext = GameContext.GetInstance;
		CorePool corePool = CorePool.GetInstance;

		int currStarCnt = gameContext.gameData.GetClearResultStarCnt(gameContext.StageNum);
		float hpRatio = corePool.GetMainCoreListCurrentTotalHP() / (float)corePool.MainCorestoalMaxHP;

		// Truncation makes 99.9% HP count as 99, which earns only 2 stars.
		int risultHpRatio = (int)(hpRatio * 100.0f);
		int[,] rewards = new int[2, 4] { { 0, 0, 0, 0 }, { 0, 0, 0, 0 } };

		int stageNum = gameContext.StageNum;

		rewards[0, 0] = 0;
		rewards[0, 1] = GetCrystalReward(stageNum, 1);
		rewards[0, 2] = GetCrystalReward(stageNum, 2);
		rewards[0, 3] = GetCrystalReward(stageNum, 3);

		rewards[1, 0] = 0;
		rewards[1, 1] = GetCrystalReward(stageNum, 4);
		rewards[1, 2] = GetCrystalReward(stageNum, 5);
		rewards[1, 3] = GetCrystalReward(stageNum, 6);

		int isHell = currStarCnt > 3 ? 1 : 0;
		currStarCnt = currStarCnt > 3 ? currStarCnt - 3 : currStarCnt;
		int reward = 0;

		if (gameContext.gameData.StageMode == STAGEMODE.HELL)
		{
			gameContext.gameData.HellClear(gameContext.StageNum);
		}

		if (risultHpRatio == 100)
		{
			starCnt = 3;
			if (gameContext.gameData.StageMode == STAGEMODE.HELL)
			{
				gameContext.gameData.PrefectClear(gameContext.StageNum);
			}

			// The row comes from casting StageMode to int, so only mode values 0 and 1 index the
			// two-row table.
			reward = rewards[(int)(gameContext.gameData.StageMode), 3] - rewards[isHell, currStarCnt];
			rewardGrade = gameContext.gameData.StageMode == STAGEMODE.HELL ? 6 : 3;
		}
		else if (50 <= risultHpRatio && risultHpRatio <= 99)
		{
			starCnt = 2;
			
			reward = rewards[(int)(gameContext.gameData.StageMode), 2] - rewards[isHell, currStarCnt];
			rewardGrade = gameContext.gameData.StageMode == STAGEMODE.HELL ? 5 : 2;
		}
		else 
		{
			starCnt = 1;
			
			reward = rewards[(int)(gameContext.gameData.StageMode), 1] - rewards[isHell, currStarCnt];
			rewardGrade = gameContext.gameData.StageMode == STAGEMODE.HELL ? 4 : 1;
		}

		if(reward < 0)
		{
			reward = 0;
		}

		return reward;
	}

	/// <summary>
	/// Rows group stages in threes: stages 1 to 3 use row 0 and stage 20 uses row 6, while stages
	/// above 20 use row 1. Columns 0 to 2 hold the normal 1 to 3 star rewards and columns 3 to 5
	/// the Hell ones, so starCnt must be 1 to 6.
	/// </summary>
	int GetCrystalReward(int stage, int starCnt)
	{
		int[,] rewards = new int[7, 6] { { 10, 20, 30, 40, 50, 60 }, { 15, 25, 35, 50, 60, 70 }, { 20, 30, 40, 60, 70, 80 },
			                             { 25, 35, 45, 70, 80, 90 }, { 30, 40, 50, 80, 90, 100 }, { 35, 45, 55, 90, 100, 110 }, 
			                             { 40, 50, 60, 100, 110, 120 } };

		int stageRow;
		if(stage <= 20)
		{
			stageRow = (stage - 1) / 3;
		}
		else
		{
			stageRow = 1;
		}

		return rewards[stageRow, starCnt-1];
	}

	/// <summary>
	/// Joins the localized strings for the given ids, each followed by a space, so two ids give
	/// both strings with a trailing space.
	/// </summary>
	string GetCompoundStr(params int[] arguments)
	{
		LocalizedStringData locData = GameContext.GetInstance.localizedStringData;
		string retVal = string.Empty;
		for(int i = 0; i < arguments.Length; ++i)
		{
			retVal += locData.GetString(arguments[i]);
			retVal += " ";
		}

		return retVal;
	}

	/// <summary>
	/// Polls the popup flags each frame; the one-time review check is switched off before
	/// ShowReview creates the popup.
	/// </summary>
	public override void Update()
	{
		if (showReviewPopup)
        {
            checkUserWillingToReview = false;
			ShowReview();
		}

		if (makeThemeOpenPopup)
			ShowThemePopup();
	}

	/// <summary>
	/// After 0.3 seconds, keeps only the submissions cleared now but not before; if none remain, no
	/// popup opens. Otherwise the result timeline is paused until the popup's OnClickON resumes it.
	/// </summary>
	System.Collections.IEnumerator OpenSubMissionPopup(bool[] smSuccess)
	{
		yield return new WaitForSeconds(0.3f);
		
		SubMissionEventCollector collector =  GameAssetManagers.GetInstance.subMissionEventCollector;
		
		// If the collector is gone by now, the flags from the callback are used unchanged.
		if(collector != null)
		{
			for (int i = 0; i < 3; ++i)
			{
				if (smSuccess[i] && !collector.IsClearedBefore(i)) smSuccess[i] = true;
				else smSuccess[i] = false;
			}
		}

		if (smSuccess[0] == false && smSuccess[1] == false && smSuccess[2] == false) {} else
		{
			UI_Scene_SMPopup smpopup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_SMPOPUP, false) as UI_Scene_SMPopup;
			
			if (smpopup != null)
			{
				smpopup.SetSubMissionContents(smSuccess[0], smSuccess[1], smSuccess[2]);
				smpopup.OnClickON += ResultResume;
				ResultPause();
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Stops on pauseFrame; ResultResume plays on from that same frame.
	/// </summary>
	public void ResultPause()
	{
		gameResult.GotoAndStop(pauseFrame);
	}
	
	public void ResultResume()
	{
		gameResult.GotoAndPlay(pauseFrame);
	}

	/// <summary>
	/// Called when the result animation ends; shows and animates the exclamation mark on the
	/// special upgrade button when a card reward can be given.
	/// </summary>
	public void OnAniEnd()
	{
		bool isCanCardReward = GameAssetManagers.GetInstance.subMissionEventCollector.CanCardRewardBeGiven();

		if(isCanCardReward)
		{
			Scaleform.GFx.Value layoutValue = gameResult.GetMember("Layout_complete");
			Scaleform.GFx.Value specialUpgradeValue = layoutValue.GetMember("btnSU");
			Scaleform.GFx.Value exclamationValue = specialUpgradeValue.GetMember("exclamation");
			exclamationValue.visible = true;
			exclamationValue.CallAS3("CardExani");
		}
	}
}
