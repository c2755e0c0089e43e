using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's data: the device settings (SystemData, file "SYSTEM"), the current player's progress
/// (UserData, file "UserData"+UserID) with the player's pocket (crystals and cards), the GMS log and
/// server calls, and the state of the stage in play.
/// </summary>
public class GameData
{
	private const int MAX_STAGE = 28;

	public CFileManager dataio;

	private SystemData systemData;
	private UserData userData;
	private UserPocket userPocket;
	private GMSData gmsData;

	private Queue<int> newUnitList = new Queue<int>();
	private Queue<int> newTowerList = new Queue<int>();
	private List<bool> lockedStageList = new List<bool>();
	private List<int> modeClearInfoList = new List<int>();

	public string UserID { get; set; }
	public string UserName { get; set; }
	public string GuestID { get; set; }
	public string GuestName { get; set; }

	// The stage in play.
	public STAGEMODE StageMode { get; set; }
	public int Money { get; set; }
	public float StageTime { get; set; }
	public bool isGameStart { get; set; }
	public int CurrentAStarFactor { get; set; }
	public bool resourceUnder1000 { get; set; }
	public bool onPauseProcessing { get; set; }
	public GameScore gameScore;

	private int gameSpeed = 1;

	public GameData()
	{
		UserID = "0";
		UserName = "Guest";
		GuestID = "0";
		GuestName = "Guest";

		dataio = CFileManager.GetInstance;
		systemData = new SystemData();
		userData = new UserData();
		userPocket = UserPocket.CreateUserPocket(0, new CardInventory(), new CardSlot());
		gmsData = new GMSData();
		InitStageRealTimeData();
	}

	#region settings and identity
	/// <summary>
	/// Reads the device settings and applies them (volumes, vibration, language, guest and last
	/// player).
	/// </summary>
	public void GetOptionFromSaveData()
	{
		systemData.Load();
		systemData.ApplyOption();
	}

	public void SetOptionToSaveData()
	{
		systemData.SetOptionToPlayerPref();
	}

	/// <summary>
	/// Saves the device settings with the live options, guest and last player.
	/// </summary>
	public void SaveSystemData()
	{
		systemData.SetOptionToPlayerPref();
		systemData.Save();
	}

	public int GetLangType()
	{
		return systemData.GetData(SystemData.DATATYPE.LANGUAGE);
	}

	/// <summary>
	/// The current language as the GMS server names it.
	/// </summary>
	public string GetLangStr()
	{
		switch (GameContext.GetInstance.localizedStringData.LocalizeState)
		{
		case 1:
			return "ko";
		case 3:
			return "ja";
		case 4:
			return "fr";
		case 6:
			return "zh-CN";
		case 7:
			return "zh-TW";
		case 8:
			return "de";
		default:
			return "en";
		}
	}

	public bool GuestIDExists()
	{
		return !string.IsNullOrEmpty(GuestID) && GuestID != "0";
	}

	public bool LastPlayerDataExists()
	{
		return systemData.GetData(SystemData.DATATYPE.LASTPLAYERID) != 0 && IsExistSaveFile();
	}
	#endregion

	#region the player's save
	public void Save()
	{
		StorePocket();
		userData.Save();
	}

	/// <summary>
	/// Loads the current UserID's progress, pocket and GMS log.
	/// </summary>
	public void Load()
	{
		userData.Load();
		LoadSpecialUpgradeInfo();
		gmsData.Load();
		ApplyUserNo();
	}

	public bool IsExistSaveFile()
	{
		return userData.IsExistSaveFile();
	}

	/// <summary>
	/// Resets the current player's progress and pocket (the GMS user number stays) and saves it.
	/// </summary>
	public void ResetSaveData()
	{
		userData.InitData();
		LoadSpecialUpgradeInfo();
		InitStageRealTimeData();
		Save();
	}

	public void SaveCloud(GalrarexWrapper.CallbackFunction SuccessCB, GalrarexWrapper.CallbackFunction FailCB)
	{
		StorePocket();
		userData.SaveCloud(SuccessCB, FailCB);
	}

	public void LoadCloud(GalrarexWrapper.CallbackFunction CompleteCB, GalrarexWrapper.CallbackFunction FailCB)
	{
		userData.LoadCloud(CompleteCB, FailCB);
	}

	/// <summary>
	/// Rebuilds the per-stage lists (locked, clear mode) from the progress.
	/// </summary>
	public void InitStageRealTimeData()
	{
		lockedStageList.Clear();
		modeClearInfoList.Clear();
		for (int stage = 1; stage <= MAX_STAGE; stage++)
		{
			lockedStageList.Add(userData.GetData(UserData.DATATYPE.STAGEUNLOCK, stage) == 0);
			modeClearInfoList.Add(userData.GetData(UserData.DATATYPE.MODECLEARINFO, stage));
		}
	}

	/// <summary>
	/// Takes the pocket (crystals, cards and slots), the opened slot count and the card shop help
	/// already seen from the progress.
	/// </summary>
	public void LoadSpecialUpgradeInfo()
	{
		CardEquipSlotViewer.openedSlotCnt = userData.GetData(UserData.DATATYPE.OPENEDEQUIPSLOTCNT);
		SU_TutorialView.sawTutor = userData.GetData(UserData.DATATYPE.UPGRADETUTORSEE);

		CardInventory inventory = new CardInventory();
		CardSlot cardSlot = new CardSlot();
		string cards = userData.GetString(UserData.DATATYPE.CARDINVENTORY);
		if (cards != null)
		{
			foreach (string record in cards.Split(new string[] { "| " }, StringSplitOptions.RemoveEmptyEntries))
			{
				CardBase card = ParseCard(record.Split(new string[] { ": " }, StringSplitOptions.None));
				if (card == null)
					continue;
				inventory.AddCard(card);
				if (card.IsCardEquip)
				{
					card.IsCardEquip = false;
					cardSlot.EquipCardOnSlot(card);
				}
			}
		}
		userPocket = UserPocket.CreateUserPocket(userData.GetData(UserData.DATATYPE.CRYSTALPOINT), inventory, cardSlot);
	}

	public void SaveSpecialUpgradeInfo()
	{
		Save();
	}

	/// <summary>
	/// A card record of UserPocket.ExportToString_Inven: level, type, [tower id, effect,] equip, price.
	/// </summary>
	private CardBase ParseCard(string[] fields)
	{
		int level = Convert.ToInt32(fields[0]);
		CardType type = (CardType)Convert.ToInt32(fields[1]);
		int field = 2;
		int towerID = 0;
		TowerCardType effect = TowerCardType.None;
		if (type == CardType.NormalTower)
		{
			towerID = Convert.ToInt32(fields[field++]);
			effect = (TowerCardType)Convert.ToInt32(fields[field++]);
		}
		bool equip = fields[field++] == "1";
		int sellPrice = Convert.ToInt32(fields[field]);
		return CardSystemManager.GetInstance.CreateCardFixedValue(level, type, towerID, effect, equip, sellPrice);
	}

	private void StorePocket()
	{
		userData.SetData(UserData.DATATYPE.CRYSTALPOINT, userPocket.UserCrystal);
		userData.SetString(UserData.DATATYPE.CARDINVENTORY, userPocket.ExportToString_Inven());
		userData.SetData(UserData.DATATYPE.OPENEDEQUIPSLOTCNT, CardEquipSlotViewer.openedSlotCnt);
		userData.SetData(UserData.DATATYPE.UPGRADETUTORSEE, SU_TutorialView.sawTutor);
	}
	#endregion

	#region crystals and cards
	public int GetUserCrystal
	{
		get { return userPocket.UserCrystal; }
	}

	/// <summary>
	/// Adds delta crystals (negative: spends) and saves; refuses, changing nothing, when the balance
	/// would go below 0.
	/// </summary>
	public bool CrystalTransaction(TRANSACTION_TYPE type, int delta)
	{
		int balance = userPocket.UserCrystal;
		if (balance + delta < 0)
		{
			Debug.Log("crystal transaction refused : " + type + " " + delta + " of " + balance);
			return false;
		}
		userPocket.UserCrystal = balance + delta;
		Save();
		return true;
	}

	public UserPocket GetPocket
	{
		get { return userPocket; }
	}

	public void SetUserPocket(UserPocket pocket)
	{
		userPocket = pocket;
	}

	public void SetCardSlot(CardSlot slot)
	{
		userPocket.SetCardSlot(slot);
	}

	/// <summary>
	/// Gives a level 1 core card (the core card that the stage 4 tutorial needs), if the inventory
	/// has room, and saves.
	/// </summary>
	public void AddCoreLV1CardForTutorialEvent()
	{
		userPocket.GetCardInventory.AddCard(CardGenerator.CreateCard(CardType.CoreShield, 1));
		Save();
	}

	/// <summary>
	/// Grants the reward card of each sub-mission of this stage that has one (SubMissionStrMgr's
	/// mission keys), cleared in this battle for the first time (SubMissionEventCollector.IsCardRewardEarned);
	/// with the inventory full the card is sold for crystals at once. Returns the crystals of the sale, 0 when no
	/// card was sold.
	/// </summary>
	public int AddCardForSubmissionReward()
	{
		SubMissionEventCollector collector = GameAssetManagers.GetInstance.subMissionEventCollector;
		int sellPrice = 0;
		for (int mission = 1; mission <= 3; mission++)
		{
			if (!collector.IsCardRewardEarned(mission - 1))
				continue;

			CardBase card = CreateSubmissionRewardCard(GameContext.GetInstance.StageNum * 10 + mission);
			if (userPocket.GetCardInventory.AddCard(card) < 0)
			{
				sellPrice += card.sellPrice;
				CrystalTransaction(TRANSACTION_TYPE.SUBMISSION_SUCCESS, card.sellPrice);
			}
			Save();
		}
		return sellPrice;
	}

	/// <summary>
	/// The level 1 card of a mission key, as SubMissionStrMgr names it: core shield, ether count,
	/// cost down (melee and the special tower) or power up (laser).
	/// </summary>
	private static CardBase CreateSubmissionRewardCard(int missionKey)
	{
		switch (missionKey)
		{
		case SubMissionStrMgr.STAGEMISSIONKEY1:
			return CardGenerator.CreateCard(CardType.CoreShield, 1);
		case SubMissionStrMgr.STAGEMISSIONKEY2:
			return CardGenerator.CreateCard(CardType.Ether, 1);
		case SubMissionStrMgr.STAGEMISSIONKEY4:
			return CardGenerator.CreateCard(CardType.NormalTower, 1, 611, (int)TowerCardType.IncreasePower);
		case SubMissionStrMgr.STAGEMISSIONKEY5:
			return CardGenerator.CreateCard(CardType.NormalTower, 1, TowerID.SlowTower, (int)TowerCardType.ReduceConstructionCost);
		case SubMissionStrMgr.STAGEMISSIONKEY3:
		default:
			return CardGenerator.CreateCard(CardType.NormalTower, 1, 111, (int)TowerCardType.ReduceConstructionCost);
		}
	}
	#endregion

	#region progress records
	public List<bool> GetLockedStageList()
	{
		return lockedStageList;
	}

	public List<int> GetModeClearInfoList()
	{
		return modeClearInfoList;
	}

	public void UnlockStage(int stage)
	{
		if (stage < 1 || stage > MAX_STAGE)
			return;
		userData.SetData(UserData.DATATYPE.STAGEUNLOCK, 1, stage);
		lockedStageList[stage - 1] = false;
	}

	/// <summary>
	/// The clear mode bits of a stage (STAGECLEARMODE: normal 4, hell 2, endless 1); 0 never cleared.
	/// </summary>
	public int GetClearMode(int stage)
	{
		return userData.GetData(UserData.DATATYPE.MODECLEARINFO, stage);
	}

	/// <summary>
	/// Marks the stage cleared in the current StageMode.
	/// </summary>
	public void SetClearMode(int stage)
	{
		int mode = GetClearMode(stage);
		switch (StageMode)
		{
		case STAGEMODE.NORMAL:
			mode |= (int)STAGECLEARMODE.NORMAL;
			break;
		case STAGEMODE.HELL:
			mode |= (int)STAGECLEARMODE.HELL;
			break;
		case STAGEMODE.ENDLESS:
			mode |= (int)STAGECLEARMODE.ENDLESS;
			break;
		}
		userData.SetData(UserData.DATATYPE.MODECLEARINFO, mode, stage);
		modeClearInfoList[stage - 1] = mode;
	}

	/// <summary>
	/// The best result grade of a stage: 1-3 stars in normal, 4-6 in hell.
	/// </summary>
	public int GetClearResultStarCnt(int stage)
	{
		return userData.GetData(UserData.DATATYPE.PERFECTCLEAR, stage);
	}

	public void SetClearResultStarCnt(int stage, int grade)
	{
		if (grade > GetClearResultStarCnt(stage))
			userData.SetData(UserData.DATATYPE.PERFECTCLEAR, grade, stage);
	}

	public void HellClear(int stage)
	{
		userData.SetData(UserData.DATATYPE.HELLCLEAR, 1, stage);
	}

	/// <summary>
	/// A hell clear with the cores untouched: the best grade.
	/// </summary>
	public void PrefectClear(int stage)
	{
		SetClearResultStarCnt(stage, 6);
	}

	public int GetCrystalUnlockLastStage()
	{
		return userData.GetData(UserData.DATATYPE.CRYSTAL_UNLOCK_LASTSTAGE);
	}

	public void SetCrystalUnlockLastStage(int stage)
	{
		userData.SetData(UserData.DATATYPE.CRYSTAL_UNLOCK_LASTSTAGE, stage);
	}

	public int GetSubMissionValue(int stage)
	{
		return userData.GetData(UserData.DATATYPE.SUBMISSION, stage);
	}

	/// <summary>
	/// The cleared sub-missions of a stage, one SUCCESS_SUBMISSION bit each.
	/// </summary>
	public void SetSubMissionValue(int stage, int value)
	{
		userData.SetData(UserData.DATATYPE.SUBMISSION, value, stage);
	}

	public int GetEndlessOverWaveCount(int stage)
	{
		return userData.GetData(UserData.DATATYPE.ENDLESS_OVER_WAVE, stage);
	}

	public void SetEndlessOverWaveCount(int stage, int waves)
	{
		if (waves > GetEndlessOverWaveCount(stage))
			userData.SetData(UserData.DATATYPE.ENDLESS_OVER_WAVE, waves, stage);
	}

	public void MaxEndlessWaveCount(int wave)
	{
		if (wave > GetMaxEndlessWave())
			userData.SetData(UserData.DATATYPE.MAXENDLESSWAVECOUNT, wave);
	}

	public int GetMaxEndlessWave()
	{
		return userData.GetData(UserData.DATATYPE.MAXENDLESSWAVECOUNT);
	}

	public int GetKillCount()
	{
		return userData.GetData(UserData.DATATYPE.UNITDESTROYED);
	}

	public void AddKillCount()
	{
		userData.SetData(UserData.DATATYPE.UNITDESTROYED, GetKillCount() + 1);
	}

	public int AddPlayCount()
	{
		int played = userData.GetData(UserData.DATATYPE.STAGEPLAYED) + 1;
		userData.SetData(UserData.DATATYPE.STAGEPLAYED, played);
		return played;
	}

	public bool IsStoreReviewed()
	{
		return userData.GetData(UserData.DATATYPE.STOREREVIEWED) == 1;
	}

	public void StoreReviewed()
	{
		userData.SetData(UserData.DATATYPE.STOREREVIEWED, 1);
	}

	public bool GetTheme2_Unlocked()
	{
		return userData.GetData(UserData.DATATYPE.THEME2_UNLOCKED) == 1;
	}

	public void SetTheme2_Unlocked()
	{
		userData.SetData(UserData.DATATYPE.THEME2_UNLOCKED, 1);
	}

	public bool IsSawUnit(int unitID)
	{
		return userData.GetData(UserData.DATATYPE.UNITDISCOVERED, unitID) == 1;
	}

	/// <summary>
	/// Records an enemy met for the first time (the enemy encyclopedia unlocks it) and queues its tool tip, which
	/// the HUD's new enemy button opens.
	/// </summary>
	public void SetSawUnit(int unitID)
	{
		RecordFirstTime(UserData.DATATYPE.UNITDISCOVERED, unitID, newUnitList, hud => hud.OnVisibleTutoEnemy());
	}

	public bool IsTowerBuilt(int towerID)
	{
		return userData.GetData(UserData.DATATYPE.TOWERBUILT, towerID) == 1;
	}

	/// <summary>
	/// Records a tower built for the first time (the tower encyclopedia unlocks it) and queues its tool tip, which
	/// the HUD's new tower button opens.
	/// </summary>
	public void SetTowerBuilt(int towerID)
	{
		RecordFirstTime(UserData.DATATYPE.TOWERBUILT, towerID, newTowerList, hud => hud.OnVisibleTutoTower());
	}

	/// <summary>
	/// The first time only: records the id under the type, queues it for its tool tip and shows the HUD's button for it.
	/// </summary>
	private void RecordFirstTime(UserData.DATATYPE type, int id, Queue<int> newList, Action<UI_Scene_BattleField> showButton)
	{
		if (userData.GetData(type, id) == 1)
			return;
		userData.SetData(type, 1, id);
		newList.Enqueue(id);
		UI_Scene_BattleField hud = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		if (hud != null)
			showButton(hud);
	}

	public bool IsSilverEyeUsed()
	{
		return userData.GetData(UserData.DATATYPE.SILVEREYEUSED, GameContext.GetInstance.StageNum) == 1;
	}

	public void SetSilverEyeUsed()
	{
		userData.SetData(UserData.DATATYPE.SILVEREYEUSED, 1, GameContext.GetInstance.StageNum);
	}

	public int GetTutorialStateNum()
	{
		return userData.GetData(UserData.DATATYPE.TUTORIAL_STATENUM);
	}

	/// <summary>
	/// Keeps the furthest tutorial step reached, which the tutorial of a later stage checks.
	/// </summary>
	public void SetTutorialStateNum()
	{
		int step = (int)GameAssetManagers.GetInstance.EventTutorial.CurrentTutorialEvent;
		if (step > GetTutorialStateNum())
			userData.SetData(UserData.DATATYPE.TUTORIAL_STATENUM, step);
	}

	public bool IsTutorialFinishedInStage(int stage)
	{
		return userData.GetData(UserData.DATATYPE.TUTORIAL_FINISHED, stage) == 1;
	}

	/// <summary>
	/// Marks the tutorial of the stage in play finished (1) or not (0).
	/// </summary>
	public void SetTutorialFinishedInStage(int finished)
	{
		userData.SetData(UserData.DATATYPE.TUTORIAL_FINISHED, finished, GameContext.GetInstance.StageNum);
	}

	/// <summary>
	/// Records an achievement (1 to 44) the first time and shows its message.
	/// </summary>
	public void UnlockAchievement(int achievement)
	{
		if (userData.GetData(UserData.DATATYPE.ACHIEVEMENT, achievement) == 1)
			return;
		userData.SetData(UserData.DATATYPE.ACHIEVEMENT, 1, achievement);
		AchiveMsgHelper.GetInstance.ShowAchivement(achievement);
	}

	public Queue<int> GetNewUnitList()
	{
		return newUnitList;
	}

	public Queue<int> GetNewTowerList()
	{
		return newTowerList;
	}
	#endregion

	#region checkpoint
	/// <summary>
	/// Above 0 when a battle checkpoint is saved.
	/// </summary>
	public int CheckpointAvailable()
	{
		return userData.GetData(UserData.DATATYPE.CHECKPOINTSAVED);
	}

	public void DeleteCheckpoint()
	{
		userData.SetData(UserData.DATATYPE.CHECKPOINTSAVED, 0);
	}

	/// <summary>
	/// Saves the battle in play at a checkpoint wave: its stage, the wave script's position and the main cores' hp.
	/// </summary>
	public void SaveCheckpoint()
	{
		GameContext context = GameContext.GetInstance;
		userData.SetData(UserData.DATATYPE.CHECKPOINTSAVED, 1);
		userData.SetData(UserData.DATATYPE.CHECKPOINTSTAGE, context.StageNum);
		userData.SetData(UserData.DATATYPE.CHECKPOINTENEMY, GameAssetManagers.GetInstance.waveControl.GetWaveCount());
		userData.SetData(UserData.DATATYPE.CHECKPOINTCORE, (int)CorePool.GetInstance.GetMainCoreListCurrentTotalHP());
		Save();
	}

	/// <summary>
	/// Enters the battle of the saved checkpoint, resuming from it.
	/// </summary>
	public void LoadCheckpoint()
	{
		SceneMover sceneMover = GameContext.GetInstance.sceneMover;
		sceneMover.GotoBattlefieldStage(userData.GetData(UserData.DATATYPE.CHECKPOINTSTAGE));
		sceneMover.ResumeCheckpoint = true;
	}

	/// <summary>
	/// The battle entered from the checkpoint goes on from it: the wave script from the saved entry,
	/// with the cores that the script brought up before it, at the saved hp.
	/// </summary>
	public void RestoreCheckpoint()
	{
		WaveControlBase waver = GameAssetManagers.GetInstance.waveControl;
		int position = userData.GetData(UserData.DATATYPE.CHECKPOINTENEMY);
		for (; waver.GetWaveCount() < position; waver.AddWaveCount())
		{
			WaveProperty entry = waver.GetCurrentWaveProperty();
			if (entry.m_Type == (int)WaveProperty.WaveType.CORE_ACTIVATION)
				CorePool.GetInstance.ActivateCore(entry.m_Location);
		}
		StageTime = waver.GetCurrentWaveProperty().m_Time;

		CorePool corePool = CorePool.GetInstance;
		float hpRatio = (float)userData.GetData(UserData.DATATYPE.CHECKPOINTCORE) / corePool.MainCorestoalMaxHP;
		foreach (CoreBase core in corePool.GetMainCoreList())
		{
			core.hp = core.MaxHP * hpRatio;
		}
	}
	#endregion

	#region the stage in play
	/// <summary>
	/// The game speed (1 or 2), which is the time scale while the game runs.
	/// </summary>
	public int GameSpeed
	{
		get { return gameSpeed; }
		set
		{
			gameSpeed = Mathf.Clamp(value, 1, 2);
			Time.timeScale = gameSpeed;
		}
	}

	public void PauseGameTime()
	{
		Time.timeScale = 0f;
	}

	public void ResumeGameTime()
	{
		Time.timeScale = gameSpeed;
	}

	public void InitIngameData()
	{
		Money = 0;
		StageTime = 0f;
		isGameStart = false;
		resourceUnder1000 = false;
		CurrentAStarFactor = 1;
		GameSpeed = 1;
		gameScore = new GameScore();
	}
	#endregion

	#region GMS
	public void ApplyUserNo()
	{
		gmsData.UserNo = userData.GetData(UserData.DATATYPE.USERNO);
	}

	public void SetUserNo(int userNo)
	{
		userData.SetData(UserData.DATATYPE.USERNO, userNo);
		gmsData.UserNo = userNo;
	}

	public void GMS_AddData(int actionID, int itemID, int amountPrev, int amountVar)
	{
		gmsData.AddData(actionID, itemID, amountPrev, amountVar);
	}

	public void GMS_SendAssetVarLog()
	{
		gmsData.SendAssetVarLog();
	}

	public void GMS_SendLogInfo()
	{
		gmsData.SendLoginInfo();
	}

	public List<GMSData.NoticeItem> GMS_GetNoticeList()
	{
		return gmsData.GetNoticeList();
	}

	public List<GMSData.GiftItem> GMS_GetGiftList()
	{
		return gmsData.GetGiftList();
	}

	public bool GMS_GiftReceiveConfirm(int giftIndex)
	{
		return gmsData.GiftReceiveConfirm(giftIndex);
	}

	public List<GMSData.LeaderboardPlayerInfo> GMS_GetLeaderboardList(int rankType, int rank, int count)
	{
		return gmsData.GetLeaderboardList(rankType, rank, count);
	}

	public void GMS_SendFirstPurchase()
	{
		gmsData.SendFirstPurchase();
	}

	public bool GMS_CheckFirstPurchase()
	{
		return gmsData.CheckFirstPurchase();
	}

	public bool GMS_CheckFirstPlay()
	{
		return gmsData.CheckFirstPlay();
	}

	public void ReportLeaderboard()
	{
		gmsData.SendRankRecord();
	}
	#endregion
}
