// Stand-in for the hub SDK's native plugin (an RenvoDex.IRenvoDex): guest and member sign-in, player info and cloud save,
// kept in the file C2SHub.json under Application.persistentDataPath; every answer is JSON text sent on a later frame
// to the GameObject and method named in the request, through GameObject.SendMessage.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace RenvoDex
{
	/// <summary>
	/// Most requests reload the hub state from C2SHub.json, write back what they change, and queue
	/// a JSON answer (result, message, reason) on the asking GameObject through C2SHubReplies, so
	/// answers arrive on a later frame and the state outlives the run. One session is open at a
	/// time: Login, AutoLogin, GuestLogin and a dashboard login each start it with a fresh session
	/// key, and AutoLogin only resumes a member. GetPlayerInfo and the data check, upload and
	/// download fail without a session. Cloud data is one byte array per uid, and a download stays
	/// in memory until GameDataGetDownloadedData reads it. The last ten methods throw
	/// NotImplementedException.
	/// </summary>
	internal class C2SHubPlugin : IRenvoDex
	{
		const string RESULT_FAIL = "fail";
		const string GAMEDATA_NOT_EXIST = "notExist";
		const string STATE_FILE = "C2SHub.json";

		/// <summary>What the hub keeps between runs.</summary>
		class HubState
		{
			public int NextUid = 10000001;
			public string DeviceId;
			public string GuestUid;
			public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
			/// <summary>The signed-in user (null when signed out); a member session is what auto-login resumes.</summary>
			public string SessionUid;
			public string SessionName;
			public bool SessionIsGuest;
			public string SessionKey;
			/// <summary>Cloud saves by uid.</summary>
			public Dictionary<string, byte[]> GameData = new Dictionary<string, byte[]>();
		}

		class Account
		{
			public string Uid;
			public string Password;
		}

		GameObject eventObject;
		string eventCallback;
		bool dashboardOpen;
		byte[] downloadedData;

		static string StatePath
		{
			get { return Path.Combine(Application.persistentDataPath, STATE_FILE); }
		}

		static HubState LoadState()
		{
			HubState state = File.Exists(StatePath) ? JsonConvert.DeserializeObject<HubState>(File.ReadAllText(StatePath)) : new HubState();
			if (state.DeviceId == null)
			{
				state.DeviceId = System.Guid.NewGuid().ToString("N");
				SaveState(state);
			}
			return state;
		}

		static void SaveState(HubState state)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(StatePath));
			File.WriteAllText(StatePath, JsonConvert.SerializeObject(state, Formatting.Indented));
		}

		static string NewUid(HubState state)
		{
			return (state.NextUid++).ToString();
		}

		static void StartSession(HubState state, string uid, string name, bool isGuest)
		{
			state.SessionUid = uid;
			state.SessionName = name;
			state.SessionIsGuest = isGuest;
			state.SessionKey = System.Guid.NewGuid().ToString("N");
		}

		/// <summary>Answers on a later frame, as the native plugin does.</summary>
		static void Answer(GameObject target, string callback, JObject answer)
		{
			C2SHubReplies replies = target.GetComponent<C2SHubReplies>();
			if (replies == null)
			{
				replies = target.AddComponent<C2SHubReplies>();
			}
			replies.Enqueue(callback, answer.ToString(Formatting.None));
		}

		static JObject Success(string message)
		{
			JObject answer = new JObject();
			answer[C2SHub.RET_RESULT] = C2SHub.RET_RESULT_SUCCESS;
			answer[C2SHub.RET_MESSAGE] = message;
			answer[C2SHub.RET_REASON] = string.Empty;
			return answer;
		}

		static JObject Failure(string message, string reason)
		{
			JObject answer = new JObject();
			answer[C2SHub.RET_RESULT] = RESULT_FAIL;
			answer[C2SHub.RET_MESSAGE] = message;
			answer[C2SHub.RET_REASON] = reason;
			return answer;
		}

		//=============================================================================
		// Host and tests
		//=============================================================================
		public string AddAccount(string userName, string password)
		{
			HubState state = LoadState();
			Account account;
			if (!state.Accounts.TryGetValue(userName, out account))
			{
				account = new Account();
				account.Uid = NewUid(state);
				state.Accounts.Add(userName, account);
			}
			account.Password = password;
			SaveState(state);
			return account.Uid;
		}

		public bool DashboardLogin(string userName, string password)
		{
			if (!dashboardOpen)
			{
				Debug.Log("C2SHub: the dashboard is not open");
				return false;
			}
			HubState state = LoadState();
			Account account;
			if (!state.Accounts.TryGetValue(userName, out account) || account.Password != password)
			{
				Debug.Log("C2SHub: dashboard login refused for " + userName);
				return false;
			}
			StartSession(state, account.Uid, userName, false);
			SaveState(state);
			dashboardOpen = false;
			if (eventObject != null)
			{
				Answer(eventObject, eventCallback, Success(C2SHub.RET_MESSAGE_EVENT_DASHBOARD_LOGIN));
			}
			return true;
		}

		//=============================================================================
		// IRenvoDex
		//=============================================================================
		public void Login(GameObject gameObject, string callback, string strUserName, string strPassword)
		{
			HubState state = LoadState();
			Account account;
			if (strUserName == null || !state.Accounts.TryGetValue(strUserName, out account) || account.Password != strPassword)
			{
				Answer(gameObject, callback, Failure("Login", "wrong user name or password"));
				return;
			}
			StartSession(state, account.Uid, strUserName, false);
			SaveState(state);
			Answer(gameObject, callback, Success("Login"));
		}

		public void AutoLogin(GameObject gameObject, string callback)
		{
			HubState state = LoadState();
			if (state.SessionUid == null || state.SessionIsGuest)
			{
				Answer(gameObject, callback, Failure("AutoLogin", "no member signed in"));
				return;
			}
			StartSession(state, state.SessionUid, state.SessionName, false);
			SaveState(state);
			Answer(gameObject, callback, Success("AutoLogin"));
		}

		public void GuestLogin(GameObject gameObject, string callback)
		{
			HubState state = LoadState();
			if (state.GuestUid == null)
			{
				state.GuestUid = NewUid(state);
			}
			StartSession(state, state.GuestUid, "vid_" + state.GuestUid, true);
			SaveState(state);
			Answer(gameObject, callback, Success("GuestLogin"));
		}

		public void Logout(GameObject gameObject, string callback)
		{
			HubState state = LoadState();
			if (state.SessionUid == null)
			{
				Answer(gameObject, callback, Failure("Logout", "not signed in"));
				return;
			}
			state.SessionUid = null;
			state.SessionName = null;
			state.SessionIsGuest = false;
			state.SessionKey = null;
			SaveState(state);
			Answer(gameObject, callback, Success("Logout"));
		}

		public void GetPlayerInfo(GameObject gameObject, string callback)
		{
			HubState state = LoadState();
			if (state.SessionUid == null)
			{
				Answer(gameObject, callback, Failure("GetPlayerInfo", "not signed in"));
				return;
			}
			JObject answer = Success("GetPlayerInfo");
			answer[C2SHub.RET_USER_INFO_UID] = state.SessionUid;
			answer[C2SHub.RET_USER_INFO_USER_NAME] = state.SessionName;
			Answer(gameObject, callback, answer);
		}

		public string GetProperty(string key)
		{
			HubState state = LoadState();
			switch (key)
			{
			case C2SHub.PROPERTY_SESSION_KEY:
				return state.SessionKey;
			case C2SHub.PROPERTY_APPID:
				return ComponentSwitch.GameIndex;
			case C2SHub.PROPERTY_SESSION_INFO_JSON:
				JObject info = new JObject();
				info[C2SHub.SESSION_INFO_DID] = state.DeviceId;
				return info.ToString(Formatting.None);
			}
			return null;
		}

		public void SetEventCallbackFunction(GameObject gameObject, string callback)
		{
			eventObject = gameObject;
			eventCallback = callback;
		}

		public void DashboardOpen()
		{
			Debug.Log("C2SHub: dashboard open");
			dashboardOpen = true;
		}

		public void DashBoardOpenForJoin()
		{
			DashboardOpen();
		}

		public void DashBoardOpenForJoinAsGuestTrans()
		{
			DashboardOpen();
		}

		public void DashboardOpenForMoreGames()
		{
			Debug.Log("C2SHub: more games");
		}

		public void GameDataCheck(GameObject gameObject, string callback)
		{
			HubState state = LoadState();
			if (state.SessionUid == null)
			{
				Answer(gameObject, callback, Failure("GameDataCheck", "not signed in"));
				return;
			}
			JObject answer = Success("GameDataCheck");
			answer[C2SHub.RET_GAMEDATA_CHECK] = state.GameData.ContainsKey(state.SessionUid) ? C2SHub.RET_GAMEDATA_CHECK_EXIST : GAMEDATA_NOT_EXIST;
			Answer(gameObject, callback, answer);
		}

		public void GameDataUpload(GameObject gameObject, string callback, bool overwrite, byte[] data)
		{
			HubState state = LoadState();
			if (state.SessionUid == null)
			{
				Answer(gameObject, callback, Failure("GameDataUpload", "not signed in"));
				return;
			}
			if (!overwrite && state.GameData.ContainsKey(state.SessionUid))
			{
				Answer(gameObject, callback, Failure("GameDataUpload", "game data exists"));
				return;
			}
			state.GameData[state.SessionUid] = data;
			SaveState(state);
			Answer(gameObject, callback, Success("GameDataUpload"));
		}

		public void GameDataDownload(GameObject gameObject, string callback)
		{
			HubState state = LoadState();
			if (state.SessionUid == null || !state.GameData.ContainsKey(state.SessionUid))
			{
				Answer(gameObject, callback, Failure("GameDataDownload", state.SessionUid == null ? "not signed in" : "no game data"));
				return;
			}
			downloadedData = state.GameData[state.SessionUid];
			Answer(gameObject, callback, Success("GameDataDownload"));
		}

		public byte[] GameDataGetDownloadedData()
		{
			return downloadedData;
		}

		public void GameDataDownloadComplete(GameObject gameObject, string callback)
		{
			Answer(gameObject, callback, Success("GameDataDownloadComplete"));
		}

		//=============================================================================
		// Not called by the game
		//=============================================================================
		public void Initialize(string gameIndex, string gameDataId, bool useTestServer)
		{
			throw new System.NotImplementedException();
		}

		public void Uninitialize()
		{
			throw new System.NotImplementedException();
		}

		public void GetLastLoginInformation(GameObject gameObject, string callback)
		{
			throw new System.NotImplementedException();
		}

		public void VerifyPassword(GameObject gameObject, string callback, string password)
		{
			throw new System.NotImplementedException();
		}

		public void UnsetEventCallbackFunction()
		{
			throw new System.NotImplementedException();
		}

		public void GetFriendList(GameObject gameObject, string callback, int count, int offset)
		{
			throw new System.NotImplementedException();
		}

		public void GetUserBasicProfiles(GameObject gameObject, string callback, long[] uids)
		{
			throw new System.NotImplementedException();
		}

		public void MessageWrite(GameObject gameObject, string callback, string uidOpponent, string message)
		{
			throw new System.NotImplementedException();
		}

		public void ModifyGender(GameObject gameObject, string callback, string genderValue)
		{
			throw new System.NotImplementedException();
		}

		public string GetCountryFlagImagePath(string countryCode)
		{
			throw new System.NotImplementedException();
		}
	}
}
