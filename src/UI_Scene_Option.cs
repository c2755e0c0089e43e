/*
 * Runs the options screen: sound sliders, a vibration toggle, a language picker, and saving or
 * loading local data to an online account through GalrarexWrapper. Flash calls
 * OnRegisterOptionAllCallback first. That registers the root and POPUP clips in valueDictionary
 * and seeds every control from the current settings, and several handlers return early until the
 * "Root" key exists. hubProcessing follows the loading circle and blocks most input while an
 * account request is in flight. One in-movie popup is reused for every step by swapping OnYesClick
 * and OnNoClick. Leaving through the back key saves the options and shows the main or pause menu
 * again.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_Scene_Option : Scaleform.GFx.Movie
{
	private const string TITLE = "TITLE";
	private const string POPUP = "POPUP";
	/// <summary>
	/// Language ids compared with LocalizeState when marking the selected language button.
	/// </summary>
	private const int KOREAN = 1;
	private const int ENGLISH = 2;
	private const int JAPANESE = 3;
	private const int FRENCH = 4;
	private const int CHINESE_GAN = 6;
	private const int CHINESE_BUN = 7;
	private const int GERMAN = 8;

	/// <summary>
	/// Frame numbers passed to GotoAndStop for lit and unlit buttons; the vibration buttons reuse
	/// them.
	/// </summary>
	private const int LANG_ACTIVE = 2;
	private const int LANG_DEACTIVE = 1;

	/// <summary>
	/// Localized string indices used as the popup titles for the save and load flows.
	/// </summary>
	private const int HUBSAVE_TITLE = 2517;
	private const int HUBLOAD_TITLE = 2518;

	private int LanguageType;
	private GameContext gc;
	/// <summary>
	/// Stays false while InitOptionState seeds the controls, so opening the screen does not vibrate
	/// the device.
	/// </summary>
	private bool initEnd = false;
	private bool hubProcessing = false;
	/// <summary>
	/// Selects which flow the account data check continues: save when true, load when false.
	/// </summary>
	private bool popupStateSave = false;
	private bool showPopup = false;

	public UI_Scene_Option(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp)
	:base(sfmgr, cp)
	{
		this.bAdvanceWhenGamePaused = true;
		gc = GameContext.GetInstance;
		// Holds TITLE, POPUP and the "Root" entry that the handlers read.
		valueDictionary = new Dictionary<string, Scaleform.GFx.Value>(4);
		// The back key is bound as soon as the movie is created, before Flash registers anything.
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(OnBack_OptionClicked));
	}

	bool HUBProcessing{
		get{ return hubProcessing; }
		set{ 
			hubProcessing = value;
			if(!hubProcessing)
				VisibleLoadingCircle(false);
		}
	}

	//심플로 구현
	public void OnRegisterOptionAllCallback(Scaleform.GFx.Value flashValue, Scaleform.GFx.Value titleLayout, Scaleform.GFx.Value sideBtns)
	{
		// TITLE has to be added before the one-argument overload runs, because its SetLocalString
		// reads TITLE. A second call would throw on the duplicate key.
		valueDictionary.Add( TITLE, titleLayout.GetMember("title1").GetMember("text_option") );

		OnRegisterOptionAllCallback( flashValue );

		//옵션이 팝업일 경우 항목 삭제
		Scaleform.GFx.Movie pauseMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
		// An existing pause menu hides btnSU.
		if(pauseMenu != null)
			sideBtns.GetMember("btnSU").visible = false;
	}

	public void OnRegisterOptionAllCallback(Scaleform.GFx.Value flashValue)
	{
		// InitOptionState and the handlers read valueDictionary["Root"], so this must come first.
		RegisterRootMovie( flashValue );
		valueDictionary.Add( POPUP, flashValue.GetMember("Save_PopUP") );

		Scaleform.GFx.Value retValue = new Scaleform.GFx.Value();
		Scaleform.GFx.Value[] args = new Scaleform.GFx.Value[]{};
		// c2sHub decides which of the two Flash panels is removed; the language code later reads
		// the matching box.
		if(ComponentSwitch.c2sHub){
			flashValue.Invoke("removeLG", args, ref retValue);
		}else{
			flashValue.Invoke("removeGalrarex", args, ref retValue);
		}

		// Seeds the controls before initEnd is set, which suppresses the vibration test.
		InitOptionState();
		initEnd = true;

		if(ComponentSwitch.c2sHub){
			SetLocalString(); //선택된 언어에 따라서 동적으로 설정
		}
	}

	/// <summary>
	/// 진동: 켜기
	/// </summary>
	public void OnBibOn()
	{
		OnBib(true);
	}

	/// <summary>
	/// 진동: 끄기
	/// </summary>
	public void OnBibOff()
	{
		OnBib(false);
	}

	/// <summary>
	/// Ignored before registration or during an account request. Otherwise it stores the flag,
	/// refreshes both buttons and, when enabling, vibrates once.
	/// </summary>
	private void OnBib(bool enable)
	{
		if( !valueDictionary.ContainsKey("Root") )
			return;
		if(hubProcessing)
			return;

		gc._input.vibEnable = enable;
		ActiveVibration(gc._input.vibEnable);
	}

	/// <summary>
	/// 디버그 정보 보기
	/// </summary>
	public void OnRoot()
	{
		if( !valueDictionary.ContainsKey("Root") )
			return;

		// The navigation line refresh only happens when a spawn manager exists.
		gc.ShowDebugInfo = !gc.ShowDebugInfo;

		if(GameAssetManagers.GetInstance.unitSpawnManager != null)
		   GameAssetManagers.GetInstance.unitSpawnManager.ShowNaviLine();
	}

	/// <summary>
	/// 환경설정 창 닫고 돌아가기
	/// </summary>
	public void OnBack_OptionClicked()
	{
		// Ignored during an account request. The options are saved before this movie is destroyed,
		// and then the underlying menu is restored. The pause menu is assumed to exist whenever
		// the main menu does not.
		if(hubProcessing)
			return;
		gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		gc.gameData.SetOptionToSaveData();	//옵션 데이터 저장
		gc.gameData.SaveSystemData();	//옵션 데이터 저장
		sfMgr.DestroyMovie( this );

		Scaleform.GFx.Movie mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
		if(mainMenu != null)
		{
			UI_Scene_MainMenu mainMenuScene = mainMenu as UI_Scene_MainMenu;
			mainMenuScene.ShowMainMenu(true);
			mainMenuScene.SetMainMenuBackKeyEvent();
			mainMenuScene.CheckResumeData();
			mainMenuScene.CheckGiftList(false);
		}
		else
		{
			//메인 메뉴가 아닐 경우 가정은 정지 메뉴다.
			mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);	
			mainMenu.SetMovieVisible(true);			
		}
	
		// Cleared so that no popup step outlives the screen.
		OnYesClick = null;
		OnNoClick = null;
	}

	public void OnRegisterOnLnext_OnLprevCallback(Scaleform.GFx.Value flashValue)
	{
	}

	/// <summary>
	/// BGM 소리 조절: 이벤트 리시버
	/// </summary>
	public void OnMoveBGMSlidersCallback(double sliderValue)
	{
		if( !valueDictionary.ContainsKey("Root") )
			return;

		// The slider runs in tenths of volume: slider 7 gives volume 0.7. SetBGM_Value reverses
		// this, turning 0.7 into slider 7 and frame 70.
		gc.soundManager.BGMVolume = (float)sliderValue * 0.1f;

		gc.soundManager.ApplyVolume();
	}

	/// <summary>
	/// SE 소리 조절: 이벤트 리시버
	/// </summary>
	private int soundCheck_FrameCount = 50;
	public void OnMoveSESlidersCallback(double sliderValue)
	{
		if( !valueDictionary.ContainsKey("Root") )
			return;

		gc.soundManager.SEVolume = (float)sliderValue * 0.1f;

		gc.soundManager.ApplyVolume();

		// Counts callbacks, not frames. The starting value 50 makes the first move play a sound.
		// After that the counter resets to 0 and must climb past 30, so the sound plays on
		// callbacks 1, 33, 65 and so on.
		if( soundCheck_FrameCount > 30 )			//너무 계속 소리가 나면 짜증나기 때문에.. 짧게 시간을 둔다. ..
		{
			soundCheck_FrameCount = 0;	//0 규칙엔 맞지 않으나 pf 시스템 수준에 호흡이 맞지 않아서 프레임을 항상 맞추기 힘들다.
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		}
		else
		{
			soundCheck_FrameCount ++;
		}
	}

	/// <summary>
	/// 언어 설정
	/// </summary>
	private void SetLanguage()
	{
		GameContext context = GameContext.GetInstance;

		if(context.localizedStringData.LocalizeState != 
		   (LanguageType + 1))
		{
			context.localizedStringData.LoadString(LanguageType + 1);
		}

		CStageBase gameStage = GameContext.GetInstance.stage;

		if(gameStage != null)
		{
		} 
	}

	/// <summary>
	/// 옵션창 켜질 때 초기화.
	/// </summary>
	private void InitOptionState()
	{
		//사운드
		SetBGM_Value(gc.soundManager.BGMVolume);
		// Seeding runs while initEnd is false, so the ActiveVibration call below only sets the
		// button frames.
		SetSE_Value(gc.soundManager.SEVolume);

		//진동
		ActiveVibration( gc._input.vibEnable );

		//언어
		AvtiveLanguage( gc.localizedStringData.LocalizeState );
	}

	/// <summary>
	/// 배경음악 설정
	/// </summary>
	public void SetBGM_Value( float value )
	{
		( valueDictionary["Root"].GetMember("EFSolid_BGM") ).GotoAndStop( (int)(value*100) );
		( valueDictionary["Root"].GetMember("BGMSlider") ).SetMember("value", value*10);
	}

	/// <summary>
	/// 효과음 설정
	/// </summary>
	public void SetSE_Value( float value )
	{
		( valueDictionary["Root"].GetMember("EFSolid_SE") ).GotoAndStop( (int)(value*100) );
		( valueDictionary["Root"].GetMember("SESlider") ).SetMember("value", value*10);
	}

	/// <summary>
	/// 진동 설정 설정
	/// </summary>
	public void ActiveVibration( bool active )
	{
		if(hubProcessing)
			return;

		// Exactly one of onBtn and offBtn shows frame 2.
		if( active )
		{
			valueDictionary["Root"].GetMember("onBtn").GotoAndStop(LANG_ACTIVE);
			valueDictionary["Root"].GetMember("offBtn").GotoAndStop(LANG_DEACTIVE);
		}
		else
		{
			valueDictionary["Root"].GetMember("onBtn").GotoAndStop(LANG_DEACTIVE);
			valueDictionary["Root"].GetMember("offBtn").GotoAndStop(LANG_ACTIVE);
		}

		// initEnd restricts the test vibration to button presses, not initialization.
		if( active && initEnd )
			UnityEngine.Handheld.Vibrate();

	}

	void AvtiveLanguage( int langType )
	{
		// The hub panel has seven language buttons and the other panel two. Each button is lit
		// only when langType matches its id, so an unmatched id leaves all of them unlit.
		if(ComponentSwitch.c2sHub)
		{
			Scaleform.GFx.Value lngBox = valueDictionary["Root"].GetMember("galrarex_language").GetMember("languageBox");

			//활성화된 언어 찾기
			if(lngBox!=null){
				lngBox.GetMember("kr").GotoAndStop( langType==KOREAN		? LANG_ACTIVE : LANG_DEACTIVE );
				lngBox.GetMember("en").GotoAndStop( langType==ENGLISH		? LANG_ACTIVE : LANG_DEACTIVE );
				lngBox.GetMember("ch_simple").GotoAndStop( langType==CHINESE_GAN ? LANG_ACTIVE : LANG_DEACTIVE );
				lngBox.GetMember("ch_traditional").GotoAndStop( langType==CHINESE_BUN ? LANG_ACTIVE : LANG_DEACTIVE );
				lngBox.GetMember("fr").GotoAndStop( langType==FRENCH 	? LANG_ACTIVE : LANG_DEACTIVE );
				lngBox.GetMember("de").GotoAndStop( langType==GERMAN 	? LANG_ACTIVE : LANG_DEACTIVE );
				lngBox.GetMember("jp").GotoAndStop( langType==JAPANESE 	? LANG_ACTIVE : LANG_DEACTIVE );
			}
		}
		else
		{
			Scaleform.GFx.Value lngBox = valueDictionary["Root"].GetMember("LG_language");
			if(lngBox!=null)
			{
				//활성화된 언어 찾기
				lngBox.GetMember("kor").GotoAndStop( langType==KOREAN ? LANG_ACTIVE : LANG_DEACTIVE );
				lngBox.GetMember("eng").GotoAndStop( langType==ENGLISH ? LANG_ACTIVE : LANG_DEACTIVE );
			}
		}


	}

	public void OnClickLanguage(int langType)
	{
		if(showPopup)
			return;

		if(hubProcessing)
			return;

		gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		GameContext context = GameContext.GetInstance;
		// Reloads only on a real change; picking the current language only plays the sound.
		if(context.localizedStringData.LocalizeState != langType)
		{
			context.localizedStringData.LoadString( langType );
			// LocalizeState is set explicitly after LoadString so later comparisons see the new
			// language.
			context.localizedStringData.LocalizeState = langType;

			if(ComponentSwitch.c2sHub)
				SetLocalString(); //선택된 언어에 따라서 동적으로 설정

			Scaleform.GFx.Movie movieClip;
			movieClip = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
			if(movieClip != null)
			{
				UI_Scene_MainMenu mainMenuScene = movieClip as UI_Scene_MainMenu;
				mainMenuScene.ResetLocalString();
			}

			// ingameUI is refreshed together with the pause menu and must exist whenever the pause
			// menu does.
			movieClip = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
			if(movieClip != null)
			{
				UI_Scene_PauseMenu pauseMenuScene = movieClip as UI_Scene_PauseMenu;
				pauseMenuScene.ResetLocalString();

				GameAssetManagers.GetInstance.ingameUI.ResetLocalString();
			}
		} 
	}

	/// <summary>
	/// 로컬 스트링 변경
	/// </summary>
	private void SetLocalString()
	{
		LocalizedStringData localStr = GameContext.GetInstance.localizedStringData;

		// Requires the TITLE key, which only the three-argument registration adds.
		valueDictionary[TITLE].SetText( localStr.GetString(2405) ); //Option
		
		valueDictionary["Root"].GetMember("textBG").GetMember("text_languageSetting").SetText( localStr.GetString(2408) ); //언어 설정

		valueDictionary["Root"].GetMember("onBtn").GetMember("on_text").SetText( localStr.GetString(2520) );
		valueDictionary["Root"].GetMember("offBtn").GetMember("off_text").SetText( localStr.GetString(2521) );

		valueDictionary["Root"].GetMember("Vib_text").SetText( localStr.GetString(2514) );//진동
		valueDictionary["Root"].GetMember("SE_text").SetText( localStr.GetString(2513) );//효과음
		valueDictionary["Root"].GetMember("BGM_text").SetText( localStr.GetString(2512) );//배경음

		valueDictionary["Root"].GetMember("galrarexSave").GetMember("save_text").SetText( localStr.GetString(2522) ); //저장
		valueDictionary["Root"].GetMember("galrarexLoad").GetMember("load_text").SetText( localStr.GetString(2523) ); //로드
	}

	/// <summary>
	/// hub 계정정보 열기
	/// </summary>
	public void On_GalrarexHub_Clicked()
	{
		// An open popup or a pending account request turns the click into an error sound.
		if(valueDictionary[POPUP].visible)
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
			return;
		}
		if(hubProcessing)
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
			return;
		}

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		GalrarexWrapper.DashboardOpen();
	}
	private void SetPopupWindowStrings(int titleNum, int contentNum, bool isOneBtn)
	{
		// Language changes stay locked while the popup is shown, and PopupClose unlocks them.
		LockLangChange(true);
		
		LocalizedStringData localStr = GameContext.GetInstance.localizedStringData;
		var popup = valueDictionary[POPUP];
		popup.GetMember("Savetit_TEXT").SetText( localStr.GetString(titleNum) );	//제목
		popup.GetMember("Save_TEXT").SetText( localStr.GetString(contentNum) );	//내용
		// The one-button form relabels yes as OK and hides no_02. The two-button form shows no_02
		// again, because the clip is reused from earlier steps.
		if(isOneBtn)
		{
			popup.GetMember("yes_02").GetMember("yes_TXT").SetText( localStr.GetString((int)LOCALIZEDTABLE.BASE_OK) );	//확인
			popup.GetMember("no_02").visible = false;
		}
		else
		{
			popup.GetMember("yes_02").GetMember("yes_TXT").SetText( localStr.GetString((int)LOCALIZEDTABLE.BASE_YES) );	//확인
			popup.GetMember("no_02").GetMember("no_TXT").SetText( localStr.GetString((int)LOCALIZEDTABLE.BASE_NO) );	//취소
			popup.GetMember("no_02").visible = true;
		}
		
		popup.visible = true;
	}

	/// <summary>
	/// 로컬데이터를 HUB 계정에 Backup 시작
	/// </summary>
	public void OnSAVE()
	{
		if(valueDictionary[POPUP].visible)
			return;
		if(hubProcessing)
			return;

		// When logged in, the existence check runs first and its callback opens the popup.
		// Otherwise the popup offers to open the login dashboard.
		if(GalrarexWrapper.IsLoggedIn)
		{
			popupStateSave = true;
			CheckHubData();
		}
		else
		{
			SetPopupWindowStrings( HUBSAVE_TITLE, 2902, false );
			OnYesClick = new Dele_PopupClick(CallHUBLoginWindow);
			OnNoClick = new Dele_PopupClick(PopupClose);
		}

		// Reached on both paths but not after the early returns.
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

	/// <summary>
	/// HUB 계정의 가져오기(로드)
	/// </summary>
	public void OnLOAD()
	{
		if(valueDictionary[POPUP].visible)
			return;
		if(hubProcessing)
			return;

		// Same flow as OnSAVE with popupStateSave false, so the check continues into the load
		// prompts.
		if(GalrarexWrapper.IsLoggedIn)
		{
			popupStateSave = false;
			CheckHubData();
		}
		else
		{
			SetPopupWindowStrings( HUBLOAD_TITLE, 2902, false );
			OnYesClick = new Dele_PopupClick(CallHUBLoginWindow);
			OnNoClick = new Dele_PopupClick(PopupClose);
		}
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}

	public void OnYes_exitClicked()
	{
		// The step's delegate runs before the sound. One-button steps set only OnYesClick, so
		// OnNoClick may still hold an earlier step, but its button is hidden.
		if(OnYesClick != null)
			OnYesClick();		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}
	public void OnNo_exitClicked()
	{		
		if(OnNoClick != null)
			OnNoClick();
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
	}

	private void CheckHubData()
	{
		// Shows the circle first, so hubProcessing blocks input until one of the two callbacks
		// hides it.
		VisibleLoadingCircle(true);
		GalrarexWrapper.CheckGameData(new GalrarexWrapper.CallbackFunction(OnSuccessExistHubData), new GalrarexWrapper.CallbackFunction(OnFailedExistHubData));
	}

	private void VisibleLoadingCircle(bool visible)
	{
		// hubProcessing follows the circle: true while a request is pending, false once a callback
		// clears it.
		hubProcessing = visible;
		Scaleform.GFx.Value retValue = new Scaleform.GFx.Value();
		valueDictionary["Root"].CallAS3("VisibleLoadingCircle", ref retValue, visible);
		retValue = null;
	}
	private void OnSuccessExistHubData()
	{
		// Both branches ask yes or no before starting the actual transfer.
		VisibleLoadingCircle(false);

		if(popupStateSave)
		{
			SetPopupWindowStrings(HUBSAVE_TITLE, 2807, false);
			OnYesClick = new Dele_PopupClick(StartHUBSave);
			OnNoClick = new Dele_PopupClick(PopupClose);
		}
		else
		{
			//진입시 최초실행 여부와 관계없이 항상 저장된 데이터가 있는지 없는지 판단해서 창을 띄운다.
			SetPopupWindowStrings(HUBLOAD_TITLE, 2806, false);
			OnYesClick = new Dele_PopupClick(StartHUBLoad);
			OnNoClick = new Dele_PopupClick(PopupClose);
		}
	}
	/// <summary>
	/// On save, a failed check still offers saving.
	/// </summary>
	private void OnFailedExistHubData()
	{
		VisibleLoadingCircle(false);

		if(popupStateSave)
		{
			// Save failure keeps Yes wired to StartHUBSave, so saving can still go ahead.
			SetPopupWindowStrings(HUBSAVE_TITLE, 2805, false);	//hub에 저장된 데이터 가져오기 실패
			OnYesClick = new Dele_PopupClick(StartHUBSave);
			OnNoClick = new Dele_PopupClick(PopupClose);
		}
		else
		{
			//계정에서 데이터를 불러왔을 때, 그 데이터가 없을 경우
			SetPopupWindowStrings(HUBLOAD_TITLE, 2808, true);
			// Load with no data only offers OK, which closes the popup.
			OnYesClick = new Dele_PopupClick(PopupClose);
		}
	}

	private void OnSuccessSaveCloud()
	{
		VisibleLoadingCircle(false);
		SetPopupWindowStrings(HUBSAVE_TITLE, 2801, true);
		// Local save data is reset only after a successful cloud save.
		GameContext.GetInstance.gameData.ResetSaveData();
		OnYesClick = new Dele_PopupClick(PopupClose);
	}
	private void OnFailSaveCloud()
	{
		VisibleLoadingCircle(false);
		SetPopupWindowStrings(HUBSAVE_TITLE, 2802, true);
		OnYesClick = new Dele_PopupClick(PopupClose);
	}

	private void OnSuccessLoadCloud()
	{
		VisibleLoadingCircle(false);
		SetPopupWindowStrings(HUBLOAD_TITLE, 2803, true);
		OnYesClick = new Dele_PopupClick(PopupClose);
	}
	private void OnFailLoadCloud()
	{
		VisibleLoadingCircle(false);
		SetPopupWindowStrings(HUBLOAD_TITLE, 2804, true);
		OnYesClick = new Dele_PopupClick(PopupClose);
	}
	private void LockLangChange(bool islock)
	{
		// Sets a member on the root Flash object that gates language switching on the Flash side.
		valueDictionary["Root"].SetMember("LockLangChange", islock);
	}

	public override void Update()
	{
	}

	/// <summary>
	/// HUB 로그인 창 열기
	/// </summary>
	private void CallHUBLoginWindow()
	{
		// Opening the dashboard does not continue the flow; Save or Load has to be pressed again
		// after logging in.
		GalrarexWrapper.DashboardOpen();
		PopupClose();
	}

	/// <summary>
	/// HUB 계정에 저장 시작
	/// </summary>
	private void StartHUBSave()
	{
		// The circle goes up before the request, then the popup closes; the result callbacks
		// reopen it with the outcome.
		VisibleLoadingCircle(true);
		gc.gameData.SaveCloud(new GalrarexWrapper.CallbackFunction(OnSuccessSaveCloud), new GalrarexWrapper.CallbackFunction(OnFailSaveCloud));
		PopupClose();
	}

	/// <summary>
	/// HUB 계정에서 불러오기 시작
	/// </summary>
	private void StartHUBLoad()
	{
		VisibleLoadingCircle(true);
		gc.gameData.LoadCloud(new GalrarexWrapper.CallbackFunction(OnSuccessLoadCloud), new GalrarexWrapper.CallbackFunction(OnFailLoadCloud));
		PopupClose();
	}

	private void PopupClose()
	{
		// Unlocks language switching that SetPopupWindowStrings locked.
		LockLangChange(false);
		valueDictionary[POPUP].visible = false;
	}

	private delegate void Dele_PopupClick();
	/// <summary>
	/// The current popup step's Yes action, replaced at every stage of the save and load flows.
	/// </summary>
	private Dele_PopupClick OnYesClick = null;
	private Dele_PopupClick OnNoClick = null;

	public override void OnRemoveMovie()
	{
		// Releases the registered clips and drops both step delegates so that neither runs after
		// removal.
		ReleaseValueDictionary();

		OnYesClick = null;
		OnNoClick = null;
	}
}
