/*
 * Holds a player's progress as encrypted int and string entries, keyed by DATATYPE name plus an
 * optional stage, unit, tower or achievement number. InitData writes defaults for every entry,
 * reading unit and tower IDs from the enemy and tower tables. Load and LoadOldGuestData run
 * InitData and then parse a saved file over those defaults. Save writes the exported text to a
 * file named after the current UserID. SaveCloud and LoadCloud send or fetch the same exported
 * text through GalrarexWrapper; a finished download is saved locally and then reloaded.
 */
using System;
using UnityEngine;

public class UserData : IData
{
	public enum DATATYPE
	{
		STAGEUNLOCK,
		MODECLEARINFO,
		PERFECTCLEAR,
		HELLCLEAR,		// LEGACY
		TOWERBUILT,
		UNITDISCOVERED,
		PLAYER_NAME,
		TUTORIAL_STATENUM,
		ACHIEVEMENT,
		
		// DESTROY && BUILD COUNT
		UNITDESTROYED,
		TOWERBUILDCOUNT,
		TOWERSELLCOUNT,
		MAXENDLESSWAVECOUNT,	// LEGACY
		ENDLESS_OVER_WAVE,
		CRYSTAL_UNLOCK_LASTSTAGE,
		FEATURE,
		TUTORIAL_FINISHED,

		CHECKPOINTSAVED, 
		CHECKPOINTSTAGE,
		CHECKPOINTTOWER,
		CHECKPOINTCORE,
		CHECKPOINTENEMY,
		CRYSTALPOINT,
		CARDINVENTORY,
		CARDEQUIPSLOT,
		UPGRADETUTORSEE,
		SILVEREYEUSED,
		SUBMISSION,				// NO NEW GAME

		STAGEPLAYED,
		STOREREVIEWED,

		OPENEDEQUIPSLOTCNT,
		THEME2_UNLOCKED,

		USERNO,
	}

	/// <summary>
	/// USERNO is set only here, after InitData, so the InitData calls made by Load do not reset it.
	/// </summary>
	public UserData()
	{
		// INIT DATA
		InitData();

		// for LGTV
		SetData(DATATYPE.USERNO, 0);
	}

	//	THIS IS STATIC FUNCTION, so DONT need to create instance of the class
	protected static string GenerateKey(DATATYPE datatype, int index = -1)	// default parameter must be at last
	{
		string resultKey = string.Empty;

		switch (datatype)
		{
		case DATATYPE.STAGEUNLOCK:
		case DATATYPE.MODECLEARINFO:
		case DATATYPE.PERFECTCLEAR:
		case DATATYPE.HELLCLEAR:
		case DATATYPE.ACHIEVEMENT:
		case DATATYPE.ENDLESS_OVER_WAVE:
		case DATATYPE.TUTORIAL_FINISHED:
		case DATATYPE.SILVEREYEUSED:
		case DATATYPE.SUBMISSION:
			// Indexed types get a two-digit suffix, e.g. STAGEUNLOCK with index 3 becomes
			// STAGEUNLOCK03, and index -1 gives STAGEUNLOCK-01.
			resultKey = datatype.ToString() + index.ToString("00");
			break;	
						
		case DATATYPE.TOWERBUILT:
		case DATATYPE.UNITDISCOVERED:
			// Unit and tower IDs are appended unpadded, e.g. TOWERBUILT with 1203 gives
			// TOWERBUILT1203.
			resultKey = datatype.ToString() + index.ToString();
			break;
			
		case DATATYPE.PLAYER_NAME:
		case DATATYPE.TUTORIAL_STATENUM:
		case DATATYPE.UNITDESTROYED:
		case DATATYPE.TOWERBUILDCOUNT:
		case DATATYPE.TOWERSELLCOUNT:
		case DATATYPE.MAXENDLESSWAVECOUNT:
		case DATATYPE.CRYSTAL_UNLOCK_LASTSTAGE:
		case DATATYPE.FEATURE:
		case DATATYPE.CHECKPOINTSAVED:
		case DATATYPE.CHECKPOINTSTAGE:
		case DATATYPE.CHECKPOINTTOWER:
		case DATATYPE.CHECKPOINTCORE:
		case DATATYPE.CHECKPOINTENEMY:
		case DATATYPE.CRYSTALPOINT:
		case DATATYPE.CARDINVENTORY:
		case DATATYPE.CARDEQUIPSLOT:
		case DATATYPE.UPGRADETUTORSEE:
		case DATATYPE.STAGEPLAYED:
		case DATATYPE.STOREREVIEWED:
		case DATATYPE.OPENEDEQUIPSLOTCNT:
		case DATATYPE.THEME2_UNLOCKED:
		case DATATYPE.USERNO:
			// These ignore the index and use the bare enum name.
			resultKey = datatype.ToString();
			break;
		}
		return resultKey;
	}
	
	/// <summary>
	/// Init Data
	/// </summary>
	public void InitData()
	{
		//	STAGE
		for (int i = 1; i <= 28; ++i)
		{
			//	LEGACY
			SetData(DATATYPE.HELLCLEAR, 0, i);
			
			//	PERFECT CLEAR FLAG
			SetData(DATATYPE.PERFECTCLEAR, 0, i);

			//	STAGE UNLOCK
			SetData(DATATYPE.STAGEUNLOCK, 0, i);

			//	STAGE MODE CLEAR
			SetData(DATATYPE.MODECLEARINFO, 0, i);

			//	RECORD ENDLESS MODE, the furthest reached wave
			SetData(DATATYPE.ENDLESS_OVER_WAVE, 0, i);

			//	SILVEREYE USED HISTORY
			SetData(DATATYPE.SILVEREYEUSED, 0, i);

			// Each of stages 1 to 28 gets every per-stage flag zeroed, giving keys such as
			// SUBMISSION01 through SUBMISSION28.
			SetData(DATATYPE.SUBMISSION, 0, i);

			SetData(DATATYPE.TUTORIAL_FINISHED, 0, i);
		}

		//	the first stage is unlocked
		SetData(DATATYPE.STAGEUNLOCK, 1, 1);		// UnLock

		
		//	Clear Mode를 초기화 한다.
		SetData(DATATYPE.MODECLEARINFO, 0, 1);

		// Stage 21 also starts unlocked, alongside stage 1.
		SetData(DATATYPE.STAGEUNLOCK, 1, 21);		// UnLock
		
		
		// 출현한 유닛을 초기화 한다.
		var cloader = new CSVLoader("unit/Enemy.upd");
		// Each table line begins with a unit ID. Only IDs above 0 whose last three digits are
		// below 100 get a discovery flag: 2005 qualifies, but 2150 does not.
		for (uint i = 0; i < cloader.LineMaxNum; ++i)
		{
			int unitID = cloader.GetInt();
			// NPC 는 제외한다.
			if (unitID % 1000 < 100 && unitID > 0)
			{
				SetData(DATATYPE.UNITDISCOVERED, 0, unitID);
			}
			cloader.NextLine();
		}

		// 타워를 초기화 한다.
		cloader = new CSVLoader("tower/Tower.tpd");
		for (uint i = 0; i < cloader.LineMaxNum; ++i)
		{
			int towerID = cloader.GetInt();
			// Every tower ID in the table gets a built flag, with no filtering.
			SetData(DATATYPE.TOWERBUILT, 0, towerID);
			cloader.NextLine();
		}

		// Achieve
		for (int i = 1; i < 45; ++i)
		{
			// Achievements 1 to 44 get flags, the same range that AchiveMsgHelper maps.
			SetData(DATATYPE.ACHIEVEMENT, 0, i);
		}
		
		// String
		SetString(DATATYPE.PLAYER_NAME, "Guest");
		
		SetData(DATATYPE.TUTORIAL_STATENUM ,0);
		
		SetData(DATATYPE.CRYSTAL_UNLOCK_LASTSTAGE, 4);	// 초반에는 히든 타워가 없잖으니까
		SetData(DATATYPE.FEATURE, 0); 
		SetData(DATATYPE.UPGRADETUTORSEE, 0);


		// Tower Kill Infomation 초기화
		SetData(DATATYPE.UNITDESTROYED, 0);		//	count
		SetData(DATATYPE.TOWERBUILDCOUNT, 0);	//	count						
		SetData(DATATYPE.TOWERSELLCOUNT, 0);	//	count

		SetData(DATATYPE.MAXENDLESSWAVECOUNT, 0);	//	LEGACY

		SetData(DATATYPE.CHECKPOINTSAVED, 0);	//	SAVED(LOADED)?

		SetData(DATATYPE.CRYSTALPOINT, 0);

		// Card
		SetString(DATATYPE.CARDINVENTORY, string.Empty);
		// Card data is kept as strings. Creating the entries first means a numeric card string in
		// a file stays a string when Load parses it.
		SetString(DATATYPE.CARDEQUIPSLOT, string.Empty);

		// Stage Played
		SetData(DATATYPE.STAGEPLAYED, 0);

		// Store Review Count
		SetData(DATATYPE.STOREREVIEWED, 0);

		// The starting count comes from CardEquipSlotViewer.openedInitSlotCnt.
		SetData(DATATYPE.OPENEDEQUIPSLOTCNT, CardEquipSlotViewer.openedInitSlotCnt);

		SetData(DATATYPE.THEME2_UNLOCKED, 0 );
	}

	public int GetData(DATATYPE key, int index = 1)
	{
		return GetData(GenerateKey(key, index));
	}
	public void SetData(DATATYPE key, int val, int index = -1)
	{
		SetData(GenerateKey(key, index), val);
	}
	public void SetString(DATATYPE key, string val)
	{
		SetString(GenerateKey(key, -1), val);
	}
	public string GetString(DATATYPE key)
	{
		return GetString(GenerateKey(key, -1));
	}
	
	private string GetSavefileName()
	{
		// The name is UserData followed by the current UserID, so each user ID has its own file.
		return "UserData" + GameContext.GetInstance.gameData.UserID;
	}
	
	public void Save()
	{
		string saveData = ExportSaveData();
		
		if (saveData != null)
		{
			GameContext.GetInstance.gameData.dataio.Save( GetSavefileName() , saveData);	// AutoOverwrite
		}
		else
		{
			Debug.Log("save data is null");
		}
	}

	public void LoadOldGuestData()
	{
		InitData();

		// Reads this fixed guest file whatever the current UserID is; parsed values overwrite the
		// freshly reset defaults.
		string strFilename = "UserData00000000";		// GUEST
		string saveData = GameContext.GetInstance.gameData.dataio.Load(strFilename);
		
		Debug.Log("LOADING : " + strFilename);
		
		// 읽어들인 파일값을 파싱해서 저장
		ParseStringToSaveData( saveData );
	}

	public void Load()
	{
		InitData();
		
		string strFilename = GetSavefileName();
		
		// If the loaded text is null or empty, parsing logs an error and the InitData defaults
		// remain.
		string saveData = GameContext.GetInstance.gameData.dataio.Load(strFilename);
		
		Debug.Log("LOADING : " + strFilename);
		
		// 읽어들인 파일값을 파싱해서 저장
		ParseStringToSaveData( saveData );

		// initialize stage real time infos
		GameContext.GetInstance.gameData.InitStageRealTimeData();

	}
	public bool IsExistSaveFile()
	{
		return  GameContext.GetInstance.gameData.dataio.CheckDataExsits(GetSavefileName());
	}



	// SAVE DATA TO CLOUD
	public void SaveCloud(GalrarexWrapper.CallbackFunction SuccessCB, GalrarexWrapper.CallbackFunction FailCB) 
	{
		// Cloud sync is skipped in the Windows editor and when the hub switch is off; neither
		// callback runs in those cases.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		return;

		if (!ComponentSwitch.c2sHub)
		{
			Debug.Log("galrarex hub disabled. SaveCloud() ignored.");
			return;
		}

		GalrarexWrapper.UploadGameData(ExportSaveData(), SuccessCB, FailCB);
	}

	// LOAD DATA FROM CLOUD
	public void LoadCloud(GalrarexWrapper.CallbackFunction CompleteCB, GalrarexWrapper.CallbackFunction FailCB) 
	{
		if (Application.platform == RuntimePlatform.WindowsEditor)
			return;

		if (!ComponentSwitch.c2sHub)
		{
			Debug.Log("galrarex hub disabled. LoadCloud() ignored.");
			return;
		}
		// The caller's callback is stored and run later from OnCloudLoadComplete, so a second
		// LoadCloud before the download ends replaces it.
		cloudLoadComplete = CompleteCB;
		GalrarexWrapper.DownloadGameData(new GalrarexWrapper.CallbackFunction(OnCloudLoadComplete), FailCB);
	}
	private GalrarexWrapper.CallbackFunction cloudLoadComplete;

	private GalrarexWrapper galrarexHub;
	private void OnCloudLoadComplete()
	{
		Debug.Log("OnCloudLoadComplete");

		// Downloaded text is parsed after ResetSaveData. Save then writes it to the local file,
		// and Load re-reads it over fresh defaults, so memory matches the file.
		GameContext.GetInstance.gameData.ResetSaveData();

		ParseStringToSaveData(GalrarexWrapper.DownloadedData);

		GameContext.GetInstance.gameData.LoadSpecialUpgradeInfo();

		//for save load
		Save();
		Load();

		if(cloudLoadComplete != null)
			cloudLoadComplete();

		// Runs after the caller's completion callback.
		GalrarexWrapper.SetGameDataDownloadComplete();
	}
}
