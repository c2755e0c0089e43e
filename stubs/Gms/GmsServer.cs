// Stand-in for the game's GMS server: an HTTP server on 127.0.0.1 that decrypts each request as GMSData encrypts it
// (AES-128 CBC, PKCS7, Base64), keeps what it is sent (logins and their user numbers, the asset log, rank records,
// first purchases, devices that played) with the notices and gifts it holds, and answers each protocol with
// ResultCode 100 (a device's later first-play check: 101) and the Data that GMSData reads, encrypted back.
// What it keeps goes to a JSON data file when one is given.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Gms
{
	public class GmsServer
	{
		const string AES_KEY = "AES_KEY_16_CHARS";
		const string AES_IV = "AES_IV_16_CHARS_";
		const int RESULT_OK = 100;
		/// <summary>ReqFirstPlayed from a device that has played before.</summary>
		const int RESULT_PLAYED_BEFORE = 101;

		class User
		{
			public int UserNo;
			public string HubUid;
			public string NickName;
			public JObject LastLogin;
			public bool FirstPurchase;
			public bool HasRankRecord;
			public int HergusKilled;
			public int MaxEndlessWave;
		}

		class Notice
		{
			public string Comment;
			public string RegDate;
		}

		class Gift
		{
			public int GiftNo;
			public string Comment;
			public int Count;
			/// <summary>User numbers that confirmed this gift; it is not handed to them again.</summary>
			public List<int> ReceivedBy = new List<int>();
		}

		class State
		{
			public List<User> Users = new List<User>();
			public List<Notice> Notices = new List<Notice>();
			public List<Gift> Gifts = new List<Gift>();
			public List<JObject> AssetLog = new List<JObject>();
			public List<string> FirstPlayMacs = new List<string>();
		}

		static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

		readonly string dataFile;
		readonly object gate = new object();
		State state = new State();
		HttpListener listener;
		Thread thread;

		/// <summary>dataFile: where the server keeps what it holds (read at start if it exists); null keeps it in memory.</summary>
		public GmsServer(string dataFile = null)
		{
			this.dataFile = dataFile;
			if (dataFile != null && File.Exists(dataFile))
			{
				state = JsonConvert.DeserializeObject<State>(File.ReadAllText(dataFile), jsonSettings);
			}
		}

		/// <summary>The address to give GMS_SERVER_URL while the server runs.</summary>
		public string Url { get; private set; }

		/// <summary>Listens on 127.0.0.1 at the port given, or at a free one when it is 0.</summary>
		public void Start(int port = 0)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Url = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
			thread.Join();
		}

		public void AddNotice(string comment, string regDate)
		{
			lock (gate)
			{
				Notice notice = new Notice();
				notice.Comment = comment;
				notice.RegDate = regDate;
				state.Notices.Add(notice);
				Save();
			}
		}

		/// <summary>A gift of crystals for every user; returns its gift number.</summary>
		public int AddGift(string comment, int count)
		{
			lock (gate)
			{
				Gift gift = new Gift();
				gift.GiftNo = state.Gifts.Count + 1;
				gift.Comment = comment;
				gift.Count = count;
				state.Gifts.Add(gift);
				Save();
				return gift.GiftNo;
			}
		}

		/// <summary>The user number given at the login of this hub uid, or 0.</summary>
		public int GetUserNo(string hubUid)
		{
			lock (gate)
			{
				User user = state.Users.Find(u => u.HubUid == hubUid);
				return user == null ? 0 : user.UserNo;
			}
		}

		void Save()
		{
			if (dataFile != null)
			{
				File.WriteAllText(dataFile, JsonConvert.SerializeObject(state, Formatting.Indented));
			}
		}

		User FindUser(int userNo)
		{
			return state.Users.Find(u => u.UserNo == userNo);
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (System.Exception)
				{
					return;
				}
				string body;
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
				string answer;
				lock (gate)
				{
					answer = Answer(body);
				}
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		/// <summary>The encrypted answer, or "false" (GMSData's "server failed to parse") for a request it cannot read.</summary>
		string Answer(string body)
		{
			JObject request;
			try
			{
				JsonTextReader reader = new JsonTextReader(new StringReader(global::Cryptography.DecryptAES(body.Trim(), AES_KEY, AES_IV)));
				reader.DateParseHandling = DateParseHandling.None;
				request = JObject.Load(reader);
			}
			catch (System.Exception)
			{
				return "false";
			}
			JToken answerData;
			int resultCode = RESULT_OK;
			try
			{
				answerData = Protocol((string)request["Protocol"], request["Data"], ref resultCode);
			}
			catch (System.Exception)
			{
				return "false";
			}
			if (answerData == null)
			{
				return "false";
			}
			Save();
			JObject answer = new JObject();
			answer["ResultCode"] = resultCode;
			answer["Data"] = answerData;
			return global::Cryptography.EncryptAES(answer.ToString(Formatting.None), AES_KEY, AES_IV);
		}

		/// <summary>The Data of the answer, or null for a protocol it does not know; resultCode stays 100 unless the protocol refuses.</summary>
		JToken Protocol(string protocol, JToken data, ref int resultCode)
		{
			JToken answerData;
			switch (protocol)
			{
			case "ReqLogin":
				answerData = Login((JObject)data);
				break;
			case "ReqNoticeList":
				answerData = NoticeList();
				break;
			case "ReqGiftList":
				answerData = GiftList((int)data["UserNo"]);
				break;
			case "ReqGiftReceiveConfirm":
				answerData = GiftReceiveConfirm((int)data["UserNo"], (int)data["GiftNo"]);
				break;
			case "ReqRankRecord":
				answerData = RankRecord((int)data["UserNo"], (int)data["HergusKilled"], (int)data["MaxEndlessWave"]);
				break;
			case "ReqRanking":
				answerData = Ranking((int)data["UserNo"], (int)data["RankType"], (int)data["Rank"], (int)data["Count"]);
				break;
			case "ReqAssetVarLog":
				answerData = AssetVarLog((JArray)data);
				break;
			case "ReqFirstBuy":
				answerData = FirstBuy((int)data["UserNo"]);
				break;
			case "ReqCheckFirstBuy":
				answerData = CheckFirstBuy((int)data["UserNo"]);
				break;
			case "ReqFirstPlayed":
				answerData = FirstPlayed((string)data["MacAddress"], ref resultCode);
				break;
			default:
				answerData = null;
				break;
			}
			return answerData;
		}

		//=============================================================================
		// Protocols
		//=============================================================================
		JToken Login(JObject data)
		{
			string hubUid = (string)data["HubUid"];
			User user = state.Users.Find(u => u.HubUid == hubUid);
			if (user == null)
			{
				user = new User();
				user.UserNo = state.Users.Count + 1;
				user.HubUid = hubUid;
				state.Users.Add(user);
			}
			user.NickName = (string)data["NickName"];
			user.LastLogin = data;
			JObject answer = new JObject();
			answer["UserNo"] = user.UserNo;
			return answer;
		}

		JToken NoticeList()
		{
			JArray answer = new JArray();
			foreach (Notice notice in state.Notices)
			{
				JObject item = new JObject();
				item["Comment"] = notice.Comment;
				item["RegDate"] = notice.RegDate;
				answer.Add(item);
			}
			return answer;
		}

		JToken GiftList(int userNo)
		{
			JArray answer = new JArray();
			foreach (Gift gift in state.Gifts)
			{
				if (gift.ReceivedBy.Contains(userNo))
				{
					continue;
				}
				JObject item = new JObject();
				item["GiftNo"] = gift.GiftNo;
				item["Comment"] = gift.Comment;
				item["Count"] = gift.Count;
				answer.Add(item);
			}
			return answer;
		}

		JToken GiftReceiveConfirm(int userNo, int giftNo)
		{
			Gift gift = state.Gifts.Find(g => g.GiftNo == giftNo);
			if (gift != null && !gift.ReceivedBy.Contains(userNo))
			{
				gift.ReceivedBy.Add(userNo);
			}
			return new JObject();
		}

		JToken RankRecord(int userNo, int hergusKilled, int maxEndlessWave)
		{
			User user = FindUser(userNo);
			if (user != null)
			{
				user.HasRankRecord = true;
				user.HergusKilled = hergusKilled;
				user.MaxEndlessWave = maxEndlessWave;
			}
			return new JObject();
		}

		/// <summary>rankType 1 ranks by kills, 2 by endless wave; rank 0 asks for the user's own row, else
		/// count rows from that rank (1 is the top).</summary>
		JToken Ranking(int userNo, int rankType, int rank, int count)
		{
			List<User> ranked = state.Users.FindAll(u => u.HasRankRecord);
			ranked.Sort((a, b) =>
			{
				int byScore = rankType == 1 ? b.HergusKilled.CompareTo(a.HergusKilled) : b.MaxEndlessWave.CompareTo(a.MaxEndlessWave);
				return byScore != 0 ? byScore : a.UserNo.CompareTo(b.UserNo);
			});
			JArray answer = new JArray();
			for (int i = 0; i < ranked.Count; i++)
			{
				bool wanted = rank == 0 ? ranked[i].UserNo == userNo : i + 1 >= rank && i + 1 < rank + count;
				if (wanted)
				{
					JObject row = new JObject();
					row["UserNo"] = ranked[i].UserNo;
					row["rank"] = i + 1;
					row["NickName"] = ranked[i].NickName;
					row["HergusKilled"] = ranked[i].HergusKilled;
					row["MaxEndlessWave"] = ranked[i].MaxEndlessWave;
					answer.Add(row);
				}
			}
			return answer;
		}

		JToken AssetVarLog(JArray records)
		{
			foreach (JToken record in records)
			{
				state.AssetLog.Add((JObject)record);
			}
			return new JObject();
		}

		JToken FirstBuy(int userNo)
		{
			User user = FindUser(userNo);
			if (user != null)
			{
				user.FirstPurchase = true;
			}
			return new JObject();
		}

		JToken CheckFirstBuy(int userNo)
		{
			User user = FindUser(userNo);
			JObject answer = new JObject();
			answer["isBuy"] = user != null && user.FirstPurchase ? 1 : 0;
			return answer;
		}

		/// <summary>ResultCode 100 the first time a device (MAC address) asks, RESULT_PLAYED_BEFORE after that.</summary>
		JToken FirstPlayed(string macAddress, ref int resultCode)
		{
			if (state.FirstPlayMacs.Contains(macAddress))
			{
				resultCode = RESULT_PLAYED_BEFORE;
			}
			else
			{
				state.FirstPlayMacs.Add(macAddress);
			}
			return new JObject();
		}
	}
}
