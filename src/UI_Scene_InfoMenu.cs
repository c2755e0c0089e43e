/*
 * Handles the information hub menu. The movie hands over its root in OnRegisterInfoMenuCallback,
 * and the labels are filled from localized strings. Each button either destroys this movie and
 * opens another screen scene additively, returns to the main menu, or starts the opening scenario
 * or the credits on top of the menu. The static playScenario flag blocks most buttons while those
 * run, and VisibleInfoMenu hides or restores the menu while keeping that flag in step.
 */
using Scaleform;
using Scaleform.GFx;

using UnityEngine;

public class UI_Scene_InfoMenu : Scaleform.GFx.Movie
{
	/// <summary>
	/// Static, so it outlives this instance. Once Scenario_Clicked or Credit_Clicked sets it, only
	/// VisibleInfoMenu(true) sets it back to false within this class.
	/// </summary>
	public static bool playScenario = false;
	#region Private Fields
	/// <summary>
	/// Root movie handle, valid from OnRegisterInfoMenuCallback until OnRemoveMovie;
	/// VisibleInfoMenu dereferences it.
	/// </summary>
	Value infoMenu;
	#endregion
	#region Initialization
	public UI_Scene_InfoMenu(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(BackBtn_Clicked);
	}

	public override void OnRemoveMovie()
	{
		infoMenu = null;
	}
	
	public void OnRegisterInfoMenuCallback(Value flashValue)
	{
		infoMenu = flashValue;

		SetLocalString(ref flashValue);
	}
	#endregion
	#region Public Methods
	
	public void BackBtn_Clicked()
	{
		if (playScenario)
			return;
		
		// The movie is destroyed in every case. The confirm sound, the main menu restore and the
		// back-key handoff happen only when a main menu movie is registered.
		sfMgr.DestroyMovie(this);
		
		Scaleform.GFx.Movie mainMenu = SWF_UI_Broker.GetInstance.
			GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
		
		if (mainMenu != null)
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
			UI_Scene_MainMenu um = mainMenu as UI_Scene_MainMenu;
			um.ShowMainMenu(true);
			um.SetMainMenuBackKeyEvent();
		}
	}

	/// <summary>
	/// The argument from the movie is ignored.
	/// </summary>
	public void OneEbackBtn_Clicked(int trash)
	{
		// Same path as BackBtn_Clicked, reached from the on-screen button instead of the back key.
		if (playScenario)
			return;

		sfMgr.DestroyMovie(this);
		
		Scaleform.GFx.Movie mainMenu = SWF_UI_Broker.GetInstance.
			GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
		
		if (mainMenu != null)
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
			UI_Scene_MainMenu um = mainMenu as UI_Scene_MainMenu;
			um.ShowMainMenu(true);
			um.SetMainMenuBackKeyEvent();
		}
	}
	
	public void TowerInformation_Clicked()
	{
		if (playScenario)
			return;
		
		sfMgr.DestroyMovie(this);
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		Application.LoadLevelAdditive("TowerInfo_SF");
	}
	
	public void EnemyInformation_Clicked()
	{
		if (playScenario)
			return;
		
		sfMgr.DestroyMovie(this);
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		Application.LoadLevelAdditive("EnemyInfo_SF");
	}

	/// <summary>
	/// Not gated by playScenario; it only plays the confirm sound.
	/// </summary>
	public void Achivement_Clicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
	}
	
	public void LeaderBoard_Clicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
	}
	
	public void Scenario_Clicked()
	{
		if (playScenario)
			return;
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		// The menu stays alive underneath, and setting playScenario locks its buttons and back key
		// until it is shown again.
		Application.LoadLevelAdditive("Opening_Scaleform");
		UI_Scene_Opening.forceView = true;
		playScenario = true;
	}
	
	public void Credit_Clicked()
	{
		if (playScenario)
			return;
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		GameContext.GetInstance.sceneMover.ChangeEmptySWFScene("none", SWF_UI_Broker.SWF_CREDIT);
		playScenario = true;
		// VisibleInfoMenu(false) hides the menu and also sets playScenario to true.
		VisibleInfoMenu(false);
	}
	
	/// <summary>
	/// The ref parameter is never reassigned; only the children of the passed root get their text
	/// set.
	/// </summary>
	private void SetLocalString(ref Value infoValue)
	{
		LocalizedStringData localStringData = GameContext.GetInstance.localizedStringData;

		infoValue.GetMember("InformationMenu_text").SetText(localStringData.GetString(2404));
		infoValue.GetMember("tower").GetMember("TOWERInformation_txt").SetText(localStringData.GetString(2409));
		infoValue.GetMember("enemy").GetMember("ENEMYInformation_txt").SetText(localStringData.GetString(2410));
		
		infoValue.GetMember("scene").GetMember("SCENARIO_txt").SetText(localStringData.GetString(2413));
		infoValue.GetMember("credit").GetMember("CREDIT_txt").SetText(localStringData.GetString(2414));

		infoValue.GetMember("tou").GetMember("tou_txt").SetText(localStringData.GetString(2855));
	}
	
	/// <summary>
	/// Hiding leaves the back-key delegate in place, but BackBtn_Clicked returns early while
	/// playScenario is true. Showing the menu registers the delegate again.
	/// </summary>
	public void VisibleInfoMenu(bool visible)
	{
		playScenario = !visible;
		infoMenu.GetMember("InformationMenu_text").visible		= visible;
		infoMenu.GetMember("tower").visible						= visible;
		infoMenu.GetMember("enemy").visible						= visible;
		infoMenu.GetMember("scene").visible						= visible;
		infoMenu.GetMember("credit").visible					= visible;
		infoMenu.GetMember("tou").visible						= visible;
		infoMenu.GetMember("BG").visible						= visible;
		infoMenu.GetMember("BACK").GetMember("backIMG").visible = visible;
		
		if(visible)
		{
			GameContext.GetInstance.inputHandler.SetDelegateToBackKey(BackBtn_Clicked);
		}
	}

	public void TermsOfUse_Clicked()
	{
		if (playScenario)
			return;
		GalrarexWrapper.ActiveUserShowUserAggreeTerms();

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
	}
	#endregion
}
