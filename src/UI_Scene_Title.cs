/*
 * Runs the title screen. When the Flash title animation ends, it sets the localized text, queues
 * the notice popup when enabled and hooks the back key to an exit confirmation. A tap goes to
 * OnScreen, which runs the guest-login checks and then MoveToMainmenu; that method switches to the
 * loading screen and starts FactoryLoader. showingNoticePopup, showingExitPopup and QuitProcessing
 * block the back key and tap handlers so that popups and quitting are not interrupted. Update
 * shows the notice list once, on the frame after shownotice is set.
 */
using UnityEngine;
using System.Collections;
using Scaleform;
using Scaleform.GFx;
using System.Collections.Generic;

public class UI_Scene_Title : Movie
{
	static public uint MAXSTAR = 0x00000001;
    static public uint STAGELOCK = 0x00000002;

    static public uint CURRENTSTAR = 0;

	private GameContext gc;
	protected Value movie_MainMenu;
	private bool shownotice;
	private bool showingNoticePopup;
	private bool showingExitPopup;

	private UI_Scene_CheckButton noticePopup;
	private bool QuitProcessing;

	public UI_Scene_Title(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		SetFocus(true);
		gc = GameContext.GetInstance;

		// If the scene object with this name exists, a ComponentSwitch flag decides whether to
		// connect through the wrapper or destroy the object.
		GameObject galrarexWorker = GameObject.Find("galrarexWorker");

		if (galrarexWorker != null)
		{
			if (ComponentSwitch.c2sHub)			
				GalrarexWrapper.ConnectGemeCenter();			
			else
				Object.DestroyObject(galrarexWorker);
		}
		
		// The back key does nothing until OnEndTitleAni hooks it.
		gc.inputHandler.ClearBackKeyEvent();
    }

	public override void OnRemoveMovie()
    {
		movie_MainMenu = null;
		
		noticePopup = null;
    }

    /// <summary>
    /// Ignored while the notice or exit popup is open. The method reuses an open check-button movie
    /// if there is one and disables the back key while the exit prompt is shown; cancelling removes
    /// the prompt and hooks the back key again.
    /// </summary>
    private void BackKeyEvent()
    {
        if (showingNoticePopup)
        {
            return;
        }
	
	if (showingExitPopup)	
	    return;

	UI_Scene_CheckButton _modal = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CHECKBUTTON) as UI_Scene_CheckButton;

	if (_modal == null)
	{
		_modal = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, false) as UI_Scene_CheckButton;
	}
	_modal.moreGameBtn = true;

	showingExitPopup = true;
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(null);
	string str = GameContext.GetInstance.localizedStringData.GetString(2505);
	_modal.SetCheckMsg(str, false, true);

        _modal.OnConfirm = () =>
        {
		// Sets QuitProcessing, which makes OnScreen ignore taps during the delay.
		DoQuitDelayed();
        };

        _modal.OnCancel = () =>
        {
            SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON);
			showingExitPopup = false;
            GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
            GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(BackKeyEvent));
        };
    }

	private void DoQuitDelayed()
	{
		QuitProcessing = true;
		CoroutineHandler.Start_Coroutine(QuitProcess_Coro());
	}

	/// <summary>
	/// Waits half a second before quitting.
	/// </summary>
	IEnumerator QuitProcess_Coro()
	{
		yield return new WaitForSeconds(0.5f);
		Application.Quit();
	}

	public void OnScreen()
	{
		if (showingExitPopup || QuitProcessing)
			return;

		// If a guest ID exists, the player goes to the menu. Without one, last player data with a
		// user name other than "Guest" also goes to the menu. Otherwise GuestLogin is called with
		// MoveToMainmenu and HandleDisconnectGuest as callbacks.
		if (!GameContext.GetInstance.gameData.GuestIDExists())
		{
			if (GameContext.GetInstance.gameData.LastPlayerDataExists() && !GameContext.GetInstance.gameData.UserName.Equals("Guest"))
			{
				Debug.Log("Guest ID And Last Player Data");
				MoveToMainmenu();
				return;
			}

			Debug.Log("No Guest ID");
			GalrarexWrapper.GuestLogin(MoveToMainmenu, HandleDisconnectGuest);
			return;
		}
		else
		{
			Debug.Log("TITLE : GUEST ID EXISTS");
			MoveToMainmenu();
			return;
		}
		
		MoveToMainmenu();
	}

	public void MoveToMainmenu()
	{
		// Does nothing while any check-button popup, such as the disconnect popup, is showing.
		bool isShowingPopup = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CHECKBUTTON) != null;
		if (isShowingPopup)
		{
			return;
		}

		GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
		gc.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_TITLE, SWF_UI_Broker.SWF_LOADING);

		FactoryLoader.InitializeFactoryLoader();
		
	}

	private void HandleDisconnectGuest()
	{
		CoroutineHandler.Start_Coroutine(ShowDisconnectPopup());
	}
		
	private void SetLocalString() 
	{
		LocalizedStringData localizedStringData = GameContext.GetInstance.localizedStringData;

        movie_MainMenu.GetMember("Tap_mc").GetMember("Screen_text").SetText(localizedStringData.GetString(2508));
		movie_MainMenu.GetMember("published").SetText(ComponentSwitch.CopyRight);
		movie_MainMenu.GetMember("version").SetText(ComponentSwitch.Version);		
	}

	public void OnRegisterThisCallback(Value flashValue)
	{
		movie_MainMenu = flashValue;

		int id = GameContext.GetInstance.gameData.GetLangType();
		
		if(id == 6 || id == 7)
			flashValue.CallAS3("TitleChinese");
		else
			flashValue.CallAS3("Titlekorea");
	}

	public void OnEndTitleAni(Value flashValue)
	{
		SetLocalString ();

        if (ComponentSwitch.GMSEnabled)
            shownotice = true;    
       
		gc.inputHandler.SetDelegateToBackKey(BackKeyEvent);
	}

	public override void Update()
	{
		base.Update();
		
		// The flag is cleared as soon as it is read, so the notice list is checked only once. The
		// back key goes to the popup's exit until OK restores BackKeyEvent.
		if(shownotice)
		{
			shownotice = false;
			List<GMSData.NoticeItem> noticeList = GameContext.GetInstance.gameData.GMS_GetNoticeList();
			if ( noticeList != null && noticeList.Count > 0)
			{
				noticePopup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, false) as UI_Scene_CheckButton;

                noticePopup.SetPopupMsgFromNotice(noticeList, true, false);

				noticePopup.OnOK += () =>
				{
					showingNoticePopup = false;
					GameContext.GetInstance.inputHandler.SetDelegateToBackKey(BackKeyEvent);

				};

				gc.inputHandler.SetDelegateToBackKey(noticePopup.OnOK_exitClicked);				
                showingNoticePopup = true;
			}
		}
	}

	IEnumerator ShowDisconnectPopup()
	{				
		yield return new WaitForSeconds(0.3f);

		UI_Scene_CheckButton disconnectPopup = 
			SWF_UI_Broker.GetInstance.CreateSWF_UI(
			SWF_UI_Broker.SWF_CHECKBUTTON, false) as UI_Scene_CheckButton;

		disconnectPopup.SetPopupMsgFromNum(3067, true, false);
		disconnectPopup.OnOK = ReleaseDisconnectPopup;

		yield return null;
	}

	/// <summary>
	/// OnOK is cleared before the movie is destroyed so that the popup keeps no handler.
	/// </summary>
	private void ReleaseDisconnectPopup()
	{
		Movie movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CHECKBUTTON);
		
		if(null != movie)
		{
			UI_Scene_CheckButton conButton = movie as UI_Scene_CheckButton;
			conButton.OnOK = null;		 
			sfMgr.DestroyMovie(conButton);			
		}
	}
}
