/*
 * Keeps a per-user, locally saved queue of currency-change log entries and exchanges JSON requests
 * with a remote game management server. The constructor fills two id-to-name tables from CSV
 * files. AddData uses them to build each log entry, appends it to assetVarLog and rewrites the
 * save file, and Load restores that queue on start. SendAssetVarLog uploads the queue and clears
 * it only after the server accepts it. Every request method builds a JSONObject payload keyed by
 * userNo and passes it to SendPacket, which wraps, encrypts, posts and decrypts it and accepts
 * only ResultCode 100.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// GMS관련 통신동을 통제하는 클래스
/// </summary>
public class GMSData
{
	/// <summary>
	/// Only the member name travels, because SendPacket sends protocolName.ToString(), so renaming
	/// a member changes the request the server sees. Req members take implicit values 0 through 9,
	/// and each Res member is pinned 100 above its matching request, e.g. ReqLogin 0 and ResLogin
	/// 100.
	/// </summary>
	public enum ProtocolName
	{	//프론트로 들어오는 req
		ReqLogin,
		ReqNoticeList,
		ReqGiftList,
		ReqGiftReceiveConfirm,
		ReqRankRecord,
		ReqRanking,
		ReqAssetVarLog,
		ReqFirstBuy,
		ReqCheckFirstBuy,
		ReqFirstPlayed,
		//서버로 부터 오는 res
		ResLogin = 100,
		ResNoticeList = 101,
		ResGiftList = 102,
		ResGiftReceiveConfirm = 103,
		ResRankRecord = 104,
		ResRanking = 105,
		ResAssetVarLog = 106,
		ResFirstBuy = 107,
		ResCheckFirstBuy = 108,
		ResFirstPlayed = 109,

	}

	/// <summary>
	/// Index is the entry's position in the received list, assigned in GetNoticeList, not an id
	/// from the server.
	/// </summary>
	public struct NoticeItem
	{
		public int Index;
		public string comment;
		public string regDate;
	}

	/// <summary>
	/// Index holds the server's GiftNo, the number GiftReceiveConfirm expects back.
	/// </summary>
	public struct GiftItem
	{
		public int Index;
		public string comment;
		public int count;
	}

	/// <summary>
	/// Filled from one element of the ranking Data array in GetLeaderboardList.
	/// </summary>
	public struct LeaderboardPlayerInfo
	{
		public int rank;
		public int userNo;
		public string userName;
		public int hergusKilled;
		public int maxEndlessWave;
	}

	/// <summary>
	/// Action ids (keys of the GMS action list) that callers name
	/// </summary>
	public enum CollectSituation
	{
		/// <summary>
		/// Passed as an actionID to AddData, which indexes Action[actionID], so key 102 must exist
		/// in the action CSV or the lookup throws KeyNotFoundException.
		/// </summary>
		GIFT = 102,
	}

	/// <summary>
	/// Defaults to 0 until SendLoginInfo or the setter assigns it; every request reads this field
	/// directly, so requests made before login send 0.
	/// </summary>
	private int userNo;

	public int UserNo
	{
		get
		{
			return userNo;
		}
		set
		{
			Debug.Log("USERNO : " + value);
			userNo = value;
		}
	}

	/// <summary>
	/// 아이템의 종류에 따른 index값과 실재 아이템의 이를 매치시켜주는 Dictionary
	/// </summary>
	private Dictionary<int, string> Item;
	/// <summary>
	/// 화폐증감액을 보고하는 여러 arg에 대한 Dictionary 클래스
	/// </summary>
	private Dictionary<int, string> Action;

	/// <summary>
	/// 서버에게 보내줄 로그들을 누적하는 리스트
	/// </summary>
	protected List<string> assetVarLog = new List<string>();

	/// <summary>
	/// GMS 서버 url
	/// </summary>
	static string ServerUrl { get { return System.Environment.GetEnvironmentVariable("GMS_SERVER_URL") ?? "http://gms.example/game/entryway.php"; } }
	/// <summary>
	/// Initializes a new instance of the <see cref="GMSData"/> class.
	/// </summary>
	public GMSData()
	{
		// Both tables must be filled before AddData runs, since it reads Action and Item.
		InitItem();
		InitAction();
	}

	public void InitItem()
	{
		// Replaces the table, so calling this again reloads from the file instead of appending.
		Item = new Dictionary<int, string>();
		CSVLoader loader = new CSVLoader(FileConstants.GMSItemListPath);
		int itemIndex = 0;
		string itemName = string.Empty;
		// Reads LineMaxNum rows, taking an int id from the first column and a name from the
		// second. Rows with a null name are skipped, but NextLine still advances the cursor.
		// Dictionary.Add throws ArgumentException on a repeated id, so the CSV must not list an id
		// twice.
		for (int i = 0; i < loader.LineMaxNum; i++)
		{
			itemIndex = loader.GetInt();
			itemName = loader.GetString();
			if (itemName != null)
			{
				Item.Add(itemIndex, itemName);
			}
			loader.NextLine();
		}
	}

	public void InitAction()
	{
		Action = new Dictionary<int, string>();
		// Same row layout and duplicate rule as the item list; these names become each log entry's
		// ActionName.
		CSVLoader loader = new CSVLoader(FileConstants.GMSActionListPath);
		int actionIndex = 0;
		string actionName = string.Empty;
		for (int i = 0; i < loader.LineMaxNum; i++)
		{
			actionIndex = loader.GetInt();
			actionName = loader.GetString();
			if (actionName != null)
			{
				Action.Add(actionIndex, actionName);
			}
			loader.NextLine();
		}
	}

	/// <summary>
	/// 서버에게 보내줄 로그들을 json문자열 형태로 변환해서 돌려줌
	/// </summary>
	/// <returns></returns>
	private string ExportToString()
	{
		// With no entries this returns null, which is what Save writes after SendAssetVarLog
		// empties the queue.
		if (assetVarLog.Count == 0)
		{
			return null;
		}
		// Produces {"GMSData":[entry, entry, ...]}, with each stored entry string parsed back into
		// a JSON object.
		JSONObject gmsData = new JSONObject(JSONObject.Type.OBJECT);

		JSONObject data = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < assetVarLog.Count; i++)
		{
			data.Add(new JSONObject(assetVarLog[i]));
		}
		gmsData.AddField("GMSData", data);
		return gmsData.print();
	}

	/// <summary>
	/// json문자열 형태의 로그들을 파싱해서 assetVarLog에 입력
	/// </summary>
	/// <param name="targetData"></param>
	private void ParseStringToData(string targetData)
	{
		// Clears first, so null or empty input leaves an empty queue rather than keeping older
		// entries.
		assetVarLog.Clear();
		if ((targetData == null) || (targetData.Length < 1))
		{
			return;
		}

		StringReader reader = new StringReader(targetData);
		JSONObject gmsData = new JSONObject(reader.ReadToEnd());
		// Takes the root object's first field instead of looking it up by name, relying on
		// ExportToString writing "GMSData" as the only field.
		JSONObject data = gmsData.list[0];
		foreach (JSONObject iter in data.list)
		{
			assetVarLog.Add(iter.print());
		}
	}
	/// <summary>
	/// 로그들을 json문자열로 wide에 저장
	/// 서버에 reg가 되면 저장된 로그는 삭제해줌
	/// </summary>
	void Save()
	{
		// Rewrites the whole queue on each call, under a file name tied to the current user ID.
		string saveData = ExportToString();
		GameContext.GetInstance.gameData.dataio.Save(GetSavefileName(), saveData);
	}

	/// <summary>
	/// 프로그램 실행시 로그가 존재하면 불러옴
	/// </summary>
	public void Load()
	{
		string targetData = null; 
		targetData=GameContext.GetInstance.gameData.dataio.Load(GetSavefileName());
		// A null load leaves assetVarLog untouched, so entries already in memory stay.
		if (targetData != null)
		{
			ParseStringToData(targetData);
		}
	}

	/// <summary>
	/// 로그이름을 UID로 돌려준다,
	/// </summary>
	/// <returns></returns>
	string GetSavefileName()
	{
		// For example, UserID "abc" gives "GMSDataabc", so each user ID keeps its own log file.
		return "GMSData" + GameContext.GetInstance.gameData.UserID;
	}

	/// <summary>
	/// 여타 화폐관련 로그들을 날림
	/// </summary>
	public void AddData(int actionID, int itemID, int amountPrev, int amountVar)
	{
		// Worked example: AddData(102, 5, 30, -10) logs AmountPrev 30, AmountCurr 20, AmountVar
		// -10. AmountCurr is computed here, not passed in, and Date uses local time.
		JSONObject tempJSON = new JSONObject(JSONObject.Type.OBJECT);
		tempJSON.AddField("Date", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		tempJSON.AddField("ActionID", actionID);
		tempJSON.AddField("ActionName", Action[actionID]);
		tempJSON.AddField("ItemID", itemID);
		// An unknown item id is logged as "not_found", but an unknown action id throws at the
		// Action lookup above.
		if (Item.ContainsKey(itemID))
		{
			tempJSON.AddField("ItemName", Item[itemID]);
		}
		else
		{
			tempJSON.AddField("ItemName", "not_found");
		}
		tempJSON.AddField("AmountPrev",amountPrev);
		tempJSON.AddField("AmountCurr",amountPrev+amountVar);
		tempJSON.AddField("AmountVar",amountVar);
		// Each entry is saved at once, so it survives until a later SendAssetVarLog upload
		// succeeds.
		assetVarLog.Add(tempJSON.print());
		Save();
	}

	/// <summary>
	/// 로그인 정보를 보냄 
	/// UID가 할당되고 가장 처음 호출해 줘야하는 함수
	/// </summary>
	public void SendLoginInfo()
	{
		// Called without a checkSession argument, so the default of true applies.
		JSONObject sendData = new JSONObject(JSONObject.Type.OBJECT);
		sendData.AddField("HubUid", GameContext.GetInstance.gameData.UserID);
		sendData.AddField("NickName", GameContext.GetInstance.gameData.UserName);
		sendData.AddField("MacAddress", WebClient.GetMacAddress());
		sendData.AddField("OSType",Application.platform.ToString());
		sendData.AddField("MarketName",ComponentSwitch.marketType.ToString());
		sendData.AddField("DeviceModel", SystemInfo.deviceModel);
		sendData.AddField("OSVersion", SystemInfo.operatingSystem);
		// AppType is "paid" when ads are disabled, otherwise "free".
		if (ComponentSwitch.AdEnabled == false)
			sendData.AddField("AppType", "paid");
		else
			sendData.AddField("AppType", "free");
		sendData.AddField("AppVersion", ComponentSwitch.Version);
		sendData.AddField("Crystal", GameContext.GetInstance.gameData.GetUserCrystal);
		sendData.AddField("AppID", GalrarexWrapper.AppID);
		sendData.AddField("DeviceID", GalrarexWrapper.DeviceID);
		sendData.AddField("GameIndex", ComponentSwitch.GameIndex);

		string recievedData;
		// UserNo is updated and saved only when the request succeeds and Data carries UserNo;
		// otherwise userNo keeps its previous value.
		if (SendPacket(ProtocolName.ReqLogin, sendData, out recievedData))
		{
			JSONObject jsonData = new JSONObject(recievedData);
			JSONObject resultData = jsonData.GetField("Data");
			if (resultData.HasField("UserNo"))
			{
				// The JSON number is a float, and the cast truncates it to int.
				UserNo = (int)resultData.GetField("UserNo").n;
				GameContext.GetInstance.gameData.SetUserNo(UserNo);
				GameContext.GetInstance.gameData.Save();
			}
		}
	}

	/// <summary>
	/// 공지사항 목록을 받아옴
	/// </summary>
	/// <returns>List형태로 공지사항이 담김</returns>
	public List<NoticeItem> GetNoticeList()
	{
		//공지사항 전체 목록(인덱싱된 리스트)을 받아옴
		List<NoticeItem> noticeData = null;
		JSONObject sendData = new JSONObject(JSONObject.Type.OBJECT);
		sendData.AddField("UserNo", userNo);
		sendData.AddField("Lang", GameContext.GetInstance.gameData.GetLangStr());
		// Remove(2) keeps only the first two characters of the market type name.
		sendData.AddField("Market", ComponentSwitch.marketType.ToString().Remove(2));
		string recievedData;
		if (SendPacket(ProtocolName.ReqNoticeList, sendData, out recievedData, false))
		{
			JSONObject jsonData = new JSONObject(recievedData);
			JSONObject noticesData = jsonData.GetField("Data");
			// Returns null when the request fails or Data is missing, and an empty list when Data
			// is an empty array, so callers must handle both.
			if (noticesData != null)
			{
				noticeData = new List<NoticeItem>();
				for (int index = 0; index < noticesData.list.Count; index ++)
				{
					JSONObject noticeData_each=noticesData.list[index];
					NoticeItem tempItem;
					tempItem.Index = index; 
					tempItem.comment = noticeData_each.GetField("Comment").str;
					tempItem.regDate = noticeData_each.GetField("RegDate").str;
					noticeData.Add(tempItem);
					Debug.Log(tempItem.comment);
				}
			}
		}
		return noticeData;
	}

	/// <summary>
	/// 선물 목록을 받아옴
	/// </summary>
	/// <returns>List 형태로 선물에 대한 정보가 들어감</returns>
	public List<GiftItem> GetGiftList()
	{
		//선물 받을 목록을 받아옴
		List<GiftItem> giftData = null;
		JSONObject sendData = new JSONObject(JSONObject.Type.OBJECT);
		sendData.AddField("UserNo", userNo);
		sendData.AddField("Lang", GameContext.GetInstance.gameData.GetLangStr());
		string recievedData;
		if (SendPacket(ProtocolName.ReqGiftList, sendData, out recievedData, true))
		{
			JSONObject jsonData = new JSONObject(recievedData);
			JSONObject giftsData = jsonData.GetField("Data");
			if (giftsData != null)
			{
				giftData = new List<GiftItem>();
				for (int index = 0; index < giftsData.list.Count ; index ++)
				{
					JSONObject giftData_each = giftsData.list[index];
					GiftItem tempItem;
					tempItem = new GiftItem(); //struct가 생성자를 허용해 주기전 까지 최소한 정의되지 않은 값들은 타입 default로 채워줌 
					// GiftNo and Count arrive as floats and are truncated by the cast.
					tempItem.Index = (int)giftData_each.GetField("GiftNo").n;
					tempItem.comment = giftData_each.GetField("Comment").str;
					tempItem.count = (int)giftData_each.GetField("Count").n;
					giftData.Add(tempItem);
				}
			}
		}
		return giftData;
	}

	/// <summary>
	/// 선물 받았다는 신호
	/// </summary>
	/// <returns>요청 성공유부</returns>
	public bool GiftReceiveConfirm(int giftNo)
	{
		JSONObject sendData = new JSONObject(JSONObject.Type.OBJECT);
		sendData.AddField("UserNo", userNo);
		sendData.AddField("GiftNo", giftNo);

		string recievedData;
		// The response body is ignored; any reply with ResultCode 100 counts as confirmed.
		if (SendPacket(ProtocolName.ReqGiftReceiveConfirm, sendData, out recievedData, true))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 랭킹에 반영되어야 할 기록을 보냄. 이 기록은 게임오버시에 보내져야함 
	/// </summary>
	public void SendRankRecord()
	{
		JSONObject sendData = new JSONObject(JSONObject.Type.OBJECT);
		sendData.AddField("UserNo", userNo);
		sendData.AddField("HergusKilled", GameContext.GetInstance.gameData.GetKillCount());
		sendData.AddField("MaxEndlessWave", GameContext.GetInstance.gameData.GetMaxEndlessWave());
		string recievedData;
		// The outcome is discarded and nothing is retried, so a failed send loses this record.
		SendPacket(ProtocolName.ReqRankRecord, sendData, out recievedData, true);
	}


	/// <summary>
	/// Leaderboard를 받아옴. rankType은 서버에 그대로 전달됨
	/// </summary>
	/// <returns>LeaderboardPlayerInfo의 List</returns>
	public List<LeaderboardPlayerInfo> GetLeaderboardList(int rankType, int rank, int count)
	{
		List<LeaderboardPlayerInfo> LeaderboardData = null;
		JSONObject sendData = new JSONObject(JSONObject.Type.OBJECT);
		sendData.AddField("UserNo", userNo);
		sendData.AddField("RankType", rankType);
		sendData.AddField("Rank", rank);
		sendData.AddField("Count", count);

		string recievedData;
		// Returns null when the request fails; otherwise a list with one entry per element of
		// Data.
		if (SendPacket(ProtocolName.ReqRanking, sendData, out recievedData, true))
		{
			JSONObject jsonData = new JSONObject(recievedData);
			LeaderboardData = new List<LeaderboardPlayerInfo>();
			JSONObject rankingData = jsonData.GetField("Data");
			foreach (JSONObject iter in rankingData.list)
			{
				LeaderboardPlayerInfo item;
				item = new LeaderboardPlayerInfo();
				iter.print();
				item.userNo=(int)iter.GetField("UserNo").n;
				item.rank = (int)iter.GetField("rank").n;
				// Uses "No Nickname" when the NickName field's string value is null.
				if (iter.GetField("NickName").str != null)
					item.userName = iter.GetField("NickName").str;
				else
					item.userName = "No Nickname";
				item.hergusKilled = (int)iter.GetField("HergusKilled").n;
				item.maxEndlessWave = (int)iter.GetField("MaxEndlessWave").n;
				LeaderboardData.Add(item);
			}
		}
		return LeaderboardData;
	}


	/// <summary>
	/// 화폐로그를 서버에게 보냄
	/// 화폐로그는 로컬 file에 우선 쌓여있다가 가능할때 서버쪽으로 보내져서 삭제됨
	/// </summary>
	public void SendAssetVarLog()
	{
		// Returns early when the queue is empty, so no request is made.
		if (assetVarLog.Count == 0)
		{
			return;
			
		}
		JSONObject sendData = new JSONObject(JSONObject.Type.ARRAY);
		foreach (string iter in assetVarLog)
		{ 
			JSONObject eachData = new JSONObject(iter);
			// UserNo is added at send time, not stored in the entry, so entries logged before
			// login go out with the userNo held at upload.
			eachData.AddField("UserNo", userNo);
			sendData.Add(eachData);
		}
		string recievedData;
		if (SendPacket(ProtocolName.ReqAssetVarLog, sendData, out recievedData, true))
		{
			// The queue is cleared and saved only on success; after a failure it stays on disk and
			// is sent again on the next call.
			assetVarLog.Clear();
			Save();
		}
	}

	public void SendFirstPurchase()
	{
        JSONObject sendData = new JSONObject(JSONObject.Type.OBJECT);
        sendData.AddField("UserNo", userNo);
        string d;
        // The outcome is discarded.
        SendPacket(ProtocolName.ReqFirstBuy, sendData, out d, true);
	}

	public bool CheckFirstPurchase()
	{
        JSONObject sendData = new JSONObject(JSONObject.Type.OBJECT);
        sendData.AddField("UserNo", userNo);
        string d;
        if (SendPacket(ProtocolName.ReqCheckFirstBuy, sendData, out d, true))
        {
            JSONObject dd = new JSONObject(d);
            JSONObject data = dd.GetField("Data");
            if (data.HasField("isBuy"))
            {
                // Returns true only when the server reports isBuy as 0. A failed request or a
                // missing isBuy field also returns false, the same as a nonzero isBuy.
                if (data.GetField("isBuy").n == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
	}

	public bool CheckFirstPlay()
	{
        JSONObject sendData = new JSONObject(JSONObject.Type.OBJECT);
        sendData.AddField("UserNo", userNo);
        sendData.AddField("MacAddress", WebClient.GetMacAddress());
        string recievedData;

        // True only when the server answers with ResultCode 100; the reply body is not read.
        if (SendPacket(ProtocolName.ReqFirstPlayed, sendData, out recievedData,false))
        {
            return true;
        }
        else
        {
            return false;
        }
	}

	/// <summary>
	/// 패킷을 보냄. 실재 돌아오는 응답이 Json을 형태로 Return value가 존재하는 놈들은 주로 이 패킷을 통해서 전해짐
	/// </summary>
	/// <param name="protocolName"> 프로토콜의 종류</param>
	/// <param name="data">유니티쪽에서 서버에게 보낼 자료(보내야 될 자료가 없으면 null을 보내줌)</param>
	/// <param name="checkSession">세션 체크를 해야 하는 패킷인지에 관한 T/F</param>
	/// <returns></returns>
	private bool SendPacket(ProtocolName protocolName, JSONObject data, out string outData, bool checkSession = true)
	{
		// Every failure path puts a plain diagnostic message in outData rather than JSON, so
		// callers parse outData only after a true result.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			outData = "Network not reachable";
			Debug.Log(outData);
			return false;
		}
		// Envelope shape: {"Protocol":"ReqLogin","Version":...,"SessionKey":...,"Data":data};
		// Version and SessionKey go with every request.
		JSONObject sendedData = new JSONObject(JSONObject.Type.OBJECT);
		sendedData.AddField("Protocol", protocolName.ToString());
		sendedData.AddField("Version", ComponentSwitch.Version);
		sendedData.AddField("SessionKey", GalrarexWrapper.SessionKey);
		sendedData.AddField("Data", data);
		string recievedData=null;

		string dataStr = sendedData.print();
		Debug.Log(protocolName.ToString());
		
		// The whole envelope is AES-encrypted, and the response is decrypted below with the same
		// key and IV strings, so both must match the server.
		dataStr=Cryptography.EncryptAES(dataStr,"AES_KEY_16_CHARS","AES_IV_16_CHARS_");

		try
		{
			// Any exception from the HTTP call becomes a false result instead of propagating to
			// the caller.
			recievedData=WebClient.httpWebRequestAndResponse(ServerUrl,dataStr);
		}
		catch(System.Exception exceptionTemp)
		{
			outData="http Web request failed : " + exceptionTemp.ToString();
			Debug.Log(outData);
			return false;
		}
		
		if(recievedData==null)
		{
			outData = "No response";
			Debug.Log(outData);
			return false;
		}
		
		
		// The raw body is compared with "false" before decryption, so a plain "false" reply from
		// the server is treated as a rejection.
		if (recievedData.Equals ("false")) 
		{
			outData = "server failed to parse send packet";
			Debug.Log(outData);
			return false;
		}
		try
		{
			recievedData =Cryptography.DecryptAES(recievedData,"AES_KEY_16_CHARS","AES_IV_16_CHARS_");
		}
		catch(System.Exception)
		{
			// This path returns without logging, unlike the other failures.
			outData = "GMS data decryption error";
			return false;
		}
		JSONObject recievedDataJSON = new JSONObject(recievedData);
		Debug.Log(recievedDataJSON);
		if (recievedDataJSON != null)
		{
			if (recievedDataJSON.HasField("ResultCode"))
			{
				// Only 100 means success, and outData then holds the re-printed response; for
				// example, code 200 yields "Result code is : 200".
				if (recievedDataJSON.GetField("ResultCode").n == 100)
				{
					outData = recievedDataJSON.print();
					return true;
				}
				else
				{
					outData = "Result code is : " + recievedDataJSON.GetField("ResultCode").n;
                    return false;
				}
			}
			else
			{
				outData = "Error : No Result code";
                return false;
			}
		}
		else
		{
			outData = "failed to parse send packet "; 
			Debug.Log(outData);
			return false;
		}

	}
}
