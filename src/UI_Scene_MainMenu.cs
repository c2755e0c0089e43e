/*
 * Runs the main menu. Construction reuses or creates the check-button popup movie, binds back to
 * the title scene, resets the time scale, runs the switch-controlled login, news banner and asset
 * log steps, and then offers gifts: a local first-play crystal gift, or the server's list. Flash
 * hands in the clips through OnRegisterMainMenuCallback and OnRegisterWarningCallback, and the
 * button handlers depend on those. Most handlers do nothing while the warning clip is visible or
 * activingPopup is set. Starting a game with a checkpoint shows the warning, and answering yes
 * deletes the checkpoint. Leaderboard access needs a login; otherwise Update builds a popup on the
 * next frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UI_Scene_MainMenu : Scaleform.GFx.Movie 
{	
	// static texts of assets
    private const string WELCOME = "Welcome! ";
	
	// swf clips
	private enum MenuClipType
	{
		/// <summary>
		/// These values index menuClip, whose length is 7, one slot per value.
		/// </summary>
		MAIN, RESUME, BACK, ACHIEVEMENT, LEADERBOARD, WELCOME, VERSION, // menu
	}
	
	// instances 
	private UI_Scene_CheckButton	checkButton;
	private CoroutineHandler		handler;
	/// <summary>
	/// showPopup is set by the leaderboard click and consumed by Update. activingPopup blocks most
	/// buttons until a popup callback or OnDeactivePopup clears it.
	/// </summary>
	private bool					showPopup;
	private bool					activingPopup;
	private Scaleform.GFx.Value		mainMenuClip;
	private Scaleform.GFx.Value		warningClip;
	private GameContext				gc;

    private Scaleform.GFx.Value[] menuClip = new Scaleform.GFx.Value[7];
	
	// constructor
	public UI_Scene_MainMenu(Scaleform.SFManager sfmgr,Scaleform.SFMovieCreationParams cp):base(sfmgr, cp)
	{
		// 인풋 초기화
		base.SetFocus(true);

        gc = GameContext.GetInstance;
        
		// Reuses a check-button movie that is already loaded and creates one only if none exists;
		// gift popups go through it.
		checkButton = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CHECKBUTTON) as UI_Scene_CheckButton;
		
		if(checkButton == null)
			checkButton	= SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON) as UI_Scene_CheckButton;
		
		this.SetMainMenuBackKeyEvent();

        Time.timeScale = 1.0f;

		// Auto login runs only when the hub switch is on and no session exists.
		if (ComponentSwitch.c2sHub && false == GalrarexWrapper.IsLoggedIn)
		{
		    GalrarexWrapper.AutoLogin(null, null);   
		}

		if(ComponentSwitch.c2sNewsbanner2)
		{
			GalrarexWrapper.NewsBanner2Show();
		}

        if (ComponentSwitch.GMSEnabled)
        {
            gc.gameData.GMS_SendAssetVarLog();
        }
		
		// The GMS server answers whether this is the player's first play: then the first-play gift,
		// else the server's gift list.
		CheckGiftList(gc.gameData.GMS_CheckFirstPlay());
	}
	public override void OnRemoveMovie()
    {
		checkButton	= null;
		mainMenuClip	= null;
		warningClip	= null;

        for (int i = 0; i < menuClip.Length; i++)
        {
            menuClip[i] = null;
        }
        menuClip = null;  
    }


    /// <summary>
    /// Polls once per second until logged in, then loads the server gift list and ends.
    /// </summary>
    private IEnumerator LoginStatusWatcher()
    {
        while (true)
        {
            if (GalrarexWrapper.IsLoggedIn == true)
            {
                this.CheckGiftListForNotFirstPlay();
                break;
            }

            yield return new WaitForSeconds(1);            
        }
    }

    /// <summary>
    /// Stops the stored coroutine if one exists and clears the reference.
    /// </summary>
    private void StopCoroutine()
    {
		if(handler != null)
		{
			handler.Stop();
			handler = null;
        }
    }


    public void CheckGiftListForNotFirstPlay()
    {
        this.CheckGiftList(false);
    }

	/// <summary>
	/// isFirst builds a local one-item list instead of querying the server. A null or empty list
	/// shows nothing. Otherwise the popup opens, activingPopup blocks the menu, and
	/// OnDeactiveCallback lets the popup's close clear that block.
	/// </summary>
	public void CheckGiftList(bool isFirst = false)
	{
        List<GMSData.GiftItem> list;
        
        if (isFirst)
            list = GiftCrystalFirstPlay(Convert.ToInt32(ComponentSwitch.InitCrystalPoint));
	    else
            list = GameContext.GetInstance.gameData.GMS_GetGiftList();

        Debug.Log("[Zentetro] gift Exists" + (list != null));
        if (list != null && list.Count > 0)
        {
            Debug.Log("[Zentetro] gift Count" + list.Count);
        }

        if (list != null && list.Count > 0)
        {
            
            checkButton.SetPopupMsgFromGift(list, true, false);
            activingPopup = true;
            checkButton.OnDeactiveCallback = this.OnDeactivePopup;
        }
    }

    /// <summary>
    /// Returns one gift with Index -1 and the given crystal count.
    /// </summary>
    private List<GMSData.GiftItem> GiftCrystalFirstPlay(int amount)
    {
        List<GMSData.GiftItem> myList = new List<GMSData.GiftItem>(1);

        GMSData.GiftItem item;
        item.Index = -1;
        item.comment = "First Play Gift";
        item.count = amount;

        myList.Add(item);
        
        return myList;
    }
	
	// automatic initializing delegate
	public void Main_StartGame_Clicked()
	{
		if(warningClip.visible)
			return;
		if(activingPopup)
			return;

		GalrarexWrapper.NewsBanner2Hide();
		
		if(gc.gameData.CheckpointAvailable() > 0)
			SWF_UI_Broker.GetInstance.SetMovieClipVisible(warningClip, true);
		else
		{
			this.StopCoroutine();
			this.GotoThemeSelect();
			
			// 강제로 스와프 새로 만들게 될수 있으니 해제한다음에 실행시켜야 함.
			checkButton = null;
			mainMenuClip = null;
			warningClip = null;
		}
	}
	
	/// <summary>
	/// Deletes and saves before leaving, so the discarded checkpoint does not come back.
	/// </summary>
	public void OnYes_warningClicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		gc.gameData.DeleteCheckpoint();		
		gc.gameData.Save();
		
		this.StopCoroutine();
		this.GotoThemeSelect();
	}
	
	public void OnNo_warningClicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);

		SWF_UI_Broker.GetInstance.SetMovieClipVisible(warningClip, false);
	}
	
	/// <summary>
	/// Removes the loading movie and stores the clips. With the hub switch on, achievements show
	/// only on iPhone, the leaderboard button shows, and the texts and welcome line are set. With
	/// it off, first-play crystals are granted when no save file exists. Both paths end by syncing
	/// the resume button.
	/// </summary>
	public void OnRegisterMainMenuCallback(Scaleform.GFx.Value movClip)
	{      
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_LOADING);

		mainMenuClip 					= 	movClip;

		var mainMenu					=	mainMenuClip.GetMember("mainMenu");
		var resume              		= 	mainMenu.GetMember("all_resume");
        Scaleform.GFx.Value btnLayout   =   movClip.GetMember("btnLayout");
        
		menuClip[(int)MenuClipType.MAIN] 		= mainMenuClip;
        menuClip[(int)MenuClipType.RESUME] 		= resume;

		if (ComponentSwitch.c2sHub)
		{
            menuClip[(int)MenuClipType.ACHIEVEMENT] = btnLayout.GetMember("BL").GetMember("mc_Achiement");
            menuClip[(int)MenuClipType.LEADERBOARD] = btnLayout.GetMember("BL").GetMember("mc_LeaderBoard");
            menuClip[(int)MenuClipType.WELCOME]     = btnLayout.GetMember("TR").GetMember("welcome");
			
			if( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				SWF_UI_Broker.GetInstance.SetMovieClipVisible(menuClip[(int)MenuClipType.ACHIEVEMENT], true);
			}
			else
			{
				SWF_UI_Broker.GetInstance.SetMovieClipVisible(menuClip[(int)MenuClipType.ACHIEVEMENT], false);
			}

			SWF_UI_Broker.GetInstance.SetMovieClipVisible(menuClip[(int)MenuClipType.LEADERBOARD], true);

			this.SetLocalString(movClip);

            menuClip[(int)MenuClipType.WELCOME].SetText(WELCOME + gc.gameData.UserName);
		}
		else
		{
			if(false == GameContext.GetInstance.gameData.IsExistSaveFile())
			{
				GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.FIRST_PLAY_CRYSTAL_GIVE, Convert.ToInt32(ComponentSwitch.InitCrystalPoint));
			}
		}
		
		this.CheckResumeData();
	}

    /// <summary>
    /// Toggles the resume button to match the checkpoint state and calls the AS3 reposition only
    /// when visibility actually changes, so repeated calls do not re-run it.
    /// </summary>
    public void CheckResumeData()
    {
        if (gc.gameData.CheckpointAvailable() > 0)
		{
		    if (menuClip[(int)MenuClipType.RESUME].visible == false)
			{
                menuClip[(int)MenuClipType.RESUME].visible = true;

                menuClip[(int)MenuClipType.MAIN].GetMember("mainMenu").CallAS3("Reposition_ResumeOn");
			}
		}
		else
		{
		    if (menuClip[(int)MenuClipType.RESUME].visible == true)
			{
                menuClip[(int)MenuClipType.RESUME].visible = false;

                menuClip[(int)MenuClipType.MAIN].GetMember("mainMenu").CallAS3("Reposition_ResumeOff");
			}
		}
    }


    public void SetUserName(string name)
    {
        // The WELCOME slot is filled only on the hub branch of OnRegisterMainMenuCallback.
        if (menuClip[(int)MenuClipType.WELCOME] != null)
        {
            menuClip[(int)MenuClipType.WELCOME].SetText(WELCOME + name);
		}
	}
	
	public void OnRegisterWarningCallback(Scaleform.GFx.Value movClip)
	{
		warningClip = movClip;

		LocalizedStringData local	=	GameContext.GetInstance.localizedStringData;
		
		movClip.GetMember("waring_title").SetText(":: Warning ::");
		movClip.GetMember("waring_text").SetText(local.GetString(1017));
		movClip.GetMember("yes").GetMember("yes_text").SetText(local.GetString((int)LOCALIZEDTABLE.BASE_YES));
		movClip.GetMember("no").GetMember("no_text").SetText(local.GetString((int)LOCALIZEDTABLE.BASE_NO));
	}

    public void On_GalrarexHub_Clicked()
    {
        if (warningClip.visible)
            return;
        if (activingPopup)
			return;

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        GalrarexWrapper.DashboardOpen();
    }
	
	/// <summary>
	/// Clears the references before removing this movie, then loads the checkpoint.
	/// </summary>
	public void Main_ResumeGame_Clicked()
	{
		if(warningClip.visible)
			return;		
		if(activingPopup)
			return;

        Debug.Log("Resum");

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
			GalrarexWrapper.NewsBanner2Hide();
		
		StopCoroutine();

		// 강제로 스와프 새로 만들게 될수 있으니 해제한다음에 실행시켜야 함.
		checkButton = null;
		mainMenuClip = null;
		warningClip = null;
		
		StopCoroutine();
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_MAINMENU);
		GameContext.GetInstance.gameData.LoadCheckpoint();
	}
	
	/// <summary>
	/// Hides the main menu clip and loads the upgrade scene additively; ShowMainMenu restores the
	/// clip. The banner is hidden before the popup check.
	/// </summary>
	public void Main_Upgrade_Clicked()
	{
		if(warningClip.visible)
			return;
		GalrarexWrapper.NewsBanner2Hide();
		if(activingPopup)
			return;

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        SWF_UI_Broker.GetInstance.SetMovieClipVisible(mainMenuClip, false);
        Application.LoadLevelAdditive("SpecialUpgrade_Scaleform");
	}
	
	public void Main_Option_Clicked()
	{
		if(warningClip.visible)
			return;
		GalrarexWrapper.NewsBanner2Hide();
		if(activingPopup)
			return;
		
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        SWF_UI_Broker.GetInstance.SetMovieClipVisible(mainMenuClip, false);
		Application.LoadLevelAdditive("Option_SF");
	}
	
	public void Main_Information_Clicked()
	{
		if(warningClip.visible)
			return;
		GalrarexWrapper.NewsBanner2Hide();
		if(activingPopup)
			return;

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        SWF_UI_Broker.GetInstance.SetMovieClipVisible(mainMenuClip, false);
		Application.LoadLevelAdditive("InfoMenu_SF");
	}
	
	public void On_Achiement_Clicked()
	{
        if (activingPopup)
            return;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

		GalrarexWrapper.ShowAchievementsUI();
	}
	
	/// <summary>
	/// Logged in, this goes straight to the leaderboard scene; otherwise Update shows a popup on
	/// the next frame.
	/// </summary>
	public void On_LeaderBoard_Clicked()
	{
		if(warningClip.visible)
			return;

		if(activingPopup)
			return;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		
		if( GalrarexWrapper.IsLoggedIn )
			gc.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_MAINMENU, SWF_UI_Broker.SWF_LEADERBOARD);
		else
			showPopup = true;
	}

    public void On_NoticeBTN_Clicked()
    {
        if (activingPopup)
            return;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

    private void GotoStageSelect()
	{
		GalrarexWrapper.NewsBanner2Hide();
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		
		gc.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_MAINMENU, SWF_UI_Broker.SWF_STAGESELECT);
	}
	
	private void GotoThemeSelect()
	{
		GalrarexWrapper.NewsBanner2Hide();
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		
		gc.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_MAINMENU, SWF_UI_Broker.SWF_THEMESELECT);
	}

    /// <summary>
    /// Undoes the hiding done by the additive-scene buttons and re-shows the banner and asset log
    /// when enabled.
    /// </summary>
    public void ShowMainMenu(bool visible)
    {
        SWF_UI_Broker.GetInstance.SetMovieClipVisible(mainMenuClip, visible);
		
		if(ComponentSwitch.c2sNewsbanner2)
			GalrarexWrapper.NewsBanner2Show();

        if (ComponentSwitch.GMSEnabled)
        {
            gc.gameData.GMS_SendAssetVarLog();
        }
    }
	
	public void SetMainMenuBackKeyEvent()
	{
		gc.inputHandler.SetDelegateToBackKey(BackKeyEvent);
	}
	
	/// <summary>
	/// Removes the check-button movie and clears the back key before switching to the title scene.
	/// </summary>
	private void BackKeyEvent()
	{
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON);
		GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
		gc.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_MAINMENU, SWF_UI_Broker.SWF_TITLE);
	}

	public void ResetLocalString()
	{
		this.SetLocalString(mainMenuClip);
	}

	private void SetLocalString(Scaleform.GFx.Value menuValue)
	{
		LocalizedStringData local	=	GameContext.GetInstance.localizedStringData;
		
		// The warning clip can still be unset when this runs from OnRegisterMainMenuCallback.
		if(warningClip != null)
		    warningClip.GetMember("waring_text").SetText(local.GetString(1017));
		
		menuValue.GetMember("mainMenu").GetMember("Title_layout").GetMember("title1").GetMember("Text_ENEMYINFORMATION").SetText(local.GetString(2401));
		
		menuValue.GetMember("mainMenu").GetMember("all_resume").GetMember("resumeGame_text").SetText(local.GetString(2498));
		menuValue.GetMember("mainMenu").GetMember("all02").GetMember("startGame_txt").SetText(local.GetString(2402));
		menuValue.GetMember("mainMenu").GetMember("all03").GetMember("SU_txt").SetText(local.GetString(2403));
		menuValue.GetMember("mainMenu").GetMember("all04").GetMember("information_text").SetText(local.GetString(2404));
		menuValue.GetMember("mainMenu").GetMember("all05").GetMember("option_txt").SetText(local.GetString(2405));
	}
    
    /// <summary>
    /// Builds the popup requested by On_LeaderBoard_Clicked. Confirm opens the dashboard, cancel
    /// only closes, and both destroy the popup and unblock the menu.
    /// </summary>
    public override void Update()
    {
        if (true == showPopup)
        {
            showPopup       = false;
            activingPopup   = true;

            UI_Scene_CheckButton qPopup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, true) as UI_Scene_CheckButton;
            if (qPopup != null)
            {
                qPopup.SetPopupMsgFromNum(2902, false, true);
                qPopup.OnConfirm    = () =>
                {
                    GalrarexWrapper.SetLoginCallback(null, null);
                    GalrarexWrapper.DashboardOpen();
                    sfMgr.DestroyMovie(qPopup);

                    activingPopup   = false;
                };
                qPopup.OnCancel     = () =>
                {
                    sfMgr.DestroyMovie(qPopup);
                    activingPopup   = false;
                };
            }
        }
    }

    /// <summary>
    /// Called when the gift popup closes; it unblocks the buttons and rebinds the main menu back
    /// key.
    /// </summary>
    public void OnDeactivePopup()
    {
        activingPopup = false;
        this.SetMainMenuBackKeyEvent();
    }
}
