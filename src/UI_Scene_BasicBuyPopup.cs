/*
 * Confirmation popup that shows a crystal cost, the player's current crystal count and
 * caller-supplied text. Callers fill the fields through SetPopupContents before Flash calls
 * OnRegisterPurchaseWindowCallback, which writes them into the text fields. Both buttons and the
 * back key destroy the movie and then raise OnClickON or OnClickCancel; nothing here deducts
 * crystals.
 */
using Scaleform;
using Scaleform.GFx;
public class UI_Scene_BasicBuyPopup : Movie
{
    #region dele
    public delegate void dele_OnClickBtn();
    public event dele_OnClickBtn OnClickON;
    public event dele_OnClickBtn OnClickCancel;
    #endregion


    private int buycost;
    private string title = string.Empty;
    private string contents = string.Empty;

    public UI_Scene_BasicBuyPopup(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp)
        : base(sfmgr, cp)
    {
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OnCancel_eyeClicked);
    }
  
    public override void OnRemoveMovie()
    {
        OnClickON = null;
        OnClickCancel = null;
    }

    /// <summary>
    /// The back key is bound to this handler in the constructor, so pressing it behaves like the
    /// cancel button.
    /// </summary>
    public void OnCancel_eyeClicked()
    {
        sfMgr.DestroyMovie(this);
        if (OnClickCancel != null)
        {
            OnClickCancel();
        }
    }

    public void OnYes_eyeClicked()
    {
        sfMgr.DestroyMovie(this);
        if (OnClickON != null)
        {
            OnClickON();
        }
    }

    public void OnRegisterPurchaseWindowCallback(Scaleform.GFx.Value flashValue)
    {
        if (flashValue != null)
        {
            GameContext inst = GameContext.GetInstance;
            LocalizedStringData lg = inst.localizedStringData;

            // 갖고 있는 크리스탈 개수
            int userCrystalNum = inst.gameData.GetUserCrystal;

            flashValue.GetMember("crystal_amount").SetText(userCrystalNum.ToString());
            flashValue.GetMember("crystal_cost").SetText(buycost.ToString());
            flashValue.GetMember("titleTEXT").SetText(title);
            flashValue.GetMember("inputTEXT").SetText(contents);

            flashValue.GetMember("yes_02").GetMember("yes_TXT").SetText(lg.GetString(1022));
            flashValue.GetMember("no_02").GetMember("no_TXT").SetText(lg.GetString(1023));
        }
    }

    public void SetPopupContents(int buyCost, int contentsNum, int titleNum = 0)
    {
        this.buycost = buyCost;
        // A titleNum of zero or less keeps the current title, which starts empty.
        if (titleNum > 0)
            this.title = GameContext.GetInstance.localizedStringData.GetString(titleNum);
        this.contents = GameContext.GetInstance.localizedStringData.GetString(contentsNum);
    }

    /// <summary>
    /// Null arguments keep earlier values: SetPopupContents(300, "text") sets cost 300 and the
    /// contents but leaves the title as it was.
    /// </summary>
    public void SetPopupContents(int buyingCost, string contents, string title = null) {
        this.buycost = buyingCost;
        if (contents != null) {
            this.contents = contents;
        }
        if (title != null) {
            this.title = title;
        }

    }
}
