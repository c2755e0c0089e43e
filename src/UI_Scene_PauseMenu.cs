/*
 * Runs the in-game pause menu movie. While open, it takes over the back key and in-game input,
 * fills its labels with localized text, opens help pages as additive scenes, and asks for
 * confirmation before restarting the stage or leaving for the main menu. Restart and quit clicks
 * only set makePopup and choose an init delegate; the next Update creates the check-button popup
 * and runs that delegate. The delegate closes the pause menu, pauses game time and wires the
 * popup's confirm and cancel actions.
 */
using UnityEngine;
using System.Collections.Generic;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_PauseMenu : Movie {
	private bool makePopup;
	private UI_Scene_CheckButton m_qPopup;
	private DelePopupInit PopupInit;
	private DelePopupInit PopupInitRestart_Q;
	private DelePopupInit PopupInitExitTitle_Q;

	/// <summary>
	/// Opening the menu turns off in-game input and routes the back key to resume. The popup init
	/// delegates are created once here and dropped in OnRemoveMovie.
	/// </summary>
	public UI_Scene_PauseMenu(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp) {
		bAdvanceWhenGamePaused = true;

		GameAssetManagers.GetInstance.ingameUI.enableInput = false;
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(Pause_ResumeGame_Clicked);

		valueDictionary = new Dictionary<string, Value>(1);

		PopupInitRestart_Q	= new DelePopupInit(PopupInitRestart);
		PopupInitExitTitle_Q	= new DelePopupInit(PopupInitExitTitle);
	}

	public void SetBackKeyEvent() {
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(Pause_ResumeGame_Clicked);
	}

	/// <summary>
	/// Labels are set only after the root movie is registered, because SetLocalString reads
	/// valueDictionary["Root"].
	/// </summary>
	public void OnRegisterPauseMenuCallback(Value flashValue) {
		RegisterRootMovie(flashValue);

		SetLocalString(1);
	}

	/// <summary>
	/// Closes the menu through the HUD toggle, gives the back key back to the HUD's option handler
	/// and turns in-game input on again.
	/// </summary>
	public void Pause_ResumeGame_Clicked() {
		UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		ingameHUD.TogglePauseMenu();

		// set back key event to default value
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(ingameHUD.OptionCliked_InGame);
		GameAssetManagers.GetInstance.ingameUI.enableInput = true;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

	/// <summary>
	/// Without a stage nothing happens. Otherwise game data is saved and a restart confirmation is
	/// queued for the next Update.
	/// </summary>
	public void Pause_StartGame_Clicked() {
		GameContext context = GameContext.GetInstance;

		CStageBase stage = context.stage;
		if (null == stage)
			return;

		makePopup = true;
		PopupInit = PopupInitRestart_Q;

		context.gameData.Save();
		FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_GAME_RESTART);
	}

	public void Pause_Quit_Clicked() {
		GameContext context = GameContext.GetInstance;
		makePopup = true;
		PopupInit = PopupInitExitTitle_Q;
	}

	/// <summary>
	/// Switches the labels to the help and option frame.
	/// </summary>
	public void OnClickedHelpOption(Value trash) {
		// multi lingual support
		SetLocalString(2);

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

	/// <summary>
	/// Hides this movie and loads the tower info scene on top. The HUD pause button stays off until
	/// SetMovieVisible(true) turns it back on.
	/// </summary>
	public void Pause_Help_TowerInformation_Clicked() {
		SetMovieVisible(false);
		Application.LoadLevelAdditive("TowerInfo_SF");

		UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		ingameHUD.clickablePause = false;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

	public void Pause_Help_EnemyInformation_Clicked() {
		SetMovieVisible(false);
		Application.LoadLevelAdditive("EnemyInfo_SF");

		UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		ingameHUD.clickablePause = false;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

	public void Pause_Help_Scenario_Clicked() {
		UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		ingameHUD.clickablePause = false;

		SetMovieVisible(false);
		Application.LoadLevelAdditive("Opening_Scaleform");
		UI_Scene_Opening.forceView = true;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

	public void Pause_Help_Tutorial_Clicked() {
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

	public void Pause_Help_Option_Clicked() {
		SetMovieVisible(false);
		Application.LoadLevelAdditive("Option_SF");

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

	private void ExitApplication() {
		Application.Quit();
	}

	private void Cancel_ExitToMainMenu() {
		UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		ingameHUD.SetBackKeyEvent();
	}

	private void RemovePauseMenu() {
		UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		ingameHUD.TogglePauseMenu();
	}

	/// <summary>
	/// Showing the menu again after a help page turns the HUD pause button back on and points the
	/// back key at resume again.
	/// </summary>
	public override void SetMovieVisible(bool visible) {
		base.SetMovieVisible(visible);

		if( visible ) {
			UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
			ingameHUD.clickablePause = true;

			GameContext.GetInstance.inputHandler.SetDelegateToBackKey(Pause_ResumeGame_Clicked);
		}
	}

	/// <summary>
	/// Frame 1 is the main pause frame with the resume, restart, help/option and quit labels; any
	/// other value fills the help and option frame. The numbers passed to GetString are localized
	/// string ids.
	/// </summary>
	private void SetLocalString(int frame) {
		LocalizedStringData lsData = GameContext.GetInstance.localizedStringData;

		if( 1 == frame ) {
			valueDictionary["Root"].GetMember("resume").GetMember("RESUME_GAME_txt").SetText(lsData.GetString(2498));
			valueDictionary["Root"].GetMember("restart").GetMember("RESTART_txt").SetText(lsData.GetString(2499));
			valueDictionary["Root"].GetMember("helpOption").GetMember("HELP_OPTION_txt").SetText(lsData.GetString(2500));
			valueDictionary["Root"].GetMember("quit").GetMember("QuitToMainmenu_txt").SetText(lsData.GetString(2401));
		}
		// Help & Option
		else {
			valueDictionary["Root"].GetMember("back").GetMember("BACK_txt").SetText(lsData.GetString(2407));
			valueDictionary["Root"].GetMember("tower").GetMember("TOWERInformation_txt").SetText(lsData.GetString(2409));
			valueDictionary["Root"].GetMember("enemy").GetMember("ENEMYInformation_txt").SetText(lsData.GetString(2410));
			valueDictionary["Root"].GetMember("scene").GetMember("SCENARIO_txt").SetText(lsData.GetString(2413));
			valueDictionary["Root"].GetMember("option").GetMember("OPTION_txt").SetText(lsData.GetString(2405));
		}
	}

	public void ResetLocalString() {
		SetLocalString(2);
	}

	public void OnBackToMainPauseFrame() {
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

	/// <summary>
	/// Releases the value dictionary and drops the popup reference and its delegates.
	/// </summary>
	public override void OnRemoveMovie() {
		base.ReleaseValueDictionary();

		m_qPopup = null;
		PopupInit = null;

		PopupInitRestart_Q = null;
		PopupInitExitTitle_Q = null;
	}

	/// <summary>
	/// makePopup is cleared before the popup is created, so one click yields one popup. The click
	/// handlers set PopupInit together with makePopup.
	/// </summary>
	public override void Update() {
		if( makePopup ) {
			makePopup = false;

			m_qPopup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, false) as UI_Scene_CheckButton;
			PopupInit(m_qPopup);
		}
	}

	/// <summary>
	/// Shared signature of PopupInitRestart and PopupInitExitTitle, each of which sets up a newly
	/// created confirmation popup.
	/// </summary>
	private delegate void DelePopupInit(UI_Scene_CheckButton popup);
	private void PopupInitRestart(UI_Scene_CheckButton qPopup) {
		// A null popup is ignored, leaving the pause menu as it was.
		if (null != qPopup) {
			qPopup.SetPopupMsgFromNum(2506, false, true);
			GameContext.GetInstance.inputHandler.SetDelegateToBackKey(qPopup.OnNo_exitClicked);		// default back key event is EXIT
			RemovePauseMenuForPopup();

			// Confirm destroys the popup, clears m_qPopup and restarts the current stage.
			qPopup.OnConfirm = delegate() {
				sfMgr.DestroyMovie(qPopup);
				this.m_qPopup = null;
				CStageBase stage = GameContext.GetInstance.stage;
				stage.RestartStage();
			};

			// Cancel destroys the popup and gives the back key back to the HUD.
			qPopup.OnCancel = delegate() {
				sfMgr.DestroyMovie(qPopup);
				this.m_qPopup = null;
				this.Cancel_ExitToMainMenu();	// Restart Cancel func
			};
		}
	}

	private void PopupInitExitTitle(UI_Scene_CheckButton qPopup) {
		if (null != qPopup) {
			qPopup.SetPopupMsgFromNum(2507, false, true);
			GameContext.GetInstance.inputHandler.SetDelegateToBackKey(qPopup.OnNo_exitClicked);
			RemovePauseMenuForPopup();

			// Confirm destroys the popup and moves to the main menu.
			qPopup.OnConfirm = delegate() {
				sfMgr.DestroyMovie(qPopup);
				this.m_qPopup = null;
				GameContext.GetInstance.sceneMover.GotoMainMenu();
			};

			qPopup.OnCancel = delegate() {
				sfMgr.DestroyMovie(qPopup);
				this.m_qPopup = null;
				this.Cancel_ExitToMainMenu();
			};
		}
	}

	/// <summary>
	/// Closes the pause menu through the HUD toggle while keeping game time paused and in-game
	/// input off, since the popup now takes the player's answer.
	/// </summary>
	private void RemovePauseMenuForPopup() {
		UI_Scene_BattleField ingameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		ingameHUD.TogglePauseMenu();

		GameContext.GetInstance.gameData.PauseGameTime(); //set paused
		GameAssetManagers.GetInstance.ingameUI.enableInput = false;
	}
}
