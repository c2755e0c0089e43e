/*
 * Popup advertising the full version, used as a single instance obtained through the broker. The
 * static liteAD getter returns the broker's existing movie or creates one, and isShow reads and
 * writes the flag on that instance, so merely reading isShow can create the movie. When Flash
 * registers, the text root is cached under TXTROOT, localized text is filled in and the popup
 * animation is started. Button callbacks update the flag, open the purchase page or, on close,
 * show a banner when the main menu exists.
 */
using Scaleform;
using Scaleform.GFx;

using System.Collections.Generic;


public class UI_Scene_LiteAD : Movie
{
    #region constant
    #endregion of constant

    #region field
    private const string TXTROOT = "txtRoot";

    private bool _isShow;
    #endregion of field

    #region property
    public static bool isShow {
        get { return liteAD._isShow; }
        set { liteAD._isShow = value; }
    }

    public static UI_Scene_LiteAD liteAD {
        get {
            UI_Scene_LiteAD ad = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_LITE_AD) as UI_Scene_LiteAD;
            if (ad == null) {
                ad = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_LITE_AD, false) as UI_Scene_LiteAD;
            }
            return ad;
        }
    }

    #endregion of property

	#region constructor
	public UI_Scene_LiteAD(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp)
    {
        // Holds the cached text root and any Root entry that ShowAD checks for.
        this.valueDictionary = new Dictionary<string, Value>(2);
	}
	#endregion of constructor
    #region override
    #endregion of override

    #region public
    public void OnRegisterLiteADCallback(Value flashValue) {
        this.RegisterRootMovie(flashValue);

        Value txtroot = flashValue.GetMember("FullVer_PopUp").GetMember("FullVer_POP");
        // Dictionary.Add throws if TXTROOT is already present, so a second registration on the
        // same instance fails here.
        this.valueDictionary.Add(TXTROOT, txtroot);

        SetLocalString(txtroot);

        flashValue.GetMember("FullVer_PopUp").GotoAndPlay(2);
        isShow = true;
    }

    public void ShowAD(bool visible)
    {
        // Only acts when a Root entry is in the dictionary.
        if (this.valueDictionary.ContainsKey("Root"))
            this.valueDictionary["Root"].visible = visible;
    }
    #region Locals
    private void SetLocalString(Value txtroot) {
        LocalizedStringData lg = GameContext.GetInstance.localizedStringData;

        txtroot.GetMember("NoAdvertisement_text").SetText(lg.GetString(2962));
        txtroot.GetMember("Buy_FullVerBTN").SetText(lg.GetString(9999));
        txtroot.GetMember("FullVersionDown_text").SetText(lg.GetString(2965));
        txtroot.GetMember("Fullver_text").SetText(lg.GetString(2951));
        txtroot.GetMember("Crystal5000_text").SetText(lg.GetString(2964));


        // Each of the last four lines joins two localized strings with a space; 2959 opens both of
        // the last two.
        string temp = StringHelper.ComposeStrings(lg.GetString(2955), " ", lg.GetString(2956));
        txtroot.GetMember("Challenge_text").SetText(temp);

        temp = StringHelper.ComposeStrings(lg.GetString(2957), " ", lg.GetString(2958));
        txtroot.GetMember("UPGRADE_text").SetText(temp);

        temp = StringHelper.ComposeStrings(lg.GetString(2959), " ", lg.GetString(2961));
        txtroot.GetMember("MoreENEMIES_text").SetText(temp);

        temp = StringHelper.ComposeStrings(lg.GetString(2959), " ", lg.GetString(2960));
        txtroot.GetMember("MoreSTAGES_text").SetText(temp);
    }
    #endregion of Locals


    #region Flash Callback
    public void OnBuyFullVerBTNClicked() {
        UnityEngine.Application.OpenURL("http://m.publisher.example/r?c=5213");
    }

    public void On_FullVer_Clicked() {
        isShow = true;
        // Requires the text root cached during registration, or the lookup throws.
        SetLocalString(this.valueDictionary[TXTROOT]);
    }

    public void OnX_btnClicked() {
        isShow = false;

        UI_Scene_MainMenu mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU) as UI_Scene_MainMenu;
        if (mainMenu != null) {
            GalrarexWrapper.NewsBanner2Show();
        }
    }
    #endregion of Flash Callback

    #endregion of public

    public override void OnRemoveMovie()
    {
        ReleaseValueDictionary();
    }
}
