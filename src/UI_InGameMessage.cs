/*
 * Runs the tutorial, tip and special popups of a Scaleform movie that sits over the battlefield
 * HUD. The Flash side calls the OnRegister callbacks to hand over clip references. Game code then
 * fills in text or picks an image frame and shows a popup, and the popup's OK or Cancel handlers
 * close it and give control back. Showing a popup dims the HUD with a black background and blocks
 * HUD input; the close paths resume game time and either restore input or advance the tutorial.
 * For tips, the image setters pick the close handler that OnOK_TipClicked will run and bind the
 * back key to it, so a setter has to run before the player can dismiss a tip.
 */
using System.Collections;
using Scaleform;
using Scaleform.GFx;
using System.Collections.Generic;

public class UI_InGameMessage : Movie
{
	// Game object flash hierarchy
	Value clip_tutorial = null;
	Value clip_tutorialExit = null;
    Value clip_tutorialTip = null;
    Value clip_tutorialSpecial = null;
    Value clip_tutorialImage = null;
    Value clip_tutorialImage_Enemy = null;
    Value clip_tutorialImage_Tower = null;
    /// <summary>
    /// Set to true only by the three tip image setters and back to false only in TipClipOff, so it
    /// tracks open tips, not the tutorial or special popups.
    /// </summary>
    private bool isModalMessageEnabled = false;

    public static bool IsModalMessageEnabled
    {
        get
        {
            // The `as` cast yields null when the broker has no such movie or it is of another
            // type, and the property then reports false.
            UI_InGameMessage ingameMessageUI = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TUTORIAL) as UI_InGameMessage;
            if (ingameMessageUI != null)
            {
                return ingameMessageUI.isModalMessageEnabled;
            }
            else
            {
                return false;
            }
        }
    }

	public UI_InGameMessage( SFManager sfmgr , SFMovieCreationParams cp ) : base(sfmgr, cp) { }

	//#######################################
	// Register all object-flash annotation
    //#######################################

	public void OnRegisterTutorialCallback(Value flashValue)    // tutorial
	{
		this.clip_tutorial = flashValue;
	}
	public void DisplayTutorial()
	{
        // clip_tutorial stays null until Flash calls OnRegisterTutorialCallback; until then
        // nothing is shown and HUD input is left enabled.
        if (this.clip_tutorial != null)
        {
            this.clip_tutorial.visible = true;

            UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;

            // The close handlers undo this with the same call, passing false as the second
            // argument.
            ingameHUD.VisibleBlackBG(true,true);

            BlockHUDInput();
        }
   	}
	
    /// <summary>
    /// Unlike DisplayTutorial there is no null check, so OnRegisterTutorialCallback must have run
    /// before this is called.
    /// </summary>
    public void SetTextTutorial(string Title, string Subject)
    {
        this.clip_tutorial.GetMember("TutorialTitle").SetText(Title);
        this.clip_tutorial.GetMember("TutorialEx").SetText(Subject);

        // The back key acts like OK here. OnOK_tutorialClicked and OnCancel_tutorialClicked call
        // BackToPreviousInputEvent first to undo this binding.
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(OnOK_tutorialClicked));
    }

    public void OnOK_tutorialClicked()
    {
        // Runs first so the back key no longer points at this handler, whether the player pressed
        // OK or the back key.
        GameContext.GetInstance.inputHandler.BackToPreviousInputEvent();

        GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;
        TutorialEventControl event_tutorial = GameAssetManagers.GetInstance.EventTutorial;

        GameContext.GetInstance.gameData.ResumeGameTime();

        // With uninterruptMessage set, the popup and black background stay as they are and only
        // the tutorial is told to advance. Neither branch re-enables HUD input, unlike
        // OnCancel_tutorialClicked.
        if (event_tutorial.uninterruptMessage)
        {
            event_tutorial.ProceedNextTutorial = true;
        }
        else
        {
            this.clip_tutorial.visible = false;

            UI_Scene_BattleField ingameHUD_BF = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
            ingameHUD_BF.VisibleBlackBG(true, false);
            event_tutorial.ProceedNextTutorial = true;
        }
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
    }

    /// <summary>
    /// Closes the popup without setting ProceedNextTutorial, so the tutorial does not advance. It
    /// also restores the pause button, HUD input and ingameUI input, and turns off the glow.
    /// </summary>
    public void OnCancel_tutorialClicked()
    {
        GameContext.GetInstance.inputHandler.BackToPreviousInputEvent();

		this.clip_tutorial.visible = false;
		GameContext.GetInstance.gameData.ResumeGameTime();
        GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;

        UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        ingameHUD.VisibleBlackBG(true, false);

        ingameHUD.clickablePause = true;
        ingameHUD.SetInputEnable(true);
        ingameHUD.DisableGlow();
        GameAssetManagers.GetInstance.ingameUI.enableInput = true;
    }

    //텝의 경우 Value와 img의 값 : UI_InGameMessage에서 "Tip_img","img07","img08" 총 3개의 인스턴스가 있고, [0],[1],[2]의 각각 다른 경우에 상황에 맞는 인스턴스에 이미지가 출력된다.
    public void OnRegisterTutorial_TipCallback(Value flashValue)    // tutorial
    {
        // The tip clip must arrive before its three children are looked up, because TipClipOff and
        // the image setters use all three without null checks.
        this.clip_tutorialTip = flashValue;
        clip_tutorialImage = clip_tutorialTip.GetMember("Tip_img");
        clip_tutorialImage_Enemy = clip_tutorialTip.GetMember("img07");
        clip_tutorialImage_Tower = clip_tutorialTip.GetMember("img08");
    }

    /// <summary>
    /// With frontBackGroundOn false the HUD is not dimmed, but its input is still blocked.
    /// </summary>
    public void DisplayTutorial_Tip(bool frontBackGroundOn = true)
    {
        this.clip_tutorialTip.visible = true;

        UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        if (frontBackGroundOn)
        {
            ingameHUD.VisibleBlackBG(true, true);    
        }

        BlockHUDInput();
    }

    public void SetTextTutorial_Tip(string Title, string Subject)
    {
        this.clip_tutorialTip.GetMember("TutorialEx_Tip").SetText(Subject);
        this.clip_tutorialTip.GetMember("TutorialTitle_Tip").SetText(Title);
    }
    //이미지의 경우 value와 img의 값, UI_InGameMessage에서 Tip_img 라는 명칭으로 image instance가 생성됨
    public void OnRegisterTutorial_exitCallback(Value flashValue)    // tutorial
    {
        this.clip_tutorialExit = flashValue;
    }

    public delegate void CALLBACK_TUTORIALMSGBOX();
    /// <summary>
    /// Holds the close handler chosen by the last image setter; OnRemoveMovie clears it. While it
    /// is null, OnOK_TipClicked only unbinds the back key and the tip stays open.
    /// </summary>
    private CALLBACK_TUTORIALMSGBOX onTipClicked = null;

    //튜토리얼일 떄는 아래 메소드들이 다른 플래그를 가지고 tip 종료가 일어난다.
    private void OnBasicTutorialTipClicked()
    {
        GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;
        TutorialEventControl event_tutorial = GameAssetManagers.GetInstance.EventTutorial;

        TipClipOff();
        GameContext.GetInstance.gameData.ResumeGameTime();
        event_tutorial.ProceedNextTutorial = true;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
    }

    /// <summary>
    /// Example: with ids 5 and 9 queued, the tip closes, time resumes, 5 is dequeued and passed to
    /// SetToolTip, and since one id remains the enemy tooltip stays on. With only 5 queued the
    /// count drops to 0 and TurnOffEnemyToolTip runs.
    /// </summary>
    private void OnToolTip_Enemy_Clicked()
    {
        GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;
        TutorialEventControl event_tutorial = GameAssetManagers.GetInstance.EventTutorial;
        TipClipOff();
        Queue<int> newList = GameContext.GetInstance.gameData.GetNewUnitList();
		if (newList.Count > 0) {
        GameContext.GetInstance.gameData.ResumeGameTime();
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
            event_tutorial.SetToolTip(TOOL_TIP_TYPE.ENEMY, newList.Dequeue());
            if (newList.Count == 0)
            {
                UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
                if (ingameHUD != null)
                {
                    ingameHUD.TurnOffEnemyToolTip();
                }
            }
        }
        else
        {
            GameContext.GetInstance.gameData.ResumeGameTime();
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        }
    }

    /// <summary>
    /// Works like OnToolTip_Enemy_Clicked but uses the tower list, the TOWER type and
    /// TurnOffTowerToolTip.
    /// </summary>
    private void OnToolTip_TowerClicked()
    {
        GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;
        TutorialEventControl event_tutorial = GameAssetManagers.GetInstance.EventTutorial;
        TipClipOff();
        Queue<int> newList = GameContext.GetInstance.gameData.GetNewTowerList();
		if (newList.Count > 0) {
        GameContext.GetInstance.gameData.ResumeGameTime();
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
            event_tutorial.SetToolTip(TOOL_TIP_TYPE.TOWER, newList.Dequeue());
            if (newList.Count == 0)
            {
                UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
                if (ingameHUD != null)
                {
                    ingameHUD.TurnOffTowerToolTip();
                }
            }
        }
        else
        {
            GameContext.GetInstance.gameData.ResumeGameTime();
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        }
    }

    public void OnOK_TipClicked()
    {
        // Unbinds the back key before the handler runs, so the handler sees the input binding that
        // was active before the tip.
        GameContext.GetInstance.inputHandler.BackToPreviousInputEvent();
        if (this.onTipClicked != null)
        {
            this.onTipClicked();
        }
    }

    //OnCancel_TipClicked 유,무 : tip 인터페이스에 CANCEL 버튼이 없음으로 OnCancel_TipClicked 메소드는 생성되지 않는다.

    public void TipClipOff()
    {
        // All three images are hidden no matter which one was showing, so the next setter starts
        // from a clean state.
        clip_tutorialImage.visible = false;
        clip_tutorialImage_Enemy.visible = false;
        clip_tutorialImage_Tower.visible = false;
        this.clip_tutorialTip.visible = false;

        UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        ingameHUD.SetInputEnable(true);
        ingameHUD.clickablePause = true;
        GameAssetManagers.GetInstance.ingameUI.enableInput = true;
        // While the tutorial keeps a UI glow on, the black background is left as it is.
        if (!GameAssetManagers.GetInstance.EventTutorial.isUIGlowingOn)
        {
            ingameHUD.VisibleBlackBG(true, false);
            ingameHUD.VisibleBlackBG(false, false);   //이벤트가 끌나고, Input만 가능할 때 해상도가 바뀌면 인풋이 다시 막힘
        }
        
        // This is the only place the modal flag is cleared, so IsModalMessageEnabled stays true
        // until a tip close path calls TipClipOff.
        this.isModalMessageEnabled = false;
    }

    /// <summary>
    /// Example: Settutorial_TipImage(3) hides the enemy and tower images, stops Tip_img on frame 3
    /// and makes OK run OnBasicTutorialTipClicked.
    /// </summary>
    public void Settutorial_TipImage(int frame)
    {
        clip_tutorialImage_Enemy.visible = false;

        clip_tutorialImage_Tower.visible = false;

        clip_tutorialImage.visible = true;
        clip_tutorialImage.GotoAndStop(frame);
        // Each setter replaces the delegate, so whichever setter ran last decides how the tip
        // closes.
        this.onTipClicked = new CALLBACK_TUTORIALMSGBOX(this.OnBasicTutorialTipClicked);

        this.isModalMessageEnabled = true;
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(OnOK_TipClicked));
    }

    /// <summary>
    /// Same pattern as Settutorial_TipImage, but it shows img07 and routes OK to the enemy tooltip
    /// handler.
    /// </summary>
    public void Settutorial_EnemyImage(int frame)
    {
        clip_tutorialImage.visible = false;

        clip_tutorialImage_Tower.visible = false;

        clip_tutorialImage_Enemy.visible = true;
        clip_tutorialImage_Enemy.GotoAndStop(frame);

        this.onTipClicked = new CALLBACK_TUTORIALMSGBOX(this.OnToolTip_Enemy_Clicked);

        this.isModalMessageEnabled = true;
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(OnOK_TipClicked));
    }

    /// <summary>
    /// Same pattern again with img08, routing OK to the tower tooltip handler.
    /// </summary>
    public void SetTutorial_TowerImage(int frame)
    {
        clip_tutorialImage.visible = false;

        clip_tutorialImage_Enemy.visible = false;

        clip_tutorialImage_Tower.visible = true;
        clip_tutorialImage_Tower.GotoAndStop(frame);

        this.onTipClicked = new CALLBACK_TUTORIALMSGBOX(this.OnToolTip_TowerClicked);

        this.isModalMessageEnabled = true;
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(OnOK_TipClicked));
    }

    public void OnRegisterTutorial_SUCallback(Value flashValue)    // tutorial
    {
        this.clip_tutorialSpecial = flashValue;
    }
    /// <summary>
    /// The special clip must already be registered through OnRegisterTutorial_SUCallback; the clip
    /// from the argument is not used.
    /// </summary>
    public void DisplayTutorial_Special(Value flashValue)
    {
        this.clip_tutorialSpecial.visible = true;

        UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;

        ingameHUD.VisibleBlackBG(true, true);

        BlockHUDInput();
    }

    public void SetTextTutorial_Special(string Title, string Subject)
    {
        this.clip_tutorialSpecial.GetMember("TutorialTitle_SU").SetText(Title);
        this.clip_tutorialSpecial.GetMember("TutorialEx_SU").SetText(Subject);

    }

    /// <summary>
    /// Only resumes game time; the special clip's visibility and HUD input are not changed here.
    /// </summary>
    public void OnOK_SUClicked()
    {
        GameContext.GetInstance.gameData.ResumeGameTime();
    }

    public void OnRegisterTutorial_BGCallback(Value flashvalue)
    {
        
    }

    /// <summary>
    /// Used by the three Display methods. TipClipOff and OnCancel_tutorialClicked set the same
    /// three values back to enabled.
    /// </summary>
    private void BlockHUDInput()
    {
        UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        ingameHUD.clickablePause = false;
        ingameHUD.SetInputEnable(false);
        GameAssetManagers.GetInstance.ingameUI.enableInput = false;
    }

    /// <summary>
    /// Drops every clip reference and the tip callback. After this, DisplayTutorial does nothing
    /// and OnOK_TipClicked only unbinds the back key, until Flash registers the clips again.
    /// </summary>
    public override void OnRemoveMovie()
    {
        if (this.clip_tutorial != null)
        {
            this.clip_tutorial = null;
        }
        if (this.clip_tutorialExit != null)
        {
            this.clip_tutorialExit = null;
        }
        if (this.clip_tutorialTip != null)
        {
            this.clip_tutorialTip = null;
        }
        if (this.clip_tutorialSpecial != null)
        {
            this.clip_tutorialSpecial = null;
        }

        if (this.clip_tutorialImage != null)
        {
            this.clip_tutorialImage = null;
        }
        if (this.clip_tutorialImage_Enemy != null)
        {
            this.clip_tutorialImage_Enemy = null;
        }
        if (this.clip_tutorialImage_Tower != null)
        {
            this.clip_tutorialImage_Tower = null;
        }

        onTipClicked = null;
    }
}
