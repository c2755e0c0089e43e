/*
 * Drives the tower information screen. A tower id holds its type (1 to 8) in the hundreds digit
 * and its tree slot in the last two digits, and each type's first tower is type*100 + 11.
 * OnRegisterTowerInfoCallback caches the movie handles, localizes the labels when
 * ComponentSwitch.c2sHub is set, and runs Init, which sets the eight type buttons' lock states and
 * selects 211. A type button starts a coroutine that fills that type's upgrade tree and shows its
 * picture one frame later. Tree buttons then reuse SetTowerDetailInfo to show one tower's level,
 * text, cost, stat bars and icons.
 */
using System.Collections;
using System.Collections.Generic;

using Scaleform;
using Scaleform.GFx;

using UnityEngine;

public class UI_Scene_TowerInfo : Scaleform.GFx.Movie
{
	private const string TOWER_DETAIL_INFO = "TowerDetailInfo";
	private const string TOWER_SELECT_BTN = "TowerSelectBtn";
	private const string TOWER_TREE = "TowerTree";
	
	/// <summary>
	/// Picture of the currently selected type. SetTowerDetailInfo changes its frame, so a type
	/// button must be handled before any tree button.
	/// </summary>
	private Value selectTowerImg;
	private int selectedMainBtn;
	/// <summary>
	/// Lets the automatic selection from Init run without the confirm sound; every later
	/// main-button click plays it.
	/// </summary>
	private bool initialized;
	private CoroutineHandler handler;
	
	/// <summary>
	/// These values are movie frame numbers.
	/// </summary>
	private enum TowerBtnState { Lock = 1, Unlock = 2, Select = 3 };
	private enum TowerAtkArea { Air = 0, Ground = 1, Both = 2, None = 3 };
	private enum TowerEffState { NoneATK = 1, NormalATK = 2, EffATK = 3, IneffATK = 4 };

	/// <summary>
	/// Indexed by tower type (id / 100), so index 0 is a placeholder. Both arrays must keep the
	/// same order.
	/// </summary>
	private string[] towerMainBtn = new string[]{ string.Empty, "sword", "submachine", "flame", "mortar", "antiAir", "laser", "slow", "barricade" };
	private string[] towerImg = new string[]{ string.Empty, "swordImg", "submachinerImg", "flameImg", "artilleryImg", "anti_airImg", "laserImg", "slowImg", "barricadeImg" };
	
	/// <summary>
	/// False while ShowTowerInfoDelayed is pending; main-button clicks that arrive in that time are
	/// dropped, not queued.
	/// </summary>
	private bool isShowingTowerInfoByEachProcessed = true;
	#region Initialization
	public UI_Scene_TowerInfo(SFManager sfmgr, SFMovieCreationParams cp)
		: base(sfmgr, cp) {
		this.bAdvanceWhenGamePaused = true;
		// bind to movie dictionary
		this.valueDictionary = new Dictionary<string, Value>(4);
		// The back key and the arrow button share btnarrow_clicked as their exit.
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);
	}

	public void OnRegisterTowerInfoCallback(Value flashValue)
	{
		RegisterRootMovie(flashValue);

		valueDictionary.Add(TOWER_SELECT_BTN, flashValue.GetMember("towerSelectMainBtn"));
		valueDictionary.Add(TOWER_DETAIL_INFO, flashValue.GetMember("towerDetailInfo"));
		valueDictionary.Add(TOWER_TREE, flashValue.GetMember("towertree"));

		if (ComponentSwitch.c2sHub)
		{
			SetLocalString();
		}
		Init();
	}
	#endregion
	#region Public Methods
	/// <summary>
	/// Destroys this movie first. If a main menu movie exists it reloads the info menu scene;
	/// otherwise it shows the pause menu again and re-enables the battle HUD's pause button.
	/// </summary>
	public void btnarrow_clicked() {
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);

		sfMgr.DestroyMovie(this);
		
		Scaleform.GFx.Movie movie = SWF_UI_Broker.GetInstance.
			GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
		
		if (movie != null)
			Application.LoadLevelAdditive("InfoMenu_SF");
		else
		{
			movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
			movie.SetMovieVisible(true);
			movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI);
			(movie as UI_Scene_BattleField).clickablePause = true;
		}
	}

	/// <summary>
	/// 타워 메인버튼 클릭 시
	/// </summary>
	/// <param name='towerID'>
	/// Tower ID.
	/// </param>
	public void OnClickedTowerMainButton(int towerID)
	{
		if (isShowingTowerInfoByEachProcessed)
		{
			if (initialized)
			{
				GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
			}
			else
			{
				initialized = true;
			}
			
			isShowingTowerInfoByEachProcessed = false;
			
			handler = CoroutineHandler.Start_Coroutine(ShowTowerInfoDelayed(towerID));
		}
	}
	
	/// <summary>
	/// Split around one end-of-frame wait. The tree and the new picture's frame are set first; the
	/// picture is shown and the details filled afterwards, and then the guard reopens so another
	/// type can be chosen.
	/// </summary>
	IEnumerator ShowTowerInfoDelayed(int towerID)
	{
		SetTowerTreeState(towerID);

		// For example, 211 / 100 = 2 picks "submachinerImg".
		int type = towerID / 100;

		if (selectTowerImg != null)
		{
			// Only one tower picture is visible at a time, so the previous one is hidden before
			// the handle is replaced.
			selectTowerImg.visible = false;
		}

		selectTowerImg = valueDictionary["Root"].GetMember(towerImg[type]);
		selectTowerImg.GotoAndStop(1);

		yield return new WaitForEndOfFrame();

		selectTowerImg.visible = true;

		CTowerTemplate towerTemplate = TowerConstructionManager.GetTowerInformation(towerID);

		SetTowerDetailInfo(towerTemplate);

		isShowingTowerInfoByEachProcessed = true;

		if (handler != null)
		{
			handler.Stop();
			handler = null;
		}
		
		yield return null;
	}

	/// <summary>
	/// 타워 트리 버튼 클릭 시
	/// </summary>
	/// <param name='towerID'>
	/// Tower ID.
	/// </param>
	public void OnClickedTowerTreeButton(int towerID)
	{
		// Tree ids with no template are ignored, with no sound.
		CTowerTemplate towerTemplate = TowerConstructionManager.GetTowerInformation(towerID);

		if (towerTemplate == null)
			return;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);

		SetTowerDetailInfo(towerTemplate);
	}

	private void SetTowerTreeState(int towerLV1_id)
	{
		int towerMainType = towerLV1_id / 100;
		
		Value towerTree = valueDictionary[TOWER_TREE].GetMember("towerTree" + towerMainType);
		
		// 타워 레벨업 버튼 세팅
		towerTree.GetMember("BtnLV1").GotoAndPlay((int)TowerBtnState.Select);

		Value retValue = new Value();
		
		Value[] stateArgs = new Value[6];
		Value[] idArgs = new Value[6];
		GameContext gc = GameContext.GetInstance;
		
		// Offsets from a type's first tower to its six tree slots. For 211 they give 211, 212,
		// 223, 233, 224 and 234, which go to the movie in that order as six state arguments and
		// six id arguments.
		int[] levelToID = new int[] {0, 1, 12, 22, 13, 23 };

		for (int i = 0; i < 6; i++)
		{
			int id = towerLV1_id + levelToID[i];

			int state = DecideSelectedTowerInfoShowing(gc, id);
			
			stateArgs[i] = new Value(state, towerTree.MovieId);
			idArgs[i] = new Value(id, towerTree.MovieId);
		}
		
		towerTree.Invoke("SetTowerTreeState", stateArgs, ref retValue);
		towerTree.Invoke("SetTowerTreeID", idArgs, ref retValue);

		stateArgs = null;
		idArgs = null;
		retValue = null;
	}
	
	private int DecideSelectedTowerInfoShowing(GameContext gc, int id)
	{
		// 111 and 211 count as available without being built, which matches Init never locking
		// types 1 and 2. Every other id depends on IsTowerBuilt.
		if (id == 111 || id == 211)
			return 1;
		
		return (gc.gameData.IsTowerBuilt(id) ? 1 : 0);
	}
	
	private void SetTowerDetailInfo(CTowerTemplate towerTemplate)
	{
		GameContext gc = GameContext.GetInstance;

		// (m_ModelID - 100) % 10 is the last digit, so 234 gives "LEVEL 04" and 211 gives "LEVEL
		// 01".
		string lv = string.Concat("LEVEL 0", (towerTemplate.m_ModelID - 100) % 10);

		int level = towerTemplate.m_ModelID % 100;

		// Maps the six tree slots' last two digits to picture frames 1 to 6: 11 to 1, 12 to 2, 23
		// to 3, 24 to 4, 33 to 5 and 34 to 6. Any other value leaves the frame unchanged.
		switch (level)
		{
		case 11:
		case 12:
		case 23:
		case 24:
			selectTowerImg.GotoAndStop(level % 10);
			break;

		case 33:
		case 34:
			selectTowerImg.GotoAndStop((level % 10) + 2);
			break;
		}

		valueDictionary[TOWER_DETAIL_INFO].GetMember("LV").SetText(lv);
		
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Name").SetText(CTowerTemplate.GetTowerLocalName(towerTemplate.m_ModelID));
		
		int explainNum = gc.localizedStringData.TowerInfoStrMatch[towerTemplate.m_ModelID];
		
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Explain").SetText(gc.localizedStringData.GetString(explainNum));
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Cost").SetText(towerTemplate.m_BuyValue.ToString());
		// Bars are indexed by the truncated stat; for example, a fire rate of 2.9 stops on frame
		// 2.
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Damage").GotoAndStop((int)towerTemplate.GetAtkPower());
		
		float rate = towerTemplate.GetFireRate();
		
		valueDictionary[TOWER_DETAIL_INFO].GetMember("FireRate").GotoAndStop((int)rate);
		
		float range = towerTemplate.GetAttackRange();
		
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Range").GotoAndStop((int)range);
		
		SetTower_Eff_Ineff_Enemy(towerTemplate.m_ModelID);
	
		SetTowerAtkArea(GetTowerAtkArea(towerTemplate.m_ModelID));	
	}
	
	/// <summary>
	/// Reads two multipliers for this tower from TowerRelationData. A Bionic value above 1 marks
	/// Eff_Enemy1 effective and Eff_Enemy2 ineffective, a value between 0 and 1 does the reverse,
	/// and exactly 1 shows both as normal. SizeBig works the same way on the Ineff_Enemy pair, with
	/// Ineff_Enemy2 marked effective when the value exceeds 1.
	/// </summary>
	private void SetTower_Eff_Ineff_Enemy(int towerid)
	{
		// 적 바이오 효율 확인매서드
		float bionicRelation = TowerRelationData.RelationData[towerid.ToString()].Bionic;

		if (bionicRelation > 1f)
		{
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy1").GotoAndStop((int)TowerEffState.EffATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy2").GotoAndStop((int)TowerEffState.IneffATK);
		}
		else if (0f < bionicRelation && bionicRelation < 1f)
		{
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy1").GotoAndStop((int)TowerEffState.IneffATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy2").GotoAndStop((int)TowerEffState.EffATK);
		}
		else if (bionicRelation == 0f && towerid == 811)		// 811번 타워는 부서지지 않는 타워로 Ineffective 효율 공격력 표시하지 않는다
		{
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy1").GotoAndStop((int)TowerEffState.NoneATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy2").GotoAndStop((int)TowerEffState.NoneATK);
		}
		else
		{
			// A zero multiplier on any tower other than 811 also ends here and shows as normal.
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy1").GotoAndStop((int)TowerEffState.NormalATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy2").GotoAndStop((int)TowerEffState.NormalATK);
		}
		
		// 적 무빙 효율 확인매서드
		float bigRelation = TowerRelationData.RelationData[towerid.ToString()].SizeBig;
		
		if (bigRelation > 1f)
		{
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy1").GotoAndStop((int)TowerEffState.IneffATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy2").GotoAndStop((int)TowerEffState.EffATK);
		}
		else if (0f < bigRelation && bigRelation < 1f)
		{
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy1").GotoAndStop((int)TowerEffState.EffATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy2").GotoAndStop((int)TowerEffState.IneffATK);
		}
		else if (bigRelation == 0f && towerid == 811)		// 811번 타워는 부서지지 않는 타워로 Ineffective 효율 공격력 표시하지 않는다
		{
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy1").GotoAndStop((int)TowerEffState.NoneATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy2").GotoAndStop((int)TowerEffState.NoneATK);
		}
		else
		{
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy1").GotoAndStop((int)TowerEffState.NormalATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy2").GotoAndStop((int)TowerEffState.NormalATK);
		}
	}
	
	/// <summary>
	/// Classifies by the hundreds digit only, so every tier of a type shares one area. Type 8 and
	/// any unknown type get None.
	/// </summary>
	private TowerAtkArea GetTowerAtkArea(int towerid)
	{
		int towerType = towerid / 100;
			
		switch ( towerType )
		{
		case 1:		//	검	지상 타워
		case 3:		//	화염	지상 타워
		case 4:		//	박격포	지상 타워
		case 6:		//	힘장	지상 타워
			return TowerAtkArea.Ground;
			
		case 2:		//	기관총	대공 + 지상 타워
			return TowerAtkArea.Both;
			
		case 5:		//	대공포	대공 타워
			return TowerAtkArea.Air;
			
		case 7:		//	긴급	지상 타워
			return TowerAtkArea.Ground;
			
		case 8:		//	벽	타워는 아님.
			return TowerAtkArea.None;
		default:
			return TowerAtkArea.None;
		}
	}
	
	/// <summary>
	/// AtkArea1 and AtkArea2 are separate icons: Both lights the two and None dims the two.
	/// </summary>
	private void SetTowerAtkArea(TowerAtkArea area)
	{
		switch ( area )
		{
		case TowerAtkArea.Air:
			valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea1").GotoAndStop((int)TowerEffState.NormalATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea2").GotoAndStop((int)TowerEffState.NoneATK);
			break;
			
		case TowerAtkArea.Ground:
			valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea1").GotoAndStop((int)TowerEffState.NoneATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea2").GotoAndStop((int)TowerEffState.NormalATK);
			break;
			
		case TowerAtkArea.Both:
			valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea1").GotoAndStop((int)TowerEffState.NormalATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea2").GotoAndStop((int)TowerEffState.NormalATK);
			break;
			
		case TowerAtkArea.None:
			valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea1").GotoAndStop((int)TowerEffState.NoneATK);
			valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea2").GotoAndStop((int)TowerEffState.NoneATK);
			break;
		}
	}

	private void SetLocalString()
	{
		LocalizedStringData localStringData = GameContext.GetInstance.localizedStringData;

		// Title
		valueDictionary["Root"].GetMember("Title_layout").GetMember("title1").GetMember("Text_TOWERINFORMATION").
			SetText(localStringData.GetString(2409));
		
		// Tower status
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Cost_txt").SetText(localStringData.GetString(2415));
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Damage_txt").SetText(localStringData.GetString(2416));
		valueDictionary[TOWER_DETAIL_INFO].GetMember("FireRate_txt").SetText(localStringData.GetString(2417));
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Range_txt").SetText(localStringData.GetString(2418));

		// Tower Effective enemies
		valueDictionary[TOWER_DETAIL_INFO].GetMember("EffectiveEnemies_txt").SetText(localStringData.GetString(2419));
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy1").GetMember("bio_txt").SetText(localStringData.GetString(2420));
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy2").GetMember("mechanic_txt").SetText(localStringData.GetString(2421));
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy1").GetMember("light_txt").SetText(localStringData.GetString(2422));
		valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy2").GetMember("heavy_txt").SetText(localStringData.GetString(2423));
		valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea1").GetMember("alr_txt").SetText(localStringData.GetString(2424));
		valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea2").GetMember("ground_txt").SetText(localStringData.GetString(2425));
	}

	/// <summary>
	/// Types 1 and 2 are always unlocked; each other type unlocks only once its first tower, such
	/// as 311, has been built. All pictures start hidden until a type is chosen.
	/// </summary>
	private void Init()
	{
		for (int i = 1; i <= 8; i++)
		{
			int towerid = i * 100 + 11;
			valueDictionary["Root"].GetMember(towerImg[i]).visible = false;
	 
			if (!GameContext.GetInstance.gameData.IsTowerBuilt(towerid) && (i > 2) )
			{
				valueDictionary[TOWER_SELECT_BTN].GetMember(towerMainBtn[i]).GotoAndStop((int)TowerBtnState.Lock);
			}
			else
			{
				valueDictionary[TOWER_SELECT_BTN].GetMember(towerMainBtn[i]).GotoAndStop((int)TowerBtnState.Unlock);
			}
		}

		// Marks this button selected to match the OnClickedTowerMainButton(211) call below.
		valueDictionary[TOWER_SELECT_BTN].GetMember("submachine").GotoAndStop((int)TowerBtnState.Select);

		OnClickedTowerMainButton(211);
	}
	#endregion
}
