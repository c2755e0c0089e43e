/*
 * Drives the Scaleform theme select screen. Flash registers its root through
 * OnRegisterThemeStageCallback, which stores it, fills in the localized text and hides the theme 2
 * elements while theme 2 is locked. The left and right buttons cycle selectTheme and update the
 * name and lock visuals. Choosing a theme either opens an unlock popup or records a starting stage
 * and moves to stage select. themeSelect, themeName and themeInfoStr must be set by that callback
 * before any button handler runs, and OnRemoveMovie drops them.
 */
using UnityEngine;
using System.Collections;
using Scaleform;
using Scaleform.GFx;
using System.Collections.Generic;

public class UI_Scene_ThemeSelect : Movie  
{
	/// <summary>
	/// Cycling only reaches themes 1 and 2; theme 3 is handled only if Flash passes 3 to
	/// OnStageselectMovieclipMove.
	/// </summary>
	private const int totalTheme = 2;

	private const int UNLOCK = 1;
	private const int LOCK = 2;

	private float startPosX = 0f;

	private bool cleared_2theme = false;
	private bool cleared_3theme = false;

	private Value themeName = null;
	private Value themeInfoStr = null;
	private Value themeSelect = null;
	/// <summary>
	/// Ranges from 1 to totalTheme.
	/// </summary>
	private int selectTheme = 1;	

	public UI_Scene_ThemeSelect(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(btnarrow_clicked));
	}

	public override void OnRemoveMovie()
	{			
		themeName = null;
		themeInfoStr = null;

		themeSelect = null;
	}
	
	void Start ()
	{
	}

	public void OnRegisterThemeStageCallback(Value flashValue)
	{		
		themeSelect = flashValue;

		SetLocalString(flashValue);

		GameContext gameContext = GameContext.GetInstance;

		List<int> clearList = gameContext.gameData.GetModeClearInfoList();
		int[] modeClearList = clearList.ToArray();
		cleared_2theme = gameContext.gameData.GetTheme2_Unlocked();

		if (!cleared_2theme)
		{
			Value stageSelectUI = flashValue.GetMember("stageSelectGO");

			stageSelectUI.GetMember("StageImg_2").visible = false;	
			stageSelectUI.GetMember("crystal_lock1").visible = false;
		}		
	}

	/// <summary>
	/// Wraps around: from 1, left gives 0, which becomes 2. In OnClickRightButton, 2 becomes 3,
	/// which becomes 1.
	/// </summary>
	public void OnClickLeftButton()
	{
		--selectTheme;
		if (selectTheme < 1) selectTheme = totalTheme;

		if (selectTheme == 1)
		{
			VisibleThemeUnlockInfo(false);
			VisibleCrystalLockInfo(false);
		}
		else
		{
			VisibleThemeUnlockInfo(true);
			VisibleCrystalLockInfo(true);
		}

		SetThemeName(selectTheme);
	}

	public void OnClickRightButton()
	{
		++selectTheme;
		if (selectTheme > totalTheme) selectTheme = 1;

		if (selectTheme == 1)
		{
			VisibleThemeUnlockInfo(false);
			VisibleCrystalLockInfo(false);
		}
		else
		{
			VisibleThemeUnlockInfo(true);
			VisibleCrystalLockInfo(true);
		}

		SetThemeName(selectTheme);
	}

	/// <summary>
	/// themeNum comes from Flash, and theme 1 has no lock. For a locked theme, the popup is started
	/// and the method returns without changing scene.
	/// </summary>
	public void OnStageselectMovieclipMove(int themeNum)
	{
		GameContext gameContext = GameContext.GetInstance;

		if (themeNum == 1)
		{
		}		
		else if (themeNum == 2)
		{
			if (!cleared_2theme)
			{				
				CoroutineHandler.Start_Coroutine(OpenThemeBuyReqPopup());				
				return;
			}			
		}
		else if (themeNum == 3)
		{
			if (!cleared_3theme)
			{
				CoroutineHandler.Start_Coroutine(OpenThemeBuyReqPopup());
				return;
			}
		}
		
		// Indexed directly by the theme number, with slot 0 as padding: theme 1 gives stage 1,
		// theme 2 gives 21 and theme 3 gives 29. A number above 3 throws.
		int[] stageIndex = { 0, 1, 21, 29 };

		gameContext.lastSelectedStage = stageIndex[themeNum];
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(
		   EffectSoundPlayer.UI_SOUND.OK, true);
		gameContext.sceneMover.ChangeEmptySWFScene(
			SWF_UI_Broker.SWF_THEMESELECT,
			SWF_UI_Broker.SWF_STAGESELECT);		
	}

	/// <summary>
	/// Waits 0.3 seconds, creates the popup, subscribes both handlers and dims the screen behind
	/// it.
	/// </summary>
	IEnumerator OpenThemeBuyReqPopup()
	{				
		yield return new WaitForSeconds(0.3f);

		UI_Scene_ThemeUnlockPopup themePopup = 
			SWF_UI_Broker.GetInstance.CreateSWF_UI(
				SWF_UI_Broker.SWF_THEME_UNLOCK_POPUP, false) 
					as UI_Scene_ThemeUnlockPopup;

		themePopup.OnClickON += new UI_Scene_ThemeUnlockPopup.dele_OnClickBtn(OnClickYesPopup);
		themePopup.OnClickCancel += new UI_Scene_ThemeUnlockPopup.dele_OnClickBtn(OnClickCancelPopup);
		VisibleBlackScreen(true);
		yield return null;
	}

	public void OnClickYesPopup()
	{
		VisibleBlackScreen(false);
		// UnlockTheme(2) only hides this screen's lock icon and sets cleared_2theme.
		UnlockTheme(2);		
	}

	public void OnClickCancelPopup()
	{
		VisibleBlackScreen(false);
		// Cancel points the back key at the main menu again; the Yes path does not re-set it here.
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(btnarrow_clicked));
	}

	public void VisibleBlackScreen(bool visible)
	{
		if (visible)
		{
			themeSelect.CallAS3("CreateBlackScreen");
		}
		else
		{
			themeSelect.CallAS3("RemoveBlackScreen");
		}
	}
	
	public void SetBackKeyEvent()
	{
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(btnarrow_clicked));
	}

	private void UnlockTheme(int themeNum)
	{
		if (themeNum == 2)
		{
			Value stageSelectUI = themeSelect.GetMember("stageSelectGO");		
			stageSelectUI.GetMember("crystal_lock1").visible = false;

			cleared_2theme = true;
		}		
	}

	public void btnarrow_clicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(
			EffectSoundPlayer.UI_SOUND.OK, true);

		GameContext.GetInstance.sceneMover.ChangeEmptySWFScene(
			SWF_UI_Broker.SWF_THEMESELECT,
			SWF_UI_Broker.SWF_MAINMENU);
		// Also removes the check-button overlay if it is open.
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(
			SWF_UI_Broker.SWF_CHECKBUTTON);
	}

	private void SetLocalString(Value flashValue)
	{	
		LocalizedStringData localizedStringData = GameContext.GetInstance.localizedStringData;

		// The title text is set once and not kept.
		Value titleText = flashValue.GetMember("Title_layout").GetMember("title1").GetMember("Text_ThemeStage");
		titleText.SetText(localizedStringData.GetString(2516));

		this.themeName = flashValue.GetMember("stage_name");
		this.themeName.SetText(localizedStringData.GetString(2660));

		themeInfoStr = flashValue.GetMember("Info_txt");
		themeInfoStr.SetText(localizedStringData.GetString(3059));					
	}
	
	/// <summary>
	/// Indexed by theme number like stageIndex, with slot 0 as padding.
	/// </summary>
	private void SetThemeName(int themeNum)
	{
		int[] stringNum = { 0, 2660, 2661, 2662 };

		LocalizedStringData localizedStringData = GameContext.GetInstance.localizedStringData;
		themeName.SetText(localizedStringData.GetString(stringNum[themeNum]));
	}

	private void VisibleThemeUnlockInfo(bool visible)
	{		
		themeInfoStr.visible = false;	
	}

	/// <summary>
	/// The lock icon shows only while theme 2 is still locked and visible is true.
	/// </summary>
	private void VisibleCrystalLockInfo(bool visible)
	{
		Value stageSelectUI = themeSelect.GetMember("stageSelectGO");

		if (cleared_2theme)
			stageSelectUI.GetMember("crystal_lock1").visible = false;
		else
			stageSelectUI.GetMember("crystal_lock1").visible = visible;
	}
}
