/*
 * Keeps system options and login details as encrypted entries, keyed by the plain DATATYPE name.
 * InitData writes the defaults. SetOptionToPlayerPref copies the live sound, input, language and
 * guest state into the store, and ApplyOption pushes stored values back into the game. Save
 * exports everything under the name SYSTEM. Load resets to defaults before parsing that file, so
 * any key missing from the file keeps its default.
 */
using System;
using UnityEngine;

public class SystemData : IData
{
	public enum DATATYPE
	{
		VOLUMEBGM,
		VOLUMESE,
		VIBRATION,
		SHOWNAVILINE,
		LANGUAGE,
		LASTPLAYERID,
		LASTPLAYERNAME,
		GUESTID,
		GUESTNAME,
		KEEPVER6GUESTNAME,
	}
	
	public SystemData()
	{
		// INIT DATA
		InitData();
	}
	
	/// <summary>
	/// Init Data
	/// </summary>
	public void InitData()
	{
		// Volumes are stored as tenths, so 6 here becomes 0.6 in ApplyOption.
		SetData(DATATYPE.VOLUMEBGM, 6);
		SetData(DATATYPE.VOLUMESE, 10);
		SetData(DATATYPE.VIBRATION, 1);
		SetData(DATATYPE.LANGUAGE, ConvertSystemLanguageToGameLanguageValue());
		SetData(DATATYPE.SHOWNAVILINE, 1);
		
		// for LOGIN DATA
		SetData(DATATYPE.LASTPLAYERID, 0);
		SetString(DATATYPE.LASTPLAYERNAME, "Guest");
		SetData(DATATYPE.GUESTID, 0);
		SetString(DATATYPE.GUESTNAME, "Guest");
		SetData(DATATYPE.KEEPVER6GUESTNAME, 0);

	}

	public bool KeepingVer6GuestName()
	{
		// Only a stored value of exactly 1 counts as kept; the default 0 from InitData reads
		// false.
		return GetData( DATATYPE.KEEPVER6GUESTNAME, 1 ) == 1;
	}

	public void SetKeepVer6GuestName()
	{
		SetData( DATATYPE.KEEPVER6GUESTNAME, 1);
	}
	
	public void SetOptionToPlayerPref()
	{
		GameContext _context = GameContext.GetInstance;
		// Dividing by 0.1f turns a volume of 0.6 into 6. The int cast truncates rather than
		// rounds.
		SetData(DATATYPE.VOLUMEBGM, (int)(_context.soundManager.BGMVolume / 0.1f));	// 0.0f ~ 1.0f
		SetData(DATATYPE.VOLUMESE, (int)(_context.soundManager.SEVolume / 0.1f));	// 0.0f ~ 1.0f
		if (_context._input.vibEnable)
		{
			SetData(DATATYPE.VIBRATION, 1);
		}
		else
		{
			SetData(DATATYPE.VIBRATION, 0);
		}
		SetData(DATATYPE.LANGUAGE, _context.localizedStringData.LocalizeState);
		SetData(DATATYPE.SHOWNAVILINE, _context.ShowDebugInfo ? 1 : 0);

		// for LOGIN DATA
		int logintmpInt = -1;
		// GUEST ID
		if (Int32.TryParse(_context.gameData.GuestID, out logintmpInt))
		{
			// Reached only when GuestID parses as an int; otherwise GUESTID keeps its previous
			// value.
			SetData(DATATYPE.GUESTID, logintmpInt);
		}
		// GUEST NAME
		SetString(DATATYPE.GUESTNAME, _context.gameData.GuestName);
	}
	
	public void ApplyOption()
	{
		GameContext _context = GameContext.GetInstance;
		
		// A key absent from the store reads back as 0, which gives zero volume; InitData makes
		// sure the keys exist.
		_context.soundManager.BGMVolume = GetData(DATATYPE.VOLUMEBGM, 1) * 0.1f;	// 0.0f ~ 1.0f
		_context.soundManager.SEVolume = GetData(DATATYPE.VOLUMESE, 1) * 0.1f;	// 0.0f ~ 1.0f
		_context.soundManager.ApplyVolume();	// APPLY IT!!
		
		if (GetData(DATATYPE.VIBRATION, 1) == 1)
			_context._input.vibEnable = true;
		else
			_context._input.vibEnable = false;
		
		// The stored value comes from ConvertSystemLanguageToGameLanguageValue or from
		// LocalizeState.
		_context.localizedStringData.LoadString(GetData(DATATYPE.LANGUAGE, 1));
		
		if (GetData(DATATYPE.SHOWNAVILINE, 1) == 1)
			_context.ShowDebugInfo = true;
		else
			_context.ShowDebugInfo = false;
		
		// for LOGIN DATA
		// GUEST ID
		_context.gameData.GuestID = GetData(DATATYPE.GUESTID).ToString();
		// GUEST NAME
		_context.gameData.GuestName = GetString(DATATYPE.GUESTNAME);
		
	}


	// For Get Function
	public int GetData(DATATYPE key, int index = 1)
	{
		// GenerateKey ignores the index for every SystemData type, so the default of 1 here and -1
		// in SetData give the same key.
		return GetData(GenerateKey(key, index));
	}
	public void SetData(DATATYPE key, int value, int index = -1)
	{
		SetData(GenerateKey(key, index), value);
	}
	public void SetString(DATATYPE key, string value)
	{
		SetString(GenerateKey(key, -1), value);
	}
	public string GetString(DATATYPE key)
	{
		return GetString(GenerateKey(key, -1));
	}
	
	
	public void Save()
	{
		GameContext _context = GameContext.GetInstance;

		// Before exporting, the last-player ID and name are refreshed from the current game data.
		// An unparsable UserID leaves LASTPLAYERID unchanged.
		int logintmpInt = -1;
		// LAST PLAYER ID
		if (Int32.TryParse(_context.gameData.UserID, out logintmpInt))
		{
			SetData(DATATYPE.LASTPLAYERID, logintmpInt);
		}
		// LAST PLAYER NAME
		SetString(DATATYPE.LASTPLAYERNAME, _context.gameData.UserName);
		
		Debug.Log("LAST : " + GetData(DATATYPE.LASTPLAYERID));
		Debug.Log("LAST : " + GetString(DATATYPE.LASTPLAYERNAME));
		
		Debug.Log("GUEST : " + GetData(DATATYPE.GUESTID));
		Debug.Log("GUEST : " + GetString(DATATYPE.GUESTNAME));
		
		string saveData = ExportSaveData();
		
		// ExportSaveData returns the encrypted text of both maps.
		GameContext.GetInstance.gameData.dataio.Save("SYSTEM", saveData);
	}
	
	public void Load()
	{
		// InitData runs before parsing for two reasons. Keys missing from the file keep their
		// defaults, and the name keys already exist as string entries, so a numeric-looking name
		// stays a string.
		string saveData = GameContext.GetInstance.gameData.dataio.Load("SYSTEM");
		
		// 현재 클래스의 모든 데이터를 초기화한다.
		InitData();
		
		// 읽어들인 파일값을 파싱해서 저장
		ParseStringToSaveData( saveData );

		// After loading, the game's UserName and UserID come from the last-player entries.
		GameContext.GetInstance.gameData.UserName = GetString(DATATYPE.LASTPLAYERNAME);
		GameContext.GetInstance.gameData.UserID = GetData(DATATYPE.LASTPLAYERID).ToString();
	}



	int  ConvertSystemLanguageToGameLanguageValue()
	{
		if (ComponentSwitch.c2sHub)
		{
			// c2shub 은 중국어 구분이 쉬움. 
			switch (Application.systemLanguage)
			{
			// With the hub: Korean 1, English 2, Japanese 3, French 4, Chinese 6, German 8, and
			// any other language falls back to 2.
			case SystemLanguage.Korean:
				return 1;
			case SystemLanguage.English:
				return 2;
			case SystemLanguage.Japanese:
				return 3;
			case SystemLanguage.French:
				return 4;
			case SystemLanguage.German:
				return 8;
			case SystemLanguage.Chinese:
				return 6;
			default:
				return 2;
			}
		}
		else
		{
			// LG TVTAP cannot get multiple language. never get Chinese language.
			switch (Application.systemLanguage)
			{
			// Without the hub, only Korean gets its own value; every other language maps to 2.
			case SystemLanguage.Korean:
				return 1;
			default:
				return 2;
			}
		}
	}

	//	THIS IS STATIC FUNCTION, so DONT need to create instance of the class
	protected static string GenerateKey(DATATYPE datatype, int index = -1)	// default parameter must be at last
	{
		// A type not listed below would produce an empty key; every current member is listed, and
		// each maps to its own enum name.
		string resultKey = string.Empty;
		
		switch (datatype)
		{
		case DATATYPE.VOLUMEBGM:
		case DATATYPE.VOLUMESE:
		case DATATYPE.VIBRATION:
		case DATATYPE.SHOWNAVILINE:
		case DATATYPE.LANGUAGE:
			
		case DATATYPE.LASTPLAYERID:
		case DATATYPE.LASTPLAYERNAME:
		case DATATYPE.GUESTID:
		case DATATYPE.GUESTNAME:
		case DATATYPE.KEEPVER6GUESTNAME:
			resultKey = datatype.ToString();
			break;	
		}
		return resultKey;
	}

}
