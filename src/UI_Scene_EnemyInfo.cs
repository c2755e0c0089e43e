/*
 * Drives the enemy information screen. When the Flash movie hands over its root through
 * OnRegisterEnemyInfoCallback, the handles it needs are cached in valueDictionary and the labels
 * are localized if ComponentSwitch.c2sHub is set. Each enemy list button is then marked locked or
 * unlocked from the game data's seen-unit record. A click on the list arrives in
 * OnEnemylist_Clicked as a 1-based id, which becomes a unit model code; its template fills the
 * name, description, stat bars and six type icons. The back key and the back button share one exit
 * path.
 */
using System.Collections.Generic;

using Scaleform;
using Scaleform.GFx;

using UnityEngine;

public class UI_Scene_EnemyInfo : Scaleform.GFx.Movie
{
	private const string ENEMY_DETAIL_INFO = "EnemyDetailInfo";
	private const string ENEMY_IMG_BTNS = "EnemyImgBtns";
	private const string ENEMY_TYPE_BIO = "Eff_Enemy1";
	private const string ENEMY_TYPE_MECH = "Eff_Enemy2";
	private const string ENEMY_TYPE_LIGHT = "Ineff_Enemy1";
	private const string ENEMY_TYPE_HEAVY = "Ineff_Enemy2";
	private const string ENEMY_TYPE_AIR = "AtkArea1";
	private const string ENEMY_TYPE_GROUND = "AtkArea2";

	/// <summary>
	/// Frame numbers for the six type icons: frame 2 shows an icon lit and frame 1 shows it dim.
	/// </summary>
	private const int TYPE_ACTIVE = 2;
	private const int TYPE_DEACTIVE = 1;

	/// <summary>
	/// The first list selection comes automatically from InitEnemyInfo, so it plays no sound; this
	/// flag makes every later click play the confirm sound.
	/// </summary>
	private bool isInitialized;
	private GameContext gc;
	
	/// <summary>
	/// Model codes in list-button order. The button at index i takes its lock state from entry i,
	/// and a click id k refers to entry k-1. Entries above 1000 are the ones OnEnemylist_Clicked
	/// rebuilds by adding 1000, so id 10 gives 1010, which is entry 9.
	/// </summary>
	private int[] UnitidArray = new int[]{ 1, 2, 3, 4, 5, 6, 7, 8, 9, 1010, 11, 1012, 1013, 1014, 15, 1016, 17, 1018, 19 };

	#region Initialization
	public UI_Scene_EnemyInfo(SFManager sfmgr, SFMovieCreationParams cp)
		: base(sfmgr, cp) {
		this.bAdvanceWhenGamePaused = true;

		// bind to movie dictionary

		gc = GameContext.GetInstance;

		this.valueDictionary = new Dictionary<string, Value>(9);

		// Replaces any earlier handler, so the hardware back key runs the same exit as this
		// screen's back button.
		GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OneEbackBtn_Clicked);
	}

	/// <summary>
	/// Dictionary.Add throws on a key that is already present, so this can run only once per
	/// instance.
	/// </summary>
	public void OnRegisterEnemyInfoCallback(Value flashValue)
	{
		// Runs before SetLocalString, which reads a "Root" entry that none of the Adds below
		// insert.
		RegisterRootMovie(flashValue);

		valueDictionary.Add(ENEMY_DETAIL_INFO, flashValue.GetMember("enemyDetailInfo"));
		valueDictionary.Add(ENEMY_IMG_BTNS, flashValue.GetMember("enemy_BTN"));
		valueDictionary.Add(ENEMY_TYPE_BIO, flashValue.GetMember(ENEMY_TYPE_BIO));
		valueDictionary.Add(ENEMY_TYPE_MECH, flashValue.GetMember(ENEMY_TYPE_MECH));
		valueDictionary.Add(ENEMY_TYPE_LIGHT, flashValue.GetMember(ENEMY_TYPE_LIGHT));
		valueDictionary.Add(ENEMY_TYPE_HEAVY, flashValue.GetMember(ENEMY_TYPE_HEAVY));
		valueDictionary.Add(ENEMY_TYPE_AIR, flashValue.GetMember(ENEMY_TYPE_AIR));
		valueDictionary.Add(ENEMY_TYPE_GROUND, flashValue.GetMember(ENEMY_TYPE_GROUND));

		if (ComponentSwitch.c2sHub)
		{
			SetLocalString();
		}
		InitEnemyInfo();
	}

	public void OnEnemylist_Clicked(int id)
	{
		if (isInitialized)
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		}
		else
		{
			isInitialized = true;
		}

		// Id 0 clears every field and icon instead of looking up a template.
		if (id == 0) {
			ResetDetailInfo();
			return;
		}

		CUnitTemplateDatas unitTemplates = GameAssetManagers.GetInstance.unitTemplates;
		
		// The unit templates are loaded on first use with the "Enemy" argument and kept on the
		// shared asset manager for later clicks.
		if (unitTemplates == null)
		{
			GameAssetManagers.GetInstance.unitTemplates = new CUnitTemplateDatas("Enemy");
			unitTemplates = GameAssetManagers.GetInstance.unitTemplates;
		}
		
		// Turns the list id into its model code: these six ids get 1000 added, so the result
		// equals UnitidArray[id - 1]. For example, 12 becomes 1012 while 11 stays 11.
		if(id == 10 || id == 12 || id == 13 || id == 14 || id == 16 || id == 18)
		{
			id += 1000;
		}

		CUnitTemplate unitTemplate = unitTemplates.GetUnitTemplateData(id);

		SetEnemyDetailInfo(unitTemplate);
	}
	#endregion
	#region Private Methods
	/// <summary>
	/// Sends each button its seen state by index. On the first entry it also highlights button 1
	/// and, only if that unit was seen, fills the panel through OnEnemylist_Clicked.
	/// </summary>
	private void InitEnemyInfo()
	{
		Value retValue = new Value();

		int i = 0;
		Value[] args = new Value[2];
		
		foreach(int unitId in UnitidArray)
		{
			bool saw = gc.gameData.IsSawUnit(unitId);

			args[0] = new Value(i, valueDictionary[ENEMY_IMG_BTNS].MovieId);
			args[1] = new Value(saw, valueDictionary[ENEMY_IMG_BTNS].MovieId);
			valueDictionary[ENEMY_IMG_BTNS].Invoke("SetUnlockState", args, ref retValue);
			
			if(i == 0)
			{
				Value[] vlist = new Value[1];
				vlist[0] = new Value(1, valueDictionary[ENEMY_IMG_BTNS].MovieId);
				valueDictionary[ENEMY_IMG_BTNS].Invoke("OnClickEnemy", vlist, ref retValue);
				if(saw)
					OnEnemylist_Clicked(1);
				// Set even when the first unit is unseen, so the first manual click still plays
				// the confirm sound.
				isInitialized = true;
			}

			++i;
		}
	}
	
	public void OneEbackBtn_Clicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		// The movie is destroyed before the next screen is chosen. If no main menu movie is
		// registered, the pause menu is made visible and the battle HUD's pause button is
		// re-enabled.
		sfMgr.DestroyMovie(this);
		
		Scaleform.GFx.Movie mainMenu = SWF_UI_Broker.GetInstance.
			GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
		
		if (mainMenu != null)
			Application.LoadLevelAdditive("InfoMenu_SF");
		else
		{
			mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
			mainMenu.SetMovieVisible(true);
			mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI);
			(mainMenu as UI_Scene_BattleField).clickablePause = true;
		}
	}
	
	private void SetEnemyDetailInfo(CUnitTemplate unitTemplate)
	{
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Name").SetText(CUnitTemplate.GetEnemyLocalName(unitTemplate.m_ModelCode));
		
		int explainNum = gc.localizedStringData.UnitInfoStrMatch[unitTemplate.m_ModelCode];
		
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Explain").SetText(gc.localizedStringData.GetString(explainNum));
		// Stat bars are indexed by frame: the stat truncated to int is the frame, so an attack
		// power of 3.7 stops on frame 3.
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Damage").GotoAndStop((int)unitTemplate.GetAtkPower());
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("MoveSpeed").GotoAndStop((int)unitTemplate.GetMoveSpeed());
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Range").GotoAndStop((int)unitTemplate.GetAttackRange());
		
		//	적 타입
		valueDictionary[ENEMY_TYPE_BIO].GotoAndStop((unitTemplate.m_ShellType == CEnums.SHELL_TYPE.SHELL_BIONIC ? TYPE_ACTIVE : TYPE_DEACTIVE));
		// Bionic and mechanical are complementary, since any shell type other than bionic lights
		// the mechanical icon. Light and heavy each match one size, so any other size leaves both
		// dim.
		valueDictionary[ENEMY_TYPE_MECH].GotoAndStop((unitTemplate.m_ShellType != CEnums.SHELL_TYPE.SHELL_BIONIC ? TYPE_ACTIVE : TYPE_DEACTIVE));
		valueDictionary[ENEMY_TYPE_LIGHT].GotoAndStop((unitTemplate.m_SizeType == CEnums.SIZE_TYPE.SIZE_SMALL ? TYPE_ACTIVE : TYPE_DEACTIVE));
		valueDictionary[ENEMY_TYPE_HEAVY].GotoAndStop((unitTemplate.m_SizeType == CEnums.SIZE_TYPE.SIZE_BIG ? TYPE_ACTIVE : TYPE_DEACTIVE));
		// The attack-area icons split on model code 1000: 1010 lights AtkArea1, 15 lights
		// AtkArea2, and exactly 1000 would leave both dim.
		valueDictionary[ENEMY_TYPE_AIR].GotoAndStop((unitTemplate.m_ModelCode > 1000 ? TYPE_ACTIVE : TYPE_DEACTIVE));
		valueDictionary[ENEMY_TYPE_GROUND].GotoAndStop((unitTemplate.m_ModelCode < 1000 ? TYPE_ACTIVE : TYPE_DEACTIVE));
	}
	
	private void ResetDetailInfo()
	{
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Name").SetText(string.Empty);
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Explain").SetText(string.Empty);

		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Damage").GotoAndStop(1);
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("MoveSpeed").GotoAndStop(1);
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Range").GotoAndStop(1);

		valueDictionary[ENEMY_TYPE_BIO].GotoAndStop(TYPE_DEACTIVE);
		valueDictionary[ENEMY_TYPE_MECH].GotoAndStop(TYPE_DEACTIVE);
		valueDictionary[ENEMY_TYPE_LIGHT].GotoAndStop(TYPE_DEACTIVE);
		valueDictionary[ENEMY_TYPE_HEAVY].GotoAndStop(TYPE_DEACTIVE);
		valueDictionary[ENEMY_TYPE_AIR].GotoAndStop(TYPE_DEACTIVE);
		valueDictionary[ENEMY_TYPE_GROUND].GotoAndStop(TYPE_DEACTIVE);
	}
	
	/// <summary>
	/// Runs only when ComponentSwitch.c2sHub is set; otherwise the labels keep the text already in
	/// the movie.
	/// </summary>
	private void SetLocalString()
	{
		LocalizedStringData localStringData = GameContext.GetInstance.localizedStringData;

		// Title
		valueDictionary["Root"].GetMember("Title_layout").GetMember("title1").GetMember("Text_ENEMYINFORMATION").
			SetText(localStringData.GetString(2410));

		// Enemy Status
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("EnemyStatus_txt").SetText(localStringData.GetString(2469));
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Damage_txt").SetText(localStringData.GetString(2416));
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Movespeed_txt").SetText(localStringData.GetString(2470));
		valueDictionary[ENEMY_DETAIL_INFO].GetMember("Range_txt").SetText(localStringData.GetString(2418));
		
		// Enemy type
		valueDictionary["Root"].GetMember(ENEMY_TYPE_BIO).GetMember("bio_txt").SetText(localStringData.GetString(2420));
		valueDictionary["Root"].GetMember(ENEMY_TYPE_MECH).GetMember("mechanic_txt").SetText(localStringData.GetString(2421));
		valueDictionary["Root"].GetMember(ENEMY_TYPE_LIGHT).GetMember("light_txt").SetText(localStringData.GetString(2422));
		valueDictionary["Root"].GetMember(ENEMY_TYPE_HEAVY).GetMember("heavy_txt").SetText(localStringData.GetString(2423));
		valueDictionary["Root"].GetMember(ENEMY_TYPE_AIR).GetMember("alr_txt").SetText(localStringData.GetString(2424));
		valueDictionary["Root"].GetMember(ENEMY_TYPE_GROUND).GetMember("ground_txt").SetText(localStringData.GetString(2425));
	}
	#endregion
	#region Override Methods
	public override void OnRemoveMovie()
	{
		base.ReleaseValueDictionary();
	}
	#endregion
}
