// Stand-in for the publisher's sign-in hub SDK (RenvoDex.C2SHub): its answer constants and the plugin, an in-process hub that keeps its accounts, session and cloud saves in a file under Application.persistentDataPath.
namespace RenvoDex
{
	public static class C2SHub
	{
		public const string RET_RESULT = "result";
		public const string RET_RESULT_SUCCESS = "success";
		public const string RET_MESSAGE = "message";
		public const string RET_REASON = "reason";
		public const string RET_MESSAGE_EVENT_DASHBOARD_LOGIN = "EVENT_DASHBOARD_LOGIN";
		public const string RET_MESSAGE_EVENT_DASHBOARD_LOGOUT = "EVENT_DASHBOARD_LOGOUT";
		public const string RET_MESSAGE_EVENT_JOIN_AS_GUEST = "EVENT_JOIN_AS_GUEST";
		public const string RET_USER_INFO_UID = "uid";
		public const string RET_USER_INFO_USER_NAME = "userName";
		public const string RET_GAMEDATA_CHECK = "gameDataCheck";
		public const string RET_GAMEDATA_CHECK_EXIST = "exist";
		public const string PROPERTY_SESSION_KEY = "sessionKey";
		public const string PROPERTY_APPID = "appId";
		public const string PROPERTY_SESSION_INFO_JSON = "sessionInfoJson";
		public const string SESSION_INFO_DID = "did";

		internal static IRenvoDex plugin = new C2SHubPlugin();

		/// <summary>Host and tests: adds a member account (or sets its password); returns its uid.</summary>
		public static string AddAccount(string userName, string password)
		{
			return ((C2SHubPlugin)plugin).AddAccount(userName, password);
		}

		/// <summary>Host and tests: what the player types into the open dashboard. A right name and password
		/// sign the member in and send the dashboard-login event; false when the dashboard is not open or the
		/// name or password is wrong.</summary>
		public static bool DashboardLogin(string userName, string password)
		{
			return ((C2SHubPlugin)plugin).DashboardLogin(userName, password);
		}
	}
}
