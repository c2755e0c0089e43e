/*
 * A singleton that creates, finds and removes Scaleform movies by name, and forwards hit tests and
 * language changes to the Scaleform manager. IsReady must succeed before the other calls, since it
 * is the only place sfCamera and sfManager are set. CreateSWF_UI maps each name to its UI_Scene
 * class and loads the name plus .swf, except for several popups that load the IngameEYE file
 * instead. Lookups match by substring against the manager's movie list. The switch uses the
 * private const_ copies because C# case labels must be constants, which the public static SWF_
 * fields are not.
 */
using Scaleform;
using UnityEngine;


public class SWF_UI_Broker
{
	const string const_LOGO = "LogoIntro";
	const string const_OPENING = "Opening";
	const string const_MAINMENU = "MainMenu";
	const string const_MAINMENU_LG = "MainMenu_LG";
	const string const_TITLE = "Title";
	const string const_TITLE_LG = "Title_LG";
	const string const_STAGESELECT = "StageSelect";
	const string const_STAGESELECT_LG = "StageSelect_LG";
	const string const_INGAMEHUD_UI = "InGameHUD";
	const string const_INGAME_EYE = "IngameEYE";
	const string const_TOWERBUILD_UI = "TowerBuildUI";
	const string const_PAUSEMENU = "PauseMenu";
	const string const_STAGERESULT = "successAndfail";
	const string const_CHECKBUTTON = "CheckButton";
	const string const_LOADING = "Loading";
	const string const_TOWERANGLE = "TowerAngle";
	const string const_SPECIALUPGRADE = "SpecialUpgrade";
	const string const_MSGTEXT = "IngameText";
	const string const_OPTION = "Option";
	const string const_CRYSTAL_SHOP = "CrystalShop";
	const string const_INFOMAION_MENU = "InfomationMenu";
	const string const_TOWER_INFO = "TowerInfo";
	const string const_ENEMY_INFO = "EnemyInfo";
	const string const_TUTORIAL = "Tutorial";
	const string const_ENDING = "Ending";
	const string const_CREDIT = "CREDIT";
	const string const_LEADERBOARD = "LeaderBoard"; 
	const string const_THEMESELECT = "ThemeStage";
	const string const_SMPOPUP = "SubMissionPopup";
	const string const_THEMEUNLOCKPOPUP = "Theme_Unlock_Popup";
	const string const_BASICBUYPOPUP = "BasicBuyPopup";
	const string const_STAGECRYSTAL_UNLOCK = "StageCrystal_Unlock";
	const string const_SLOT_UNLOCK_POPUP = "Slot_Unlock_Popup";
	const string const_LITE_AD = "LiteAD";

	
	/// <summary>
	/// Public names that callers pass in. They are mutable statics and must stay equal to the
	/// matching const_ values, or CreateSWF_UI and GetSWFMovie will disagree about a screen.
	/// </summary>
	public static string SWF_LOGO = "LogoIntro";
	public static string SWF_OPENING = "Opening";
	public static string SWF_MAINMENU = "MainMenu";
	public static string SWF_TITLE = "Title";
	public static string SWF_STAGESELECT = "StageSelect";
	public static string SWF_INGAMEHUD_UI = "InGameHUD";
	public static string SWF_INGAME_EYE = "IngameEYE";
	public static string SWF_TOWERBUILD_UI = "TowerBuildUI";
	public static string SWF_PAUSEMENU = "PauseMenu";
	public static string SWF_STAGERESULT = "successAndfail";
	public static string SWF_CHECKBUTTON = "CheckButton";
	public static string SWF_LOADING = "Loading";
	public static string SWF_TOWERANGLE = "TowerAngle";
	public static string SWF_SPECIALUPGRADE = "SpecialUpgrade";
	public static string SWF_MSGTEXT = "IngameText";
	public static string SWF_OPTION = "Option";
	public static string SWF_CRYSTAL_SHOP = "CrystalShop";
	public static string SWF_INFOMAION_MENU = "InfomationMenu";
	public static string SWF_TOWER_INFO = "TowerInfo";
	public static string SWF_ENEMY_INFO = "EnemyInfo";
	public static string SWF_TUTORIAL = "Tutorial";
	public static string SWF_ENDING = "Ending";
	public static string SWF_CREDIT = "CREDIT";
	public static string SWF_LEADERBOARD = "LeaderBoard"; 
	public static string SWF_STAGECRYSTAL_UNLOCK = "StageCrystal_Unlock";
	public static string SWF_SLOT_UNLOCK_POPUP = "Slot_Unlock_Popup";
	public static string SWF_THEME_UNLOCK_POPUP = "Theme_Unlock_Popup";
	public static string SWF_LITE_AD = "LiteAD";
	
	public static string SWF_THEMESELECT = "ThemeStage";	
	public static string SWF_SMPOPUP = "SubMissionPopup";

	public static string SWF_BASIC_BUYPOPUP = "BasicBuyPopup";
	 
	SFCamera sfCamera;
	Scaleform.SFManager sfManager;
		
	
	public string nextSWF = string.Empty;
	
	private SWF_UI_Broker() { }

	public static SWF_UI_Broker GetInstance
    {
		get {
			// Delegates to the generic Singleton holder; the private constructor stops other code
			// from writing new SWF_UI_Broker().
			return Singleton<SWF_UI_Broker>.GetInstance;
        }
    }


	public void SetMovieClipVisible(Scaleform.GFx.Value movieClip, bool visibility)
	{
		// Changing visibility is a read-modify-write: the display info is fetched, its Visible
		// flag is set, and the whole record is written back.
		Scaleform.SFDisplayInfo info = movieClip.GetDisplayInfo();
		info.Visible = visibility;
		movieClip.SetDisplayInfo(info);
	}


	public Scaleform.GFx.Movie CreateSWF_UI(string fileName, bool duplicate = false)
	{
		// An existing movie whose name contains fileName is returned unchanged unless duplicate is
		// true. A name with no case below and no existing movie yields null. For example,
		// CreateSWF_UI("MainMenu_LG") builds UI_Scene_MainMenu from MainMenu_LG.swf.
		Scaleform.GFx.Movie movie = GetSWFMovie(fileName);

		string swfFileName = fileName + ".swf";

		if(movie == null || duplicate == true)
		{
			switch(fileName)
			{
			case const_LOGO:
				movie = new UI_Scene_Logo(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_OPENING:
				movie = new UI_Scene_Opening(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_MAINMENU:
			case const_MAINMENU_LG:
				movie = new UI_Scene_MainMenu(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_TITLE:
				movie = new UI_Scene_Title(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_STAGESELECT:
			case const_STAGESELECT_LG:
				movie = new UI_Scene_StageSelect(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_INGAMEHUD_UI:
				movie = new UI_Scene_BattleField(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_INGAME_EYE:
				movie = new UI_Scene_IngameEye(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_TOWERBUILD_UI:
				movie = new UI_Scene_TowerBuild(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_PAUSEMENU:
				movie = new UI_Scene_PauseMenu(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_STAGERESULT:
				movie = new UI_Scene_StageResult(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_CHECKBUTTON:
				movie = new UI_Scene_CheckButton(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_LOADING:
				movie = new UI_Scene_Loading(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_TOWERANGLE:
				movie = new UI_Scene_TowerAngle(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_SPECIALUPGRADE:
				movie = new UI_Scene_SpecialUpgrade(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_MSGTEXT:
				movie = new UI_Scene_MsgText(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_OPTION:
				movie = new UI_Scene_Option(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_CRYSTAL_SHOP:
				movie = new UI_Scene_CrystalShop(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_INFOMAION_MENU:
				movie = new UI_Scene_InfoMenu(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_TOWER_INFO:
				movie = new UI_Scene_TowerInfo(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_ENEMY_INFO:
				movie = new UI_Scene_EnemyInfo(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_TUTORIAL:
				movie = new UI_InGameMessage(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_ENDING:
				movie = new UI_Scene_Ending(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_CREDIT:
				movie = new UI_Scene_Credit(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_LEADERBOARD:
				movie = new UI_Scene_Leaderboard(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_LITE_AD:
				movie = new UI_Scene_LiteAD(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_SMPOPUP:
				// Because the lookup above used the popup name, an already loaded IngameEYE movie
				// does not stop this popup from being created from the same file.
				swfFileName = SWF_INGAME_EYE + ".swf"; // Bttn_IngameSetting 의 inscreenFrame 을 사용함( 가림막 효과 )
				movie = new UI_Scene_SMPopup(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_BASICBUYPOPUP:
				swfFileName = SWF_INGAME_EYE + ".swf"; // Bttn_IngameSetting 의 inscreenFrame 을 사용함( 가림막 효과 )
				movie = new UI_Scene_BasicBuyPopup(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;

			case const_THEMESELECT:
				movie = new UI_Scene_ThemeSelect(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_THEMEUNLOCKPOPUP:
				swfFileName = SWF_INGAME_EYE + ".swf"; // Bttn_IngameSetting 의 inscreenFrame 을 사용함( 가림막 효과 )
				movie = new UI_Scene_ThemeUnlockPopup(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_STAGECRYSTAL_UNLOCK:
				swfFileName = SWF_INGAME_EYE + ".swf"; // Bttn_IngameSetting 의 inscreenFrame 을 사용함( 가림막 효과 )
				movie = new UI_Scene_StageCrystalUnlock(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;
			case const_SLOT_UNLOCK_POPUP:
				swfFileName = SWF_INGAME_EYE + ".swf"; // Bttn_IngameSetting 의 inscreenFrame 을 사용함( 가림막 효과 )
				movie = new UI_Scene_SlotBuyPopup(sfManager, sfCamera.CreateMovieCreationParams(swfFileName));
				break;

			}
		}
			return movie;
	}

	public void RemoveSWF_UI(string movieName)
	{
		Scaleform.GFx.Movie movie = GetSWFMovie(movieName);
		if(movie != null)
		{
			// Lets the scene class react before DestroyMovie; a name that matches no loaded movie
			// is ignored.
			movie.OnRemoveMovie();
			sfManager.DestroyMovie(movie);	
		}
	}

	public void RemoveSWF_UI(Scaleform.GFx.Movie movie)
	{
		if(movie != null)
		{
			movie.OnRemoveMovie();
			sfManager.DestroyMovie(movie);	
		}
	}
	
	public Scaleform.GFx.Movie GetSWFMovie(string movieName)
	{
		// Returns the first movie in list order whose MovieName contains the argument, so short
		// names can match longer ones: "MainMenu" also finds a loaded MainMenu_LG movie. Callers
		// test the result for null to check whether a screen is open.
		foreach(Scaleform.GFx.Movie movie in sfManager.SFMovieList)
		{
			if(movie.MovieName.Contains(movieName))
			{
				return movie;
			}
		}
		return null;
	}
	/// <summary>
	/// Writes each loaded movie's name to the Unity log in list order.
	/// </summary>
	public void Report_CurrentMovieList()
	{
		foreach(Scaleform.GFx.Movie movie in sfManager.SFMovieList)
		{
			Debug.Log(movie.MovieName);
		}
	}
	

	/// <summary>
	/// Asks Scaleform whether the screen point lands on a movie; needs IsReady to have set
	/// sfManager.
	/// </summary>
	public bool DoHitTest(float x, float y)
	{
		return sfManager.DoHitTest(x, y);
	}

	
	public bool IsReady()
	{
		// Looks up the camera by tag on every call and refreshes the cached references, stopping
		// at the first missing link and returning false.
		GameObject sfCameraObj = GameObject.FindWithTag("ScaleFormCamera");
		if(sfCameraObj == null) return false;
		
		sfCamera = sfCameraObj.GetComponent<SFCamera>();
		if(sfCamera == null)	return false;
		
		sfManager = sfCamera.GetSFManager();
		if(sfManager == null) return false;
		
		return true;
	}

	public void ApplyLanguage(int langType)
	{
		// Indexed by langType, so it must be 0 to 8. Entries 0 and 5 are empty and are never
		// reached because of the remap below.
		string[] localizationType = new string[]{
												string.Empty,
												"Korean",
												"Latin",
												"Japanese",
												"Latin",
												string.Empty,
												"Chinese",
												"Chinese",
												"Latin"
												};

		// loca 의 경우, 아랍어는 국가정책으로 현재 UI의 경우 Latin 폰트를 적용시킨다.
		if(langType == 0 || langType == 5) 
		{
			// Index 2 is Latin. For example, langType 5 becomes 2, so sfManager receives "Latin".
			langType = 2;
		}
		
		if(sfManager != null)
		{
			// Skipped until IsReady has found the manager, so an early call has no effect.
			sfManager.ApplyLanguage(localizationType[langType]);
		}
	}

	public static bool IsLGFileName(string filename)
	{
		// Note the direction of Contains: it tests whether a listed name contains filename. A
		// partial name such as "Stage" therefore returns true, while "MainMenu_LG" returns false.
		string[] lgFilelist = new string[]{SWF_MAINMENU, SWF_STAGESELECT};

		foreach(string lgfile in lgFilelist)
		{
			if(lgfile.Contains(filename))
			{
				return true;
			}
		}

		return false;
	}
}
