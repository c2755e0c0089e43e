/*
 * Connects the game to a set of native plugins: the C2SHub account and cloud-save service, a
 * user-agreement check, an ad plugin, a point service, a news banner, in-app purchases and a
 * social platform. One GalrarexWrapper object is kept across scene loads, found in the scene and
 * stored in a static field. Every public static member tests that field and forwards to an
 * instance method, or returns a default when there is no wrapper. Hub requests store one pending
 * OnSuccess/OnFail pair and hand the plugin this GameObject plus a callback method name; that
 * method later parses the JSON reply, runs the stored handlers and switches save data between the
 * guest and account identities held in GameContext. Purchases report through the nested InAppCB
 * object, and the product table it relies on is read from a per-market CSV file at start-up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenvoDex;

/// <summary>
/// Meant to sit on one scene object. Awake keeps that object alive across scene loads and Start
/// runs the static Init. Only the instance that GetInstance finds becomes the shared wrapper; Start
/// on any later instance does nothing because wrapper is already set.
/// </summary>
public class GalrarexWrapper : MonoBehaviour
{   
    /// <summary>
    /// Parameterless handler type used for every success, fail and cancel notification in this
    /// class; each call site skips a null handler.
    /// </summary>
    public delegate void CallbackFunction();
    /// <summary>
    /// Maps the integer key from the first column of the market CSV (the PID_LIST values) to the
    /// store product name. InAppInit fills it once, and Add throws on a repeated key.
    /// </summary>
    private Dictionary<int,string> productID = new Dictionary<int, string>();
    /// <summary>
    /// Reverse table from trimmed product name to the crystal count in the same CSV row;
    /// GetCrystalAmount and GetProductCrystal read it.
    /// </summary>
    private Dictionary<string, int> productCrystal = new Dictionary<string, int>();
    /// <summary>
    /// Store application id taken from the first line of the market CSV and passed to
    /// iapInitialize.
    /// </summary>
    private string storeAppID;
    /// <summary>
    /// True only when iapInitialize returned exactly 1.
    /// </summary>
    private bool isInAppSucessfullyInitialized = false;

    /// <summary>
    /// UTF-8 text of the last successful hub download. It stays null until a download succeeds and
    /// is exposed through DownloadedData.
    /// </summary>
    private string downloadedData;
    /// <summary>
    /// appID, sessionKey and deviceId are copied from hub properties after a player-info or
    /// guest-info reply, and the static AppID, SessionKey and DeviceID accessors read them back.
    /// </summary>
    public string appID;
    public string sessionKey;
    public string deviceId;

    /// <summary>
    /// Static so that OnActivityPaused, OnActivityResumed and the nested InAppCB can reach it.
    /// InAppInit adds the component to this GameObject; it stays null when the in-app module is
    /// off.
    /// </summary>
    private static InAppUnityPlugin inAppUnityPlugin = null;
    /// <summary>
    /// Set after a successful guest login and never cleared in this class. While it is true, a
    /// failed auto-login no longer falls back to LoadGuestPlayerInfo.
    /// </summary>
    private bool guestLoggined;
    /// <summary>
    /// Turns true on the first ActiveUserCallback message, whatever that message says.
    /// </summary>
    private bool activeUserComplete = false;

    // hubsavedata exists
    private bool hubSaveDataExists = false;
    
    /// <summary>
    /// Backing field for Is_Logged_In. Inside this class only OnSetPlayerInfo sets it true, but the
    /// public static IsLoggedIn setter can write any value.
    /// </summary>
    private bool isLoggedIn = false;

    /// <summary>
    /// Each plugin handle is created by its matching Init method only when its ComponentSwitch flag
    /// was on at start-up; otherwise it stays null.
    /// </summary>
    private C2SActiveUserPlugin activeUser;
    private C2STapjoyPlugin tapjoy;
    private C2SNewsBanner2Plugin newsBanner2;
    private C2SMopubPlugin mopub;
    /// <summary>
    /// Public and replaceable. It starts as a DummySocialPlatform, and the social-platform statics
    /// at the end forward to whatever object it holds at call time.
    /// </summary>
    public ISocialPlatformPlugin gamecenter = new DummySocialPlatform();

    /// <summary>
    /// Last balance reported by the point-service callback, already divided by 100.
    /// Spend_All_Tapjoy_Point spends it, credits it and then sets it back to zero.
    /// </summary>
    private int tapjoyPoint = 0;

    /// <summary>
    /// The single callback object used for iapInitialize, purchases, license checks and target
    /// selection. Each In_App_Buy_Item call overwrites its purchase handlers.
    /// </summary>
    private InAppCB inappcb;

    //=============================================================================
    // HUB PARAMETERS
    //=============================================================================
    private CallbackFunction OnSuccess = null;
    /// <summary>
    /// OnSuccess (above) and OnFail form one pending pair shared by auto-login, login, guest login,
    /// logout and the three game-data requests. Each request overwrites the pair, so when any of
    /// those replies arrives, only the handlers of the most recent request run.
    /// </summary>
    private CallbackFunction OnFail = null;
    /// <summary>
    /// onLoginSuccess and OnLoginFail are a separate, longer-lived pair set by SetLoginCallback.
    /// Login replies run them alongside the per-request pair, and only a dashboard login event
    /// clears onLoginSuccess.
    /// </summary>
    public CallbackFunction onLoginSuccess = null;
    private CallbackFunction OnLoginFail = null;

    //=============================================================================
    // GALRAREX WORKER
    //=============================================================================
    void Awake()
    {
        // Keeps this object, and with it the plugin callback targets, alive across scene changes,
        // so the static wrapper reference still points at a live object after another scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Start runs after every Awake in the scene, so the FindObjectOfType search in GetInstance
        // can already see this object.
        Init();
    }

    /// <summary>
    /// Shared instance behind all static members. The Unity bool test on it is false both before it
    /// is set and after the object is destroyed.
    /// </summary>
    private static GalrarexWrapper wrapper = null;

    /// <summary>
    /// Repeated calls do nothing once wrapper is set. When ComponentSwitch.c2sHub is off, no
    /// wrapper is resolved at all, so no module starts and every static member falls back to its
    /// default.
    /// </summary>
    public static void Init() {

        if (wrapper == null) {
            if (ComponentSwitch.c2sHub) {
                wrapper = GetInstance;
                wrapper.InitializeGalrarexWrapper();
            }
        }
    }
    /// <summary>
    /// Starts each module whose ComponentSwitch flag is on, in a fixed order: the hub event handler
    /// (mobile players only), active user, ads, points, news banner, then in-app store. Init
    /// already requires the hub flag, so none of these modules starts while the hub is switched
    /// off.
    /// </summary>
    void InitializeGalrarexWrapper()
    {
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            
            // Set global call back handler. All events from hub comes here(Join, Login, Logout, Join as guest, etc). It's mandatory necessary to play this.
            if (ComponentSwitch.c2sHub) {
                // The method name passed here must match OnGCBCallback below, which parses the
                // hub's global events.
                C2SHub.plugin.SetEventCallbackFunction(gameObject, "OnGCBCallback");
            }
        }
        if (ComponentSwitch.c2sActiveUser) {
            ActiveUserInit();
        }
        if (ComponentSwitch.c2sMopub) {
            MopubInit();
        }
        if (ComponentSwitch.c2sTapjoy) {
            TapjoyInit();
        }
        if (ComponentSwitch.c2sNewsbanner2) {
            NewsBanner2Init();
        }
        if (ComponentSwitch.inAppModule) {
            InAppInit();
        }
    }
    
    
    /// <summary>
    /// Finds the scene instance once and caches it in wrapper; later reads return the cached object
    /// without searching again.
    /// </summary>
    static GalrarexWrapper GetInstance
    {
        get {
            // When no GalrarexWrapper is in the scene, an error is logged and null is returned.
            // Init would then throw on the following call.
            if (!wrapper) {
                wrapper = FindObjectOfType(typeof(GalrarexWrapper)) as GalrarexWrapper;
                if (!wrapper) {
                    Debug.LogError("Galrarex Worker is not included in this scene");
                }
            }
            return wrapper;
        }
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and with false when it
    /// returns. Each plugin that exists is told in turn, and any exception is logged instead of
    /// escaping the callback.
    /// </summary>
    void OnApplicationPause(bool isPause) {
        try{
            if (isPause)
            {
                if (activeUser != null) { activeUser.onApplicationPaused(); }
                if (newsBanner2 != null) { newsBanner2.suspend(); }
                if (inAppUnityPlugin != null) { inAppUnityPlugin.onActivityPaused(); };
            }
            else
            {
                if (activeUser != null) { activeUser.onApplicationResumed(); }
                if (newsBanner2 != null) { newsBanner2.resume(); }
                if (inAppUnityPlugin != null) { inAppUnityPlugin.onActivityResumed(); }
            }
        }
        catch (Exception e) {
            Debug.Log (e.Message + " : " + e.StackTrace);
        }
    }
  
    //=============================================================================
    // ASSESSOR
    //=============================================================================
    public static bool IsUsable
    {
        get {
            // Uses the Unity object bool test, so it reads false before Init has resolved a
            // wrapper and after the wrapper object is destroyed.
            return wrapper ? true : false;
        }
    }

    //=============================================================================
    // ACTIVE USER
    //=============================================================================
    void ActiveUserInit()
    {
        // The plugin starts with the user marked as not logged in. Its agreement reply is routed
        // by name to ActiveUserCallback on the object named by the first argument.
        activeUser = new C2SActiveUserPlugin();

        activeUser.setLogged(false);

        activeUser.setUserAgreeCallback("galrarexWorker", "ActiveUserCallback");

        // The built-in agreement UI is enabled only when the device language is Korean; in any
        // other language the check starts without it.
        if (Application.systemLanguage == SystemLanguage.Korean) {
            activeUser.setEnableUserAgreeUI();
        }
        Debug.Log("Activeuser start");
        activeUser.start();
    }

    /// <summary>
    /// Any message marks the agreement step as finished; the text itself is only logged.
    /// </summary>
    void ActiveUserCallback(string msg)
    {
        Debug.Log("Activeuser callback - "+msg);
        activeUserComplete = true;
    }

    /// <summary>
    /// Ignores its message and opens the version-check dialog on the active-user plugin.
    /// </summary>
    void ActiveUserShowAppVersionCallback(string msg)
    {
        activeUser.showAppVersionCheckDialog();
    }

    /// <summary>
    /// Does nothing without a wrapper. With one, it relies on activeUser having been created by
    /// ActiveUserInit.
    /// </summary>
    public static void ActiveUserShowUserAggreeTerms() {
        if (wrapper) {
            wrapper.ActiveUser_ShowUserAggreeTerms();

        }
    }
    public void ActiveUser_ShowUserAggreeTerms()
    {
        Debug.Log("ShowUserAgreeTerms");
        activeUser.showUserAgreeTerms();
    }

    //=============================================================================
    // HUB
    //=============================================================================
    public bool HubSaveDataExists
    {
        get{
            // Result of the most recent OnGameDataCheck reply; false until one arrives.
            return hubSaveDataExists;
        }
    }
    
    /// <summary>
    /// Instance side of the static IsLoggedIn; the setter logs every change.
    /// </summary>
    bool Is_Logged_In
    {
        get
        {
            return isLoggedIn;
        }
        set
        {
            Debug.Log("LOG IN SET : " + value);
            isLoggedIn = value;
        }
    }

    /// <summary>
    /// Reads false and ignores writes when there is no wrapper.
    /// </summary>
    public static bool IsLoggedIn {
        get
        {
            if (wrapper) {
                return wrapper.Is_Logged_In;
            }
            else {
                return false;
            }
        }
        set {
            if (wrapper) {
                wrapper.Is_Logged_In = value;
                Debug.Log ("Login value set : " + value);
            }
        }
    }

    void Set_LoginCallback(CallbackFunction onSuccess, CallbackFunction onFail) {
        this.onLoginSuccess = onSuccess;
        this.OnLoginFail = onFail;
    }

    /*
     * 로그인 성공 시 실행되어야 하는 델리게이터를 저장한다. 연결 끊김을 통해 연속 로그인을 처리한다.
     */
    public static void SetLoginCallback(CallbackFunction onSuccess, CallbackFunction onFail) {
        // Does nothing without a wrapper, so handlers passed before Init has run are dropped.
        if (wrapper) {
            wrapper.Set_LoginCallback(onSuccess, onFail);
        }
    }

    /// <summary>
    /// Starts an automatic hub login. The reply goes to OnHubAutoLoginCB, which runs the stored
    /// pair once and clears it. With the hub switch off, neither handler is ever called.
    /// </summary>
    void Auto_Login(CallbackFunction onSuccess, CallbackFunction onFail)
    {
        
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        RenvoDex.C2SHub.plugin.AutoLogin(gameObject, "OnHubAutoLoginCB"); 
        this.OnSuccess = onSuccess;
        this.OnFail    = onFail;
        
    }

    /*
     * 커뮤니티의 경우 온라인을 시도하며 실패시 브로드캐스트 리시버를 통해
     * 연결 끊김 발생 시 로그인 창이 자동 출력된다. 이때 로그인에 성공 시
     * Set_LoginCallback 으로 저장해놓은 함수가 실행된다.
     * 실행 시 자동 로그인 시도 후 로그인이 자동 성공 시 onSuccess 실행,
     * 실패 시 onFail이 실행된다. 게스트의 경우 로그인 창을 호출한다.
     */
    public static void AutoLogin(CallbackFunction onSuccess, CallbackFunction onFail) {
        if (wrapper) {
            wrapper.Auto_Login(onSuccess, onFail);
        }
    }

    /// <summary>
    /// Opens the hub dashboard on its join screen. No reply method is passed with this call.
    /// </summary>
    public void Join()
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        RenvoDex.C2SHub.plugin.DashBoardOpenForJoin();
    }

    /// <summary>
    /// Plain dashboard open; no reply method is passed and no handler is stored.
    /// </summary>
    void Dashboard_Open()
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        RenvoDex.C2SHub.plugin.DashboardOpen();
    }

    public static void DashboardOpen() {
        if (wrapper) {
            wrapper.Dashboard_Open();
        }
    }

    /// <summary>
    /// Stores the handlers before asking for logout. OnHubLogoutCB then clears the login flag, runs
    /// OnSuccess and switches local data back to the guest through UnsetPlayerInfo.
    /// </summary>
    public void Log_Out(CallbackFunction onSuccess, CallbackFunction onFail)
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        this.OnSuccess   = onSuccess;
        this.OnFail      = onFail;
        RenvoDex.C2SHub.plugin.Logout(gameObject, "OnHubLogoutCB");
    }
    public static void Logout (CallbackFunction onSuccess, CallbackFunction onFail) {
        if (wrapper) {
            wrapper.Log_Out(onSuccess, onFail);
        }
    }

    /// <summary>
    /// Logs in with an explicit id and password. On success OnHubLoginCB runs the stored pair and
    /// onLoginSuccess, then loads the account's info. There is no static counterpart, so callers
    /// need the instance.
    /// </summary>
    public void Login(string id, string pass, CallbackFunction onSuccess, CallbackFunction onFail)
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        RenvoDex.C2SHub.plugin.Login(gameObject, "OnHubLoginCB", id, pass); 
        this.OnSuccess = onSuccess;
        this.OnFail    = onFail;
    }

    /// <summary>
    /// Starts the guest login chain. OnGuestLoginCB requests player info into OnSetGuestInfo, which
    /// stores the guest identity and immediately logs the hub out; OnGuestLogoutCB then runs the
    /// OnSuccess stored here.
    /// </summary>
    public void Guest_Login(CallbackFunction onSuccess, CallbackFunction onFail)
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        RenvoDex.C2SHub.plugin.GuestLogin(gameObject, "OnGuestLoginCB");
        this.OnSuccess = onSuccess;
        this.OnFail    = onFail;
    }

    public static void GuestLogin (CallbackFunction onSuccess, CallbackFunction onFail) {
        if (wrapper) {
            wrapper.Guest_Login(onSuccess, onFail);
        }
    }

    /// <summary>
    /// Asks the hub whether a save exists. OnGameDataCheck sets hubSaveDataExists and runs
    /// OnSuccess when a save exists, or OnFail when none does. Both handlers default to null.
    /// </summary>
    void Check_Game_Data(CallbackFunction onSuccess = null, CallbackFunction onFail = null)
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        RenvoDex.C2SHub.plugin.GameDataCheck(gameObject, "OnGameDataCheck");
        this.OnSuccess = onSuccess;
        this.OnFail    = onFail;
    }
    public static void CheckGameData (CallbackFunction onSuccess = null, CallbackFunction onFail = null) {
        if (wrapper != null) {
            wrapper.Check_Game_Data (onSuccess, onFail);
        }
    }

    /// <summary>
    /// The string is sent as UTF-8 bytes, and OnGameDataDownload decodes with UTF-8, so text
    /// round-trips through the hub. The true argument is passed to GameDataUpload unchanged.
    /// </summary>
    void Upload_Game_Data(string data, CallbackFunction onSuccess = null, CallbackFunction onFail = null)
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
        RenvoDex.C2SHub.plugin.GameDataUpload(gameObject, "OnGameDataUpload", true, utf8.GetBytes(data));
        this.OnSuccess = onSuccess;
        this.OnFail    = onFail;
    }

    public static void UploadGameData (string data, CallbackFunction onSuccess = null, CallbackFunction onFail = null) {

        if (wrapper) {
            wrapper.Upload_Game_Data(data, onSuccess, onFail);
        }
    }

    /// <summary>
    /// Requests the hub save. On success OnGameDataDownload stores the decoded text in
    /// downloadedData before it runs OnSuccess, so the handler can already read DownloadedData.
    /// </summary>
    void Download_GameData(CallbackFunction onSuccess = null, CallbackFunction onFail = null)
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        C2SHub.plugin.GameDataDownload(gameObject, "OnGameDataDownload");

        UnityEngine.Debug.Log("OnSuccess Setting - DownloadGameData");
        this.OnSuccess = onSuccess;
        this.OnFail    = onFail;
    }

    public static void DownloadGameData (CallbackFunction onSuccess = null, CallbackFunction onFail = null) {
        if (wrapper) {
            wrapper.Download_GameData(onSuccess, onFail);
        }
    }

    /// <summary>
    /// Opens the dashboard for a guest-to-account join; no reply method is passed.
    /// </summary>
    public void DashBoardOpenForJoinAsGuestTrans()
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        RenvoDex.C2SHub.plugin.DashBoardOpenForJoinAsGuestTrans();
    }
    public static void SetGameDataDownloadComplete()
    {
        if (wrapper)
        {
            wrapper.GameDataDownloadComplete();
        }
    }
    /// <summary>
    /// Tells the hub that the download has been consumed. OnGameDataDownloadComplete only logs the
    /// outcome, and no stored handler runs.
    /// </summary>
    public void GameDataDownloadComplete()
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        RenvoDex.C2SHub.plugin.GameDataDownloadComplete(gameObject, "OnGameDataDownloadComplete");
    }

    public static void DashboardOpenForMoreGames () {

        if (wrapper) {
            wrapper.DashboardOpen_For_More_Games();
        }
    }
    public void DashboardOpen_For_More_Games()
    {
        if(!ComponentSwitch.c2sHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }
        RenvoDex.C2SHub.plugin.DashboardOpenForMoreGames();
    }

    /// <summary>
    /// Requests the current account's info, which is delivered as JSON to OnSetPlayerInfo. Unlike
    /// the other hub calls, it does not check the hub switch.
    /// </summary>
    public void SetPlayerInfo()
    {
        RenvoDex.C2SHub.plugin.GetPlayerInfo(gameObject, "OnSetPlayerInfo");
    }

    /// <summary>
    /// Falls back to the guest identity. The current user's data is saved first, then UserID and
    /// UserName switch to the stored guest values, and the guest file is loaded, or written by Save
    /// when IsExistSaveFile reports none.
    /// </summary>
    void LoadGuestPlayerInfo()
    {
        Debug.Log("Load Guest Player Info");
        GameContext game = GameContext.GetInstance;
        game.gameData.Save();
        game.gameData.UserID   = game.gameData.GuestID;
        game.gameData.UserName = game.gameData.GuestName;
        Debug.Log("UserID : " + game.gameData.UserID + " and UserName : " + game.gameData.UserName); 

        // check guest savefile / load
        if (game.gameData.IsExistSaveFile()) {
            game.gameData.Load();
        }
        else {
            game.gameData.Save();
        }
        // Both calls run after the identity switch, so they see the guest UserID.
        game.gameData.SaveSystemData();
        game.gameData.ApplyUserNo();

        // tells the game that user is NOT in galrarex account.
        IsLoggedIn = false;

        RefreshIngameUI();
    }

    /// <summary>
    /// Runs after a hub logout or a dashboard logout event. It saves the account's data, switches
    /// to the guest identity, clears the guest save, then loads a guest file if one still exists or
    /// saves a new one. It also resets the special-upgrade tutorial when that screen is loaded.
    /// </summary>
    public void UnsetPlayerInfo()
    {


        Debug.Log("UnsetPlayerInfo");
        GameContext game = GameContext.GetInstance;
        game.gameData.Save();

        //set UID to guest
        game.gameData.UserID   = game.gameData.GuestID;
        game.gameData.UserName = game.gameData.GuestName;
        Debug.Log("UserID : " + game.gameData.UserID + " and UserName : " + game.gameData.UserName); 

        // delete guest savefile
        game.gameData.ResetSaveData();

        // load guest savefile
        if (game.gameData.IsExistSaveFile())
        {
            game.gameData.Load();
        }
        else {
            game.gameData.Save();
        }


        game.gameData.SaveSystemData();
        game.gameData.ApplyUserNo();
        
        IsLoggedIn = false;

        RefreshIngameUI();

        // The as-cast yields null when the movie is absent or of another type, and the tutorial
        // reset is then skipped.
        UI_Scene_SpecialUpgrade scene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE)
                as UI_Scene_SpecialUpgrade;
        if (scene != null) {
            scene.ResetTutorial ();
        }
    }

    /// <summary>
    /// Handles the account-info reply. Nothing changes unless the JSON is an object whose result is
    /// success. If it is, the uid and name become the current user, the matching save is loaded,
    /// and the session values, login flag, log message and UI are refreshed.
    /// </summary>
    private void OnSetPlayerInfo(string strJSON)
    {
        Debug.Log("OnSetPlayerInfo");
        
        JSONObject joStatus = new JSONObject(strJSON);

        GameContext game = GameContext.GetInstance;
        
        
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                // This branch is taken when UserID equals the literal shown or UserName starts
                // with the prefix shown; any other identity takes the direct switch path below.
                if (game.gameData.UserID == "00000000" || game.gameData.UserName.StartsWith ("vid_")) {

                    game.gameData.UserID   = joStatus.GetField(C2SHub.RET_USER_INFO_UID).str;
                    game.gameData.UserName = joStatus.GetField(C2SHub.RET_USER_INFO_USER_NAME).str;
                    // An existing file for the account takes precedence over the data currently in
                    // memory.
                    if (game.gameData.IsExistSaveFile()) {
                        Debug.Log("Savefile exists");
                    
                        game.gameData.Load();
                    }
                    else {
                        Debug.Log("No Savefile");

                        //  함께 바뀌지만 저장을 위해 게스트 값 사용
                        game.gameData.Save();

                        //  저장을 위해 저장해둔 게스트 아이디 불러옴
                        game.gameData.UserID   = game.gameData.GuestID;
                        game.gameData.UserName = game.gameData.GuestName;

                        //  게스트 데이터 초기화. 게스트 유저 번호는 초기화 되지 않음.
                        game.gameData.ResetSaveData();
                        Debug.Log("Guest save removed");

                        // The hub identity is restored after the guest reset, so the following
                        // Load reads the account's file.
                        game.gameData.UserID   = joStatus.GetField(C2SHub.RET_USER_INFO_UID).str;
                        game.gameData.UserName = joStatus.GetField(C2SHub.RET_USER_INFO_USER_NAME).str;
                        game.gameData.Load();

                        /*
                         *	현재는 아이디가 바뀌며 게스트 데이터를 초기화 하는 방식을 사용한다.
                         *	게스트 데이터가 초기화 된 후 load를 시도하면 커뮤니티 유저가 없을 경우
                         *	게스트 데이터가 유지된다.
                         */
                    }
                }
                else {
                    // The new account's data is loaded directly, without saving or resetting any
                    // other file first.
                    Debug.Log("Changing user");
                    game.gameData.UserID   = joStatus.GetField(C2SHub.RET_USER_INFO_UID).str;
                    game.gameData.UserName = joStatus.GetField(C2SHub.RET_USER_INFO_USER_NAME).str;
                    game.gameData.Load();
                }
                
                game.gameData.SaveSystemData();

                // InitIngame runs after the load and before IsLoggedIn turns true.
                game.InitIngame();

                // tell user logged in
                IsLoggedIn = true;

                // These are read after the login completes, so SessionKey and AppID reflect the
                // current hub session.
                sessionKey = C2SHub.plugin.GetProperty(C2SHub.PROPERTY_SESSION_KEY);
                appID = C2SHub.plugin.GetProperty(C2SHub.PROPERTY_APPID);
                Debug.Log("C2SHUB( appid ) - " + appID);

                //게스트 & 유저 간 전환 시 did 값 변경 확인용
                JSONObject joTmp = new JSONObject(C2SHub.plugin.GetProperty(C2SHub.PROPERTY_SESSION_INFO_JSON));
                // deviceId changes only if the session-info property parses as a JSON object;
                // otherwise the previous value is kept.
                if(joTmp.type == JSONObject.Type.OBJECT)
                {
                    deviceId = joTmp.GetField(C2SHub.SESSION_INFO_DID).str;
                    Debug.Log("C2SHUB( did ) - " + deviceId);
                }

                //로그인 된 후 GMS 메시지 보냄
                GameContext.GetInstance.gameData.GMS_SendLogInfo();

                RefreshIngameUI();

            }
        }
    }

    /// <summary>
    /// Handles the guest-info reply. The hub uid and name become both the current identity and the
    /// stored guest identity, so LoadGuestPlayerInfo and UnsetPlayerInfo later return to this
    /// guest. Non-object JSON or a failed result changes nothing, and because no logout is then
    /// requested, OnGuestLogoutCB never runs.
    /// </summary>
    private void OnSetGuestInfo(string strJSON)
    {
        UnityEngine.Debug.Log("OnSetGuestInfo");
        
        JSONObject joStatus = new JSONObject(strJSON);

        GameContext game = GameContext.GetInstance;
        
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                game.gameData.UserID   = joStatus.GetField(C2SHub.RET_USER_INFO_UID).str;
                game.gameData.UserName = joStatus.GetField(C2SHub.RET_USER_INFO_USER_NAME).str;

                game.gameData.GuestID   = game.gameData.UserID;
                game.gameData.GuestName = game.gameData.UserName;

                Debug.Log("UserID   : " + game.gameData.UserID);
                Debug.Log("UserName : " + game.gameData.UserName);

                game.gameData.SaveSystemData();

                // tell user is not logged in.
                IsLoggedIn = false;

                sessionKey = C2SHub.plugin.GetProperty(C2SHub.PROPERTY_SESSION_KEY);
                appID = C2SHub.plugin.GetProperty(C2SHub.PROPERTY_APPID);
                 Debug.Log("C2SHUB( appid ) - " + appID);

                //게스트 & 유저 간 전환 시 did 값 변경 확인용
                JSONObject joTmp = new JSONObject(C2SHub.plugin.GetProperty(C2SHub.PROPERTY_SESSION_INFO_JSON));
                if(joTmp.type == JSONObject.Type.OBJECT)
                {
                    deviceId = joTmp.GetField(C2SHub.SESSION_INFO_DID).str;
                    Debug.Log("C2SHUB( did ) - " + deviceId);
                }

                //Guset도 Save Data를 사용하기 위해
                game.gameData.Save();

                //게스트 로그인 후 GMS 메시지 보냄
                GameContext.GetInstance.gameData.GMS_SendLogInfo();

                // The hub session is logged out right after the guest details are stored.
                // OnGuestLogoutCB then clears IsLoggedIn and calls the pending success handler.
                C2SHub.plugin.Logout(gameObject, "OnGuestLogoutCB");

                RefreshIngameUI();

            }
        }
    }

    /// <summary>
    /// Global hub event handler registered in InitializeGalrarexWrapper. A dashboard login runs the
    /// long-lived login handler and loads account info. A dashboard logout falls back to the guest.
    /// Join-as-guest events are accepted without action. Other messages and failures are only
    /// logged.
    /// </summary>
    private void OnGCBCallback(string strJSON)
    {
        JSONObject joStatus = new JSONObject(strJSON);
        
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                string message = joStatus.GetField(C2SHub.RET_MESSAGE).str;
                if(message.Equals(C2SHub.RET_MESSAGE_EVENT_DASHBOARD_LOGIN))
                {
                    UnityEngine.Debug.Log("GCB Login success");

                    // A dashboard login runs the login handler that SetLoginCallback registered,
                    // then clears the pending handlers, so that none left over fires later.
                    OnSuccess = null;
                    if (onLoginSuccess != null) {
                        onLoginSuccess();
                    }
                    onLoginSuccess = null;
                    // The account-info reply arrives in OnSetPlayerInfo, and that method sets
                    // IsLoggedIn.
                    SetPlayerInfo();
                }
                else if(message.Equals(C2SHub.RET_MESSAGE_EVENT_DASHBOARD_LOGOUT))
                {
                    // No hub logout request is made here; only the local data switches back to the
                    // guest.
                    UnsetPlayerInfo();
                }
                else if(message.Equals(C2SHub.RET_MESSAGE_EVENT_JOIN_AS_GUEST))
                {
                }
                else
                {
                    UnityEngine.Debug.Log("Unhandled Global Callback message : " + message);
                }
            }
            else
            {
                string msg   = joStatus.GetField(C2SHub.RET_MESSAGE).str;
                string reason = joStatus.GetField(C2SHub.RET_REASON).str;
                UnityEngine.Debug.Log("GCBCallback failed : \n" + "\tmessage: " + msg + "\n" + "\treason : " + reason);
            }
        }
    }
    
    /// <summary>
    /// Reply to Guest_Login. On success, player info is requested next and the method returns
    /// before the fail handlers. A failed result, or JSON that is not an object, runs both OnFail
    /// and OnLoginFail.
    /// </summary>
    private void OnGuestLoginCB(string strJSON)
    {
        JSONObject joStatus = new JSONObject(strJSON);
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                // The success handler runs once the guest info is stored and the guest logout has
                // answered (OnGuestLogoutCB).
                if (onLoginSuccess != null) {
                    onLoginSuccess();
                }

                guestLoggined = true;

                C2SHub.plugin.GetPlayerInfo(gameObject, "OnSetGuestInfo");
                return;
            }
            else
            {
                string msg   = joStatus.GetField(C2SHub.RET_MESSAGE).str;
                string reason = joStatus.GetField(C2SHub.RET_REASON).str;
                UnityEngine.Debug.Log("Login failed : \n" + "\tmessage: " + msg + "\n" + "\treason : " + reason);
                
                // tell user is not logged in.
                IsLoggedIn = false;
                
            }
        }

        if(this.OnFail != null)
        {
            OnFail();
        }

        if (OnLoginFail != null) {
            OnLoginFail ();
        }
    }
    

    /// <summary>
    /// Reply to Login. On success it runs OnSuccess, then onLoginSuccess, then requests account
    /// info; neither handler is cleared here. On failure, or with JSON that is not an object,
    /// OnFail and OnLoginFail both run.
    /// </summary>
    private void OnHubLoginCB(string strJSON)
    {
        JSONObject joStatus = new JSONObject(strJSON);
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                if(this.OnSuccess != null)
                {
                    OnSuccess();
                }

                if (onLoginSuccess != null) {
                    onLoginSuccess();
                }

                SetPlayerInfo();
                return;
            }
            else
            {
                string msg   = joStatus.GetField(C2SHub.RET_MESSAGE).str;
                string reason = joStatus.GetField(C2SHub.RET_REASON).str;
                UnityEngine.Debug.Log("Login failed : \n" + "\tmessage: " + msg + "\n" + "\treason : " + reason);
                
                // tell user is not logged in.
                IsLoggedIn = false;
                
            }
        }

        if(this.OnFail != null)
        {
            OnFail();
        }

        if (OnLoginFail != null) {
            OnLoginFail ();
        }
    }
        
    
    /// <summary>
    /// Reply to Auto_Login. Unlike the other reply handlers, it calls nothing when the JSON is not
    /// an object, and it runs only the per-request pair, never onLoginSuccess or OnLoginFail.
    /// </summary>
    private void OnHubAutoLoginCB(string strJSON)
    {
        JSONObject joStatus = new JSONObject(strJSON);
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                UnityEngine.Debug.Log("AUTOLOGIN SUCCESS");
                SetPlayerInfo();


                // The handler runs once; clearing it prevents a later unrelated callback from
                // running it again.
                if(OnSuccess != null)
                {
                    OnSuccess();
                }
                OnSuccess = null;
            }
            else
            {
                UnityEngine.Debug.Log("AUTOLOGIN FAIL");

                // The guest fallback needs network reach and no earlier successful guest login.
                // Offline, or after Guest_Login has succeeded, the current identity and data stay
                // as they are and only OnFail runs.
                if (Application.internetReachability != NetworkReachability.NotReachable && !guestLoggined) {
                    LoadGuestPlayerInfo();
                }

                // The fail handler runs once and is then dropped.
                if(OnFail != null)
                {
                    OnFail();
                }
                OnFail = null;
            }
        }
    }
    
    /// <summary>
    /// Reply to Check_Game_Data. Found: flag true, then OnSuccess. Not found: flag false, then
    /// OnFail. Failed result: flag false and logged, then OnFail through the shared tail. JSON that
    /// is not an object: flag unchanged, OnFail.
    /// </summary>
    private void OnGameDataCheck(string strJSON)
    {
        JSONObject joStatus = new JSONObject(strJSON);
        
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str;

            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                string existResult = joStatus.GetField(C2SHub.RET_GAMEDATA_CHECK).str;

                if(existResult.Equals(C2SHub.RET_GAMEDATA_CHECK_EXIST))
                {
                    Debug.Log ("HUBSAVEDATA - TRUE");
                    hubSaveDataExists = true;
                    if(this.OnSuccess != null) {
                        OnSuccess();
                    }
                }
                else
                {
                    Debug.Log ("HUBSAVEDATA - FALSE");
                    hubSaveDataExists = false;
                    if(this.OnFail != null)
                    {
                        OnFail();
                    }
                }
                // Returning here keeps the shared OnFail call below from running a second time in
                // the not-found case.
                return;
            }
            else
            {
                string msg   = joStatus.GetField(C2SHub.RET_MESSAGE).str;
                string reason = joStatus.GetField(C2SHub.RET_REASON).str;
                UnityEngine.Debug.Log("GameDataCheck failed : \n" + "\tmessage: " + msg + "\n" + "\treason : " + reason);
                Debug.Log ("HUBSAVEDATA - FALSE");
                hubSaveDataExists = false;
            }
        }
        if(OnFail != null) {
            OnFail();
        }
    }
    
    
    /// <summary>
    /// Reply to Upload_Game_Data. On success it runs OnSuccess, re-checks the hub save, then resets
    /// and rewrites the local save. On failure, or with JSON that is not an object, only OnFail
    /// runs.
    /// </summary>
    private void OnGameDataUpload(string strJSON)
    {
        JSONObject joStatus = new JSONObject(strJSON);
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                UnityEngine.Debug.Log("GameData Upload Success");
                
                if(OnSuccess != null)
                {
                    OnSuccess();
                }
                
                // Savedata변경 후 허브 Savedata에 변경이 발생하므로 hubSaveDataExists도 변경되어야 한다.
                CheckGameData(null, null);

                // 허브 Savedata 업로드 성공 후 게임 SaveData를 삭제한다. 
                GameContext game = GameContext.GetInstance;
                
                // The CheckGameData(null, null) call above replaced the stored pair with nulls, so
                // its reply only updates hubSaveDataExists. Reset followed by Save leaves the
                // reset data written to the local file.
                game.gameData.ResetSaveData();
                game.gameData.Save();
                return;
            }
            else
            {
                // data upload failed.
                string msg   = joStatus.GetField(C2SHub.RET_MESSAGE).str;
                string reason = joStatus.GetField(C2SHub.RET_REASON).str;
                UnityEngine.Debug.Log("GameDataUpload failed : \n" + "\tmessage: " + msg + "\n" + "\treason : " + reason);
            }
        }
        
        if(OnFail != null)
        {
            OnFail();
        }
    }

    /// <summary>
    /// Reply to Download_GameData. The downloaded bytes are decoded as UTF-8 into downloadedData
    /// before OnSuccess runs. A failure leaves downloadedData as it was and runs OnFail.
    /// </summary>
    private void OnGameDataDownload(string strJSON)
    {
        JSONObject joStatus = new JSONObject(strJSON);
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                UnityEngine.Debug.Log("GameData Download Success");
                byte[] downladedData = RenvoDex.C2SHub.plugin.GameDataGetDownloadedData();
                System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
                this.downloadedData = utf8.GetString(downladedData);
                
                if(OnSuccess != null)
                {
                    OnSuccess();
                }
                return;
            }
            else
            {
                // data download failed.
                string msg   = joStatus.GetField(C2SHub.RET_MESSAGE).str;
                string reason = joStatus.GetField(C2SHub.RET_REASON).str;
                UnityEngine.Debug.Log("GameDataDownload failed : \n" + "\tmessage: " + msg + "\n" + "\treason : " + reason);
            }
        }
        if(OnFail != null)
        {
            OnFail();
        }
    }

    /// <summary>
    /// Only logs the result of GameDataDownloadComplete; no stored handler runs either way.
    /// </summary>
    private void OnGameDataDownloadComplete(string strJSON)
    {
        JSONObject joStatus = new JSONObject(strJSON);
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                UnityEngine.Debug.Log("GameData reset complete");
            }
            else
            {
                // reset failed.
                string msg   = joStatus.GetField(C2SHub.RET_MESSAGE).str;
                string reason = joStatus.GetField(C2SHub.RET_REASON).str;
                UnityEngine.Debug.Log("GameData reset failed : \n" + "\tmessage: " + msg + "\n" + "\treason : " + reason);
            }
        }
    }

    /// <summary>
    /// Last step of the guest login chain, reached through the logout in OnSetGuestInfo. On success
    /// it clears IsLoggedIn and runs the OnSuccess that Guest_Login stored, unless a later request
    /// has replaced it.
    /// </summary>
    private void OnGuestLogoutCB(string strJSON)
    {
        JSONObject joStatus = new JSONObject(strJSON);
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                IsLoggedIn = false;
                if(OnSuccess != null)
                {
                    OnSuccess();
                }
                return;
            }
        }
        if(OnFail != null)
        {
            OnFail();
        }
    }

    /// <summary>
    /// Reply to Log_Out. On success the handler runs first and UnsetPlayerInfo second, so the
    /// handler still sees the account's identity in GameContext.
    /// </summary>
    private void OnHubLogoutCB(string strJSON)
    {
        JSONObject joStatus = new JSONObject(strJSON);
        if(joStatus.type == JSONObject.Type.OBJECT)
        {
            string result = joStatus.GetField(C2SHub.RET_RESULT).str; 
            if(result.Equals(C2SHub.RET_RESULT_SUCCESS))
            {
                IsLoggedIn = false;
                if(OnSuccess != null)
                {
                    OnSuccess();
                }
                UnsetPlayerInfo();
                return;
            }
        }
        if(OnFail != null)
        {
            OnFail();
        }
    }

    /// <summary>
    /// Pushes the current identity to whichever screens are loaded. The main menu gets the user
    /// name, a gift-list check (skipped while the option screen is open) and a resume-data check. A
    /// loaded special-upgrade screen is swapped to itself.
    /// </summary>
    public void RefreshIngameUI ()
    {
        UI_Scene_MainMenu scene = SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_MAINMENU) as UI_Scene_MainMenu;
        if (scene != null) {

            scene.SetUserName(GameContext.GetInstance.gameData.UserName);
            if(SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_OPTION) == null)
            {
                scene.CheckGiftList(false);
            }
            scene.CheckResumeData();
        }

        UI_Scene_SpecialUpgrade scene2 = SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
        if(scene2 != null){
            // The same id is passed as both arguments, so the special-upgrade screen is replaced
            // by itself.
            GameContext.GetInstance.sceneMover.ChangeEmptySWFScene (SWF_UI_Broker.SWF_SPECIALUPGRADE, SWF_UI_Broker.SWF_SPECIALUPGRADE);
        }
    }

    //=============================================================================
    // MOPUB
    //=============================================================================
    void MopubInit()
    {
        // Ad logging follows the build type: on in development builds, off in release builds.
        mopub = new C2SMopubPlugin();

        // Log output trigger
        if (Debug.isDebugBuild)
        {
            mopub.setLog(true);
        }
        else
        {
            mopub.setLog(false);
        }
    }

    /// <summary>
    /// Registers ids for four ad slots, creates them, and sets size and position for slots 0 and 2.
    /// The show and hide methods below use slot 2 or slot 0 depending on the device model, and slot
    /// 3 for the full-screen ad.
    /// </summary>
    void Mopub_Create_Ad()
    {
        if(!ComponentSwitch.c2sMopub)
        {
            Debug.Log("mopub component is disabled.");
            return;
        }
        mopub.conversionTracking("ex-12346, iOS - ApplicationID. Android - null");

        Debug.Log("Module Version : " + mopub.getVersion());
        
        // Plugin replies go to MopubCallback, which only logs them.
        mopub.setNotifier("galrarexWorker", "MopubCallback");

        // iOS 스마트폰 광고 아이디는 [0], Android 스마트폰 광고 아이디를 [1] 등록
        // Android 태블릿 광고 아이디는 [2], iOS 태블릿 광고 아이디를 [3] 등록
        mopub.setMopubID(0, "YOUR_MOPUB_AD_UNIT_ID_0"); //iOS new
        mopub.setMopubID(1, "YOUR_MOPUB_AD_UNIT_ID_1");
        mopub.setMopubID(2, "YOUR_MOPUB_AD_UNIT_ID_2");
        mopub.setMopubID(3, "YOUR_MOPUB_AD_UNIT_ID_3"); //ios new

        //iOS 스마트폰 광고 등록
        mopub.create(0);
        mopub.create(0);
        mopub.create(1);
        mopub.create(2);
        mopub.create(3); // new

        //iOS 스마트폰, Android 스마트폰 광고에 대한 해상도 및 위치 설정
        mopub.setAdProperty(0, 0, mopub.getScreenSize(1), 6);

        //iOS 태블릿, Android 태블릿 광고에 대한 해상도 및 위치 설정
        mopub.setAdProperty(2, 0, mopub.getScreenSize(1), 6);
    }

    /// <summary>
    /// Checks the module switch both here and inside the instance method; either way nothing
    /// happens while the switch is off.
    /// </summary>
    public static void MopubCreateAd() {
        if (wrapper && ComponentSwitch.c2sMopub) {
           wrapper.Mopub_Create_Ad();
        }
    }

    void Mopub_ShowAd()
    {
        if(!ComponentSwitch.c2sMopub)
        {
            Debug.Log("mopub component is disabled.");
            return;
        }

        Debug.Log(" - " + SystemInfo.deviceModel);

        // Models whose name contains the tested text use slot 2. Every other model, Android
        // tablets included, uses slot 0.
        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            mopub.setVisible(2, 1);
        }
        else
        {
            mopub.setVisible(0, 1);
        }//0 : logo ( banner ) / 1 : 전면광고 띄우기 / 2 : progress easing
    }

    public static void MopubShowAd () {
        if (wrapper && ComponentSwitch.c2sMopub) {
           wrapper.Mopub_ShowAd();
        }
    }

    void Mopub_HideAd()
    {
        if(!ComponentSwitch.c2sMopub)
        {
            Debug.Log("mopub component is disabled.");
            return;
        }
        // device model check : if ipad, 2return / else, return 0
        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            mopub.setVisible(2, 0);
        }
        else
        {
            mopub.setVisible(0, 0);
        }//0 : logo ( banner ) / 1 : 전면광고 띄우기 / 2 : progress easing
    }

    public static void MopubHideAd () {
        if (wrapper && ComponentSwitch.c2sMopub) {
           wrapper.Mopub_HideAd();
        }
    }

    void Mopub_ShowFullAd()
    {
        if(!ComponentSwitch.c2sMopub)
        {
            Debug.Log("mopub component is disabled.");
            return;
        }
        // Slot 3 with visibility 1 shows the full-screen ad.
        mopub.setVisible(3, 1);
    }

    public static void MopubShowFullAd () {
        if (wrapper && ComponentSwitch.c2sMopub) {
           wrapper.Mopub_ShowFullAd();
        }
    }

    void Mopub_DestroyAd()
    {
        if(!ComponentSwitch.c2sMopub)
        {
            Debug.Log("mopub component is disabled.");
            return;
        }
        // Destroys all four slots that Mopub_Create_Ad created.
        mopub.destroy(0);
        mopub.destroy(1);
        mopub.destroy(2);
        mopub.destroy(3);
    }

    public static void MopubDestroyAd () {
        if (wrapper && ComponentSwitch.c2sMopub) {
           wrapper.Mopub_DestroyAd();
        }
    }

    void MopubCallback(string callbackMsg)
    {
        Debug.Log("Callback : " + callbackMsg);
    }

    
    //=============================================================================
    // TAPJOY 
    //=============================================================================
    void TapjoyInit()
    {
        // Connects the point service at start-up. Replies arrive as numeric text in
        // TapjoyCallback, on the object named by the first argument to setNotifier.
        tapjoy = new C2STapjoyPlugin();

        // Set notifier for showOffers callback
        tapjoy.setNotifier("galrarexWorker", "TapjoyCallback");

        // Show Tapjoy logs
        if (Debug.isDebugBuild)
        {
            tapjoy.setLog(true);
        }
        else
        {
            tapjoy.setLog(false);
        }

        tapjoy.setConnectInfo("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");

        tapjoy.tapjoyConnect();
    }

    void Tapjoy_Show_Offers()
    {
        if(!ComponentSwitch.c2sTapjoy)
        {
            Debug.Log("Tapjoy component is disabled.");
            return;
        }
        tapjoy.showOffers();
    }

    public static void TapjoyShowOffers () {

        if (wrapper != null) {
            wrapper.Tapjoy_Show_Offers();
        }
    }

    /// <summary>
    /// Checks tapjoy for null rather than the module switch, so it does nothing when the module
    /// never started.
    /// </summary>
    public void Tapjoy_GetPoints()
    {
        if (tapjoy != null) {
            tapjoy.getPoints();
        }
    }

    public static void TapjoyGetPoints () {
        if (wrapper) {
            wrapper.Tapjoy_GetPoints();
        }
    }

    public void GetTapjoyFeaturedApp()
    {
        if(!ComponentSwitch.c2sTapjoy)
        {
            Debug.Log("Tapjoy component is disabled.");
            return;
        }
        tapjoy.getFeaturedApp();
    }

    /// <summary>
    /// Spends the whole cached balance and credits the same number of crystals. Example: a reported
    /// 2500 is cached as 25, so 25 points are spent, 25 crystals are granted through
    /// CrystalTransaction, and the cache returns to 0. With a zero balance the calls still run,
    /// with 0.
    /// </summary>
    void Spend_All_Tapjoy_Point()
    {
        if (tapjoy == null) {
            return;
        }

        // point holds the amount used for both the GMS record and the crystal grant.
        int point = tapjoyPoint;
        tapjoy.spendPoints(tapjoyPoint);

        GameContext game = GameContext.GetInstance;
        game.gameData.GMS_AddData(
            112,    //  tapjoy_point     
            20001,  //  usual_p  
            game.gameData.GetUserCrystal,   //gold_p        len5 usual
            point           //tapjoyPoint
            );       

        GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.TAPJOY_AWARD, point);

        tapjoyPoint = 0; 
    }

    public static void SpendAllTapjoyPoint () {
        if (wrapper) {
            wrapper.Spend_All_Tapjoy_Point();
        }
    }

    /// <summary>
    /// The message is parsed as an integer, so non-numeric text throws. Values 1 to 5 and -1 to -4
    /// are status codes, and only 5 does anything, asking for the balance again. Any other value,
    /// including 0, is taken as a balance scaled by 100.
    /// </summary>
    void TapjoyCallback(string callbackMsg)
    {
        int callBackValue = System.Convert.ToInt32(callbackMsg);

        switch (callBackValue)
        {
            // 상점 OPEN 16711835 (FF FF 00 1B(27))
            case 1:
                break;

            // 상점 CLOSE 16711836 (FF FF 00 1C(28))
            case 2:
                break;

            // Get Featured App 적립시, 16711830 (FF FF 00 16(22))
            case 3:
                break;

            case 4:
                break;

            // getPointsResponse 호출.(getPoints()으로 포인트 받아온후) 16711841 (FF FF 00 21)
            case 5:
                tapjoy.getPoints();
                break;

            // 프로그램과 Tapjoy의 네트워크문제, 130, 171, error.
            case -1:
                break;

            // 14330619, appID와 appKey가 잘못된 상황. (Host dashboard -> App management에서 확인가능)
            case -2:
                break;

            // 트래픽 과다로인한 VIMP 오류
            case -3:
                break;

            // 유저 또는 기기의 벤 상황
            // 첫 테이터일 경우 시리얼 넘버가 우선순위로 -> 기기(스마트폰)의 해당 유저에 데이터 상황(지역 또는)
            case -4:
                break;
            // 스마트폰 내 포인트
            default:
                // Integer division drops the remainder: 2550 gives 25, and 99 gives 0.
                tapjoyPoint = callBackValue / 100;
                break;
        }
    }

    //=============================================================================
    // NEWSBANNER 2
    //=============================================================================
    void NewsBanner2Init()
    {
        // Registers two notifiers, one general and one for rewards, both handled by the empty
        // methods below, then initialises the banner.
        newsBanner2 = new C2SNewsBanner2Plugin();

        // Set notifier for NewsBanner2 callback
        newsBanner2.setNotifier("galrarexWorker", "NewsBanner2Callback");

        // Set notifier for CPIReward callback
        newsBanner2.setCPINotifier("galrarexWorker", "NewsBanner2CPIRewardCallback");

        // mPosition    / iOS, Android 등록되어 있음
        // 0 : Portrait&Left Bottom,        1 : Portrait&Left Top, 		    2 : Portrait&Center Top, 
        // 3 : Portrait&Center Bottom,      4 : Landscape&Left Bottom,      5 : Landscape&Center Bottom, 
        // 6 : Landscape&Left Top,          7 : Landscape&Center Top
        newsBanner2.init(3, 2, 0);
    }

    /// <summary>
    /// Logs before the switch check, and does nothing when the banner plugin was never created.
    /// </summary>
    void NewsBanner2_Show()
    {
        UnityEngine.Debug.Log("NEWSBANNER SHOW ");
        if(!ComponentSwitch.c2sNewsbanner2)
        {
            UnityEngine.Debug.Log("newsBanner2 component is disabled.");
            return;
        }
        if (newsBanner2 != null) {
            newsBanner2.show();
        }
    }

    public static void NewsBanner2Show () {
        
        if (wrapper) {
            wrapper.NewsBanner2_Show();
        }
    }

    void NewsBanner2_Hide()
    {
        if(!ComponentSwitch.c2sNewsbanner2)
        {
            UnityEngine.Debug.Log("newsBanner2 component is disabled.");
            return;
        }
        if (newsBanner2 != null) {
            newsBanner2.hide();
        }
    }

    public static void NewsBanner2Hide () {

        if (wrapper) {
            wrapper.NewsBanner2_Hide();
        }
    }

    /// <summary>
    /// Banner messages are received and discarded.
    /// </summary>
    void NewsBanner2Callback(string callbackMsg)
    {

    }
    
    /// <summary>
    /// Reward messages are received, but no reward is granted.
    /// </summary>
    void NewsBanner2CPIRewardCallback(string rewardPointMsg)
    {

    }

    //=============================================================================
    // IN APP
    //=============================================================================
    public enum PID_LIST
    {
        /// <summary>
        /// These values are keys into productID and match the first column of the market CSV.
        /// InAppInit requires keys 1 to 6 and 8 to be present; 7 is not listed.
        /// </summary>
        CRYSTAL_1000        = 1,
        CRYSTAL_2500        = 2,
        CRYSTAL_7500        = 3,
        CRYSTAL_20000       = 4,
        CRYSTAL_45000       = 5,
        CRYSTAL_120000      = 6,
        CRYSTAL_1ST_PURCHASE    = 8


    }

    /// <summary>
    /// Receives every store plugin event. Purchase results run the handlers stored for the latest
    /// purchase; license and targeting events are only logged.
    /// </summary>
    class InAppCB : IInAppCallback, ILicenseCallback, ISelectTargetCallback
    {
        /// <summary>
        /// In_App_Buy_Item sets these after each buy request and never clears them, so any later
        /// purchase event without a new request runs the previous handlers.
        /// </summary>
        public CallbackFunction OnPurchaseSuccess;
        public CallbackFunction OnPurchaseFail;
        public CallbackFunction OnPurchaseCancel;

        //=============================================================================
        // IIAPCallback
        //=============================================================================
        public void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            UnityEngine.Debug.Log ("GET_ITEM_LIST");

            // stateValue is cast to an ItemList array; any other type throws InvalidCastException.
            ItemList[] itemList = (ItemList[])stateValue;
            for (int i = 0; i < itemList.Length; i++) {

                UnityEngine.Debug.Log("==========itemList[" + i + "]==========");
                UnityEngine.Debug.Log("pid      : " + itemList[i].productID);
                UnityEngine.Debug.Log("price    : " + itemList[i].formattedString);
                UnityEngine.Debug.Log("itemname : " + itemList[i].localizedTitle);
                UnityEngine.Debug.Log("itemdiv  : " + itemList[i].localizedDescription);
            }
        }

        public void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            UnityEngine.Debug.Log ("BUY_SUCCESS");

            UnityEngine.Debug.Log("PID : " + pid);
            UnityEngine.Debug.Log("quantity : " + quantity);
            UnityEngine.Debug.Log("hubuid : " + hubuid);
            UnityEngine.Debug.Log("orderKey : " + orderKey);

            // stateValue is a string array. Index 0 holds the market menu number, index 1 the
            // market name, and each market's own fields sit at the fixed indexes logged below.
            string[] stateInfo = (string[])stateValue;
            
            UnityEngine.Debug.Log("stateValue MARKET_NAME : " + stateInfo[1]);

            // int.Parse throws when index 0 is not numeric. Unknown numbers fall to the default
            // case and log nothing more.
            int marketMenu = int.Parse(stateInfo[0]);
            switch(marketMenu)
            {
                // MARKET_NAME_GOOGLEINAPP
                case 1:
                    UnityEngine.Debug.Log("stateValue GOOGLEINAPP_RECEIPT : " + stateInfo[2]);
                    UnityEngine.Debug.Log("stateValue GOOGLEINAPP_SIGNATURE : " + stateInfo[3]);
                    break;
                    
                // MARKET_NAME_TSTORE
                case 2:
                    UnityEngine.Debug.Log("stateValue TSTORE_TID : " + stateInfo[4]);
                    UnityEngine.Debug.Log("stateValue TSTORE_DATELOCAL : " + stateInfo[5]);
                    break;
                    
                // MARKET_NAME_OLLEHMARKET
                case 3:
                    UnityEngine.Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + stateInfo[6]);
                    UnityEngine.Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + stateInfo[7]);
                    break;
                    
                // MARKET_NAME_OZSTORE
                case 4:
                    UnityEngine.Debug.Log("stateValue OZSTORE_DATELOCAL : " + stateInfo[8]);
                    break;

                // MARKET_NAME_THIRDPARTY
                case 5:
                    UnityEngine.Debug.Log("stateValue THIRDPARTY_ORDERKEY : " + stateInfo[9]);
                    break;
                    
                // MARKET_NAME_QIIP
                case 6:
                    UnityEngine.Debug.Log("stateValue QIIP_DATELOCAL : " + stateInfo[10]);
                    break;
                    
                // MARKET_NAME_HAMI
                case 7:
                    UnityEngine.Debug.Log("stateValue HAMI_DATELOCAL : " + stateInfo[11]);
                    break;
                    
                // MARKET_NAME_LEBI
                case 8:
                    UnityEngine.Debug.Log("stateValue LEBI_BILLINGNUM : " + stateInfo[12]);
                    break;
                    
                // MARKET_NAME_PLASMA
                case 9:
                    UnityEngine.Debug.Log("stateValue PLASMA_PAYMENTID : " + stateInfo[13]);
                    UnityEngine.Debug.Log("stateValue PLASMA_PURCHASEID : " + stateInfo[14]);
                    UnityEngine.Debug.Log("stateValue PLASMA_ITEMID : " + stateInfo[15]);
                    UnityEngine.Debug.Log("stateValue PLASMA_VERIFYURL : " + stateInfo[16]);
                    UnityEngine.Debug.Log("stateValue PLASMA_PARAM1 : " + stateInfo[17]);
                    UnityEngine.Debug.Log("stateValue PLASMA_PARAM2 : " + stateInfo[18]);
                    UnityEngine.Debug.Log("stateValue PLASMA_PARAM3 : " + stateInfo[19]);
                    break;

                // MARKET_NAME_AMAZON
                case 10:
                    UnityEngine.Debug.Log("stateValue AMAZON_PRODUCTID : " + stateInfo[21]);
                    UnityEngine.Debug.Log("stateValue AMAZON_USERID : " + stateInfo[22]);
                    UnityEngine.Debug.Log("stateValue AMAZON_PURCHASETOKEN : " + stateInfo[23]);
                    UnityEngine.Debug.Log("stateValue AMAZON_REQUESTID : " + stateInfo[24]);
                    break;

                // MARKET_NAME_KDDI
                case 11:
                    UnityEngine.Debug.Log("stateValue KDDI_TRANSACTION : " + stateInfo[25]);
                    UnityEngine.Debug.Log("stateValue KDDI_SIGNATURE : " + stateInfo[26]);
                    break;
                    
                // MARKET_NAME_MM
                case 12:
                    UnityEngine.Debug.Log("stateValue MM_ORDERID : " + stateInfo[27]);
                    UnityEngine.Debug.Log("stateValue MM_PURCHASEDATE : " + stateInfo[28]);
                    break;
                    
                default:
                    break;
            }

            // The purchase is finished on the plugin before the game's success handler runs. This
            // method credits nothing itself.
            inAppUnityPlugin.iapBuyFinish();

            if (OnPurchaseSuccess != null) {
                OnPurchaseSuccess();
            }
        }

        /// <summary>
        /// A failed purchase is recorded as a purchase attempt with a cash value of 0; the error
        /// details are then logged and OnPurchaseFail runs.
        /// </summary>
        public void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            UnityEngine.Debug.Log("BUY_FAILED");
            
            UnityEngine.Debug.Log("PID : " + pid);
            UnityEngine.Debug.Log("quantity : " + quantity);
            UnityEngine.Debug.Log("hubuid : " + hubuid);
            UnityEngine.Debug.Log("orderKey : " + orderKey);

            //구매 취소시 구매시도 메시지 보냄
            GameContext.GetInstance.gameData.GMS_AddData(
                114,    //  try_buy     
                20001,  //  usual_p  
                GameContext.GetInstance.gameData.GetUserCrystal, //  gold_p -> get userCrystalAmount       len5 usual
                0       //  cash_q
                );

            // This cast throws if the plugin passes any other type.
            ErrorStateValue errorStateValue = (ErrorStateValue)stateValue;
            
            UnityEngine.Debug.Log("stateValue errorCode : " + errorStateValue.errorCode);
            UnityEngine.Debug.Log("stateValue errorValue : " + errorStateValue.errorValue);
            UnityEngine.Debug.Log("stateValue errorMsg : " + errorStateValue.errorMsg);

            if (OnPurchaseFail != null) {
                OnPurchaseFail();
            }
        }

        /// <summary>
        /// A cancellation only logs and runs OnPurchaseCancel; unlike BUY_FAILED, it writes no GMS
        /// record.
        /// </summary>
        public void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            UnityEngine.Debug.Log("BUY_CANCELED");
            
            UnityEngine.Debug.Log("PID : " + pid);
            UnityEngine.Debug.Log("quantity : " + quantity);
            UnityEngine.Debug.Log("hubuid : " + hubuid);
            UnityEngine.Debug.Log("orderKey : " + orderKey);
            
            UnityEngine.Debug.Log("stateValue : " + stateValue);
            
            // not an error, so nothing to do.

            if (OnPurchaseCancel != null) {
                OnPurchaseCancel();
            }
        }

        /// <summary>
        /// A restore is only logged, using the same index layout as BUY_SUCCESS. No handler runs
        /// and iapBuyFinish is not called.
        /// </summary>
        public void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            UnityEngine.Debug.Log("RESTORE_SUCCESS");
            
            UnityEngine.Debug.Log("PID : " + pid);
            UnityEngine.Debug.Log("quantity : " + quantity);
            UnityEngine.Debug.Log("hubuid : " + hubuid);
            UnityEngine.Debug.Log("orderKey : " + orderKey);
            
            string[] stateInfo = (string[])stateValue;
            
            UnityEngine.Debug.Log("stateValue MARKET_NAME : " + stateInfo[1]);

            int marketMenu = int.Parse(stateInfo[0]);
            switch(marketMenu)
            {
                //MARKET_NAME_GOOGLEINAPP
                case 1:
                    UnityEngine.Debug.Log("stateValue GOOGLEINAPP_RECEIPT : " + stateInfo[2]);
                    UnityEngine.Debug.Log("stateValue GOOGLEINAPP_SIGNATURE : " + stateInfo[3]);
                    break;
                    
                //MARKET_NAME_TSTORE
                case 2:
                    UnityEngine.Debug.Log("stateValue TSTORE_TID : " + stateInfo[4]);
                    UnityEngine.Debug.Log("stateValue TSTORE_DATELOCAL : " + stateInfo[5]);
                    break;
                    
                //MARKET_NAME_OLLEHMARKET
                case 3:
                    UnityEngine.Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : " + stateInfo[6]);
                    UnityEngine.Debug.Log("stateValue OLLEHMARKET_DATELOCAL : " + stateInfo[7]);
                    break;
                    
                //MARKET_NAME_OZSTORE
                case 4:
                    UnityEngine.Debug.Log("stateValue OZSTORE_DATELOCAL : " + stateInfo[8]);
                    break;

                //MARKET_NAME_THIRDPARTY
                case 5:
                    UnityEngine.Debug.Log("stateValue THIRDPARTY_ORDERKEY : " + stateInfo[9]);
                    break;
                    
                //MARKET_NAME_QIIP
                case 6:
                    UnityEngine.Debug.Log("stateValue QIIP_DATELOCAL : " + stateInfo[10]);
                    break;
                    
                //MARKET_NAME_HAMI
                case 7:
                    UnityEngine.Debug.Log("stateValue HAMI_DATELOCAL : " + stateInfo[11]);
                    break;
                    
                //MARKET_NAME_LEBI
                case 8:
                    UnityEngine.Debug.Log("stateValue LEBI_BILLINGNUM : " + stateInfo[12]);
                    break;
                    
                //MARKET_NAME_PLASMA
                case 9:
                    UnityEngine.Debug.Log("stateValue PLASMA_PAYMENTID : " + stateInfo[13]);
                    UnityEngine.Debug.Log("stateValue PLASMA_PURCHASEID : " + stateInfo[14]);
                    UnityEngine.Debug.Log("stateValue PLASMA_ITEMID : " + stateInfo[15]);
                    UnityEngine.Debug.Log("stateValue PLASMA_VERIFYURL : " + stateInfo[16]);
                    UnityEngine.Debug.Log("stateValue PLASMA_PARAM1 : " + stateInfo[17]);
                    UnityEngine.Debug.Log("stateValue PLASMA_PARAM2 : " + stateInfo[18]);
                    UnityEngine.Debug.Log("stateValue PLASMA_PARAM3 : " + stateInfo[19]);
                    break;

                // MARKET_NAME_AMAZON
                case 10:
                    UnityEngine.Debug.Log("stateValue AMAZON_PRODUCTID : " + stateInfo[21]);
                    UnityEngine.Debug.Log("stateValue AMAZON_USERID : " + stateInfo[22]);
                    UnityEngine.Debug.Log("stateValue AMAZON_PURCHASETOKEN : " + stateInfo[23]);
                    UnityEngine.Debug.Log("stateValue AMAZON_REQUESTID : " + stateInfo[24]);
                    break;

                // MARKET_NAME_KDDI
                case 11:
                    UnityEngine.Debug.Log("stateValue KDDI_TRANSACTION : " + stateInfo[25]);
                    UnityEngine.Debug.Log("stateValue KDDI_SIGNATURE : " + stateInfo[26]);
                    break;
                    
                //MARKET_NAME_MM
                case 12:
                    UnityEngine.Debug.Log("stateValue MM_ORDERID : " + stateInfo[27]);
                    UnityEngine.Debug.Log("stateValue MM_PURCHASEDATE : " + stateInfo[28]);
                    break;
                    
                default:
                    break;
            }
        }

        //=============================================================================
        // ILicenseCallback
        //=============================================================================
        public void AUTHORIZE_LICENSE_SUCCESS(object stateValue)
        {
            UnityEngine.Debug.Log("AUTHORIZE_LICENSE_SUCCESS " + stateValue);
        }

        public void AUTHORIZE_LICENSE_FAILED(object stateValue)
        {
            UnityEngine.Debug.Log("AUTHORIZE_LICENSE_FAILED " + stateValue);
        }
        
        //=============================================================================
        // ISelectTargetCallback
        //=============================================================================
        public void TARGETING_SUCCESS(int target)
        {
            UnityEngine.Debug.Log("TARGETING_SUCCESS " + target);
        }
        
        public void TARGETING_FAILED(int error)
        {
            UnityEngine.Debug.Log("TARGETING_FAILED " + error);
        }
    };

    /// <summary>
    /// The order matters: the callback object is set before createPlugin, the product table is read
    /// from the CSV, and then iapInitialize receives the market id, the product names and
    /// storeAppID. The test server is selected only in development builds, after initialisation.
    /// </summary>
    void InAppInit()
    {
        inappcb = new InAppCB();
        
        UnityEngine.Debug.Log("In app init");
        
        // create plugin.
        inAppUnityPlugin  = gameObject.AddComponent<InAppUnityPlugin>();
        inAppUnityPlugin.setCallback(inappcb);
        inAppUnityPlugin.createPlugin();

        // USE LOG(DEBUG, INFO, etc)
        if (Debug.isDebugBuild)
        {
            inAppUnityPlugin.setLogged(true);
        }
        else
        {
            inAppUnityPlugin.setLogged(false);
        }

        // Picks the CSV file-name stem for the configured market; five markets are mapped here.
        string marketString = null;
        switch (ComponentSwitch.marketType) {
        case ComponentSwitch.MARKET.GOOGLE_PLAY :
            marketString = "googlePlay";
            break;
        case ComponentSwitch.MARKET.T_STORE :
            marketString = "tstore";
            break;
        case ComponentSwitch.MARKET.OLLEH :
            marketString = "olleh";
            break;
        case ComponentSwitch.MARKET.OZ :
            marketString = "oz";
            break;
        case ComponentSwitch.MARKET.APPLE_APPSTORE :
            marketString = "appstore";
            break;
        }

        // The path is FileConstants.Market, a slash, the market stem and the CSV extension.
        string financeDataPath = FileConstants.Market + "/" + marketString + FileConstants.CSVfileExt;

        UnityEngine.Debug.Log("READING FILE");
        CSVLoader loader1 = new CSVLoader(financeDataPath);
        // The first line holds the store app id; product rows follow it.
        storeAppID = loader1.GetString().Trim();
        UnityEngine.Debug.Log("appid : " + storeAppID);
        loader1.NextLine();

        for (int i = 2; i <= loader1.LineMaxNum; i++) {
            int prdID          = loader1.GetInt();
            int crystal        = loader1.GetInt();
            string productName = loader1.GetString();

            UnityEngine.Debug.Log("ADD pid : " + prdID + " - crystal " + crystal + " : " + productName); 

            productName = productName.Trim();

            // Add throws ArgumentException on a duplicate key, or, in productCrystal, on a
            // duplicate trimmed name.
            productID.Add(prdID, productName);
            productCrystal.Add(productName, crystal);

            loader1.NextLine();
        }

        // Every key listed here must exist in productID; otherwise the indexer throws
        // KeyNotFoundException and initialisation stops before iapInitialize.
        string[] pidList = {
            productID[(int)PID_LIST.CRYSTAL_1000], 
            productID[(int)PID_LIST.CRYSTAL_2500],
            productID[(int)PID_LIST.CRYSTAL_7500],
            productID[(int)PID_LIST.CRYSTAL_20000],
            productID[(int)PID_LIST.CRYSTAL_45000],
            productID[(int)PID_LIST.CRYSTAL_120000],                        
            productID[(int)PID_LIST.CRYSTAL_1ST_PURCHASE]
        };

        foreach (string k in pidList) {
            UnityEngine.Debug.Log("STRING : " + k);
        }

        int isInitialized = inAppUnityPlugin.iapInitialize((int)ComponentSwitch.marketType, pidList, storeAppID, true);

        UnityEngine.Debug.Log("Is initialize? : " + isInitialized);

        isInAppSucessfullyInitialized = (isInitialized == 1) ? true : false;

        if (Debug.isDebugBuild)
        {
            inAppUnityPlugin.iapUseTestServer();
        }
    }

    //ISelectTargetCallback
    public void InAppSelectTarget()
    {
        // Reapplies the log setting and starts target selection; the result comes back through
        // InAppCB's TARGETING methods, which only log it.
        if(!ComponentSwitch.inAppModule)
        {
            UnityEngine.Debug.Log("inApp component is disabled.");
            return;
        }

        if (Debug.isDebugBuild)
        {
            inAppUnityPlugin.setLogged(true);
        }
        else
        {
            inAppUnityPlugin.setLogged(false);
        }

        inAppUnityPlugin.iapSelectTarget(inappcb);
    }
    
    //ILicenseCallback
    public void InAppAuthorizeLicense()
    {
        if(!ComponentSwitch.inAppModule)
        {
            UnityEngine.Debug.Log("inApp component is disabled.");
            return;
        }

        UnityEngine.Debug.Log("AuthorizeLicense");

        // License results come back through InAppCB's AUTHORIZE_LICENSE methods, which only log
        // them.
        inAppUnityPlugin.iapAuthorizeLicense(inappcb);
    }
    
    void InAppStore_Start()
    {
        if(!ComponentSwitch.inAppModule)
        {
            UnityEngine.Debug.Log("inApp component is disabled.");
            return;
        }

        UnityEngine.Debug.Log("iapStoreStart");

        inAppUnityPlugin.iapStoreStart();
    }

    public static void InAppStoreStart () {

        if (wrapper) {
            wrapper.InAppStore_Start();
        }
    }

    /// <summary>
    /// Buys one unit of the product named by the enum key; productID must hold that key, or the
    /// indexer throws.
    /// </summary>
    void In_App_Buy_Item(PID_LIST product, CallbackFunction onSuccess, CallbackFunction onFail, CallbackFunction onCancel)
    {
        if(!ComponentSwitch.inAppModule)
        {
            UnityEngine.Debug.Log("inApp component is disabled.");
            return;
        }

        UnityEngine.Debug.Log(productID[(int)product]);
        
        //single_purchase용 dev payload 전달 (iOS, Android)
        //hubuid<game code>/<value>
        string dev_payload = "com.SelreRix.DefenseTechnica/" + System.DateTime.Now.Ticks.ToString();
        
        // The payload is a fixed game prefix, a slash and DateTime.Now.Ticks, counted in
        // 100-nanosecond units, so each purchase request gets a fresh value.
        UnityEngine.Debug.Log("Transaction ID : " + dev_payload);

        // The game's current UserID is passed as the buyer id, so a purchase is tied to whichever
        // identity is active at that moment.
        inAppUnityPlugin.iapBuyItem(productID[(int)product], 1, GameContext.GetInstance.gameData.UserID, dev_payload);
        
        // The handlers are stored after the request and replace those of any earlier purchase.
        inappcb.OnPurchaseSuccess = onSuccess;
        inappcb.OnPurchaseFail    = onFail;
        inappcb.OnPurchaseCancel  = onCancel;
    }

    public static void InAppBuyItem (PID_LIST product, CallbackFunction onSuccess, CallbackFunction onFail, CallbackFunction onCancel) {

        if (wrapper) {
            wrapper.In_App_Buy_Item(product, onSuccess, onFail, onCancel);
        }
    }

    /// <summary>
    /// Returns 0 without a wrapper. With one, an unknown product name throws KeyNotFoundException.
    /// </summary>
    public static int GetCrystalAmount (string pid) {
        if (wrapper) {
            return wrapper.Get_Crystal_Amount_By_Pid (pid);
        }
        else {
            return 0;
        }
    }

    public int Get_Crystal_Amount_By_Pid (string pid) {
        return productCrystal [pid];
    }

    // 구매 중 결제 앱이 백그라운드로 넘어갈 경우, 이 함수를 호출하여 구매 창이 다시 돌아오도록 한다.
    public static void OnActivityPaused() {
        // Uses the static plugin directly, without checking wrapper, and does nothing when the
        // in-app module never started.
        if(inAppUnityPlugin != null){
            inAppUnityPlugin.onActivityPaused();
        }
    }

    public static void OnActivityResumed() {
        if(inAppUnityPlugin != null){
            inAppUnityPlugin.onActivityResumed();
        }
    }


    // Game Center
    public static void ConnectGemeCenter () {
        // Forwards to the current gamecenter object, which is a DummySocialPlatform unless it has
        // been replaced.
        if (wrapper) {
            wrapper.gamecenter.Connect ();
        }
    }

    public static void SyncServer () {
        if (wrapper) {
            wrapper.gamecenter.SyncServer ();
        }
    }

    public static void ReportAchievement (string achievementID, double progress) {
        if (wrapper) {
            wrapper.gamecenter.ReportAchievement (achievementID, progress);
        }
    }

    public static void ReportLeaderboard (string leaderboardID, long score) {
        if (wrapper) {
            wrapper.gamecenter.ReportLeaderboard (leaderboardID, score);
        }
    }

    public static void ShowAchievementsUI () {

        if (wrapper) {
            wrapper.gamecenter.ShowAchievementsUI ();
        }
    }

    public static void ShowLeaderboardUI () {

        if (wrapper) {
            wrapper.gamecenter.ShowLeaderboardUI ();
        }
    }

    public static CallbackFunction GetLeaderboadUICallback() {
        if (wrapper) {
            // The delegate is bound to the gamecenter object held at this moment; replacing
            // gamecenter later does not retarget it.
            return new CallbackFunction(wrapper.gamecenter.ShowLeaderboardUI);
        }
        else {
            return null;
        }
    }


    //C2S Hub
    public static string DownloadedData {
        // Null until the first successful download; an empty string when there is no wrapper.
        get {
            if(wrapper){
                return wrapper.downloadedData;
            }
            return string.Empty;
        }
    }
    //  GetSessionKey
    public static string SessionKey {
        // Empty without a wrapper; null until a player-info or guest-info reply has been handled.
        get {
            if(wrapper){
                return wrapper.sessionKey;
            }
            else {
                return string.Empty;
            }
        }
    }

    public static string AppID {
        get {
            if(wrapper){
                return wrapper.appID;
            }
            else {
                return string.Empty;
            }
        }
    }

    public static string DeviceID {
        get {
            if(wrapper){
                return wrapper.deviceId;
            }
            else {
                return string.Empty;
            }
        }
    }

    public static bool ActiveUserComplete {
        // Reports true when there is no wrapper, so a missing wrapper counts as complete.
        get {
            if (wrapper) {
                return wrapper.activeUserComplete;
            }
            else {
                return true;
            }
        }
    }

    public static void OnLoginSuccess () {
        //  galrarex wrapper를 통해 로그인 성공 시 실행
        if (wrapper && wrapper.onLoginSuccess !=null) {
            wrapper.onLoginSuccess ();
        }
    }

    /// <summary>
    /// Reverse lookup from product name to key. It returns -1 without a wrapper, but 0 when no
    /// product matches, because FirstOrDefault yields the int default. Example: if key 2 maps to
    /// name X, GetProductKey(X) returns 2.
    /// </summary>
    public static int GetProductKey (string pid) {
        if (wrapper) {
            return (from kvp in wrapper.productID where kvp.Value == pid select kvp.Key).FirstOrDefault ();
        }
        else {
            return -1;
        }
    }

    public static int GetProductCrystal (int key) {
        if (wrapper) {
            // Looks up the name for the key, then that name's crystal count; an unknown key throws
            // instead of returning -1.
            return wrapper.productCrystal [wrapper.productID [key]];
        }
        else {
            return -1;
        }
    }

    public static string GetProduct (int key) {
        if (wrapper) {
            // Returns null without a wrapper, and throws for an unknown key.
            return wrapper.productID [key];
        }
        return null;
    }
}
