/*
 * Popup that unlocks theme 2 for a fixed 500 crystals. It binds the back key and raises its events
 * like the basic buy popup, but its yes handler does the purchase itself: with enough crystals it
 * logs, deducts, unlocks, saves, destroys the movie and raises OnClickON; otherwise it destroys
 * the movie, plays an error sound and opens the crystal-shortage popup.
 */
using Scaleform;
using Scaleform.GFx;
public class UI_Scene_ThemeUnlockPopup : Movie
{
    #region dele
    public delegate void dele_OnClickBtn();
    public event dele_OnClickBtn OnClickON;
    public event dele_OnClickBtn OnClickCancel;
    #endregion


    // 해금 비용
    private const int unlockCost = 500;

    public UI_Scene_ThemeUnlockPopup(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp)
        : base(sfmgr, cp)
    {
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OnCancel_eyeClicked);
    }
  
    public override void OnRemoveMovie()
    {
        OnClickON = null;
        OnClickCancel = null;
    }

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
        GameContext inst = GameContext.GetInstance;

        // The check is inclusive: a balance of exactly 500 passes, while 499 falls through to the
        // shortage path.
        if (unlockCost <= GameContext.GetInstance.gameData.GetUserCrystal)
        {
            // Logged before the deduction, so the balance passed is the pre-purchase amount.
            inst.gameData.GMS_AddData(115, 20001, inst.gameData.GetUserCrystal, -(unlockCost));
            inst.gameData.CrystalTransaction(TRANSACTION_TYPE.THEME2_UNLOCK, -(unlockCost));

			// 테마 2 해금 통계
			inst.gameData.GMS_AddData(115, 60001, 0, 1);

			inst.gameData.SetTheme2_Unlocked();

			// 해금 했으니까 ...
			inst.gameData.Save();
			
			sfMgr.DestroyMovie(this);
			if (OnClickON != null)
			{
                OnClickON();
			}
		}
		else
		{

            sfMgr.DestroyMovie(this);
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
            // Records the theme-select stage as the scene before the crystal shop, before the
            // shortage popup opens.
            CrystalShop_Helper.SetPreviousShopForCrystalShop(PREVIOUS_SCENE_BEFORE_CRYSTALSHOP.THEME_SELECT_STAGE);
            CoroutineHandler.Start_Coroutine(UI_Scene_CheckButton.OpenCrystalLackPopup(null,
            () =>
            {
                // Hides the theme select black screen only if that movie still exists.
                UI_Scene_ThemeSelect themeSelect = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_THEMESELECT) as UI_Scene_ThemeSelect;

                if (themeSelect != null)
                    themeSelect.VisibleBlackScreen(false);
            }));
		}
	}

	public void OnRegisterPurchaseWindowCallback(Scaleform.GFx.Value flashValue)
	{
		if( flashValue != null )
		{
			GameContext inst = GameContext.GetInstance;
		
			LocalizedStringData lg = inst.localizedStringData;
			
			// 갖고 있는 크리스탈 개수
			int userCrystalNum = inst.gameData.GetUserCrystal;

            flashValue.GetMember("crystal_amount").SetText(userCrystalNum.ToString());
            flashValue.GetMember("crystal_cost").SetText(unlockCost.ToString());
            // The title is always blank here; only the body uses localized text 3068.
            flashValue.GetMember("titleTEXT").SetText(string.Empty);
            flashValue.GetMember("inputTEXT").SetText(lg.GetString(3068));
           
            flashValue.GetMember("yes_02").GetMember("yes_TXT").SetText(lg.GetString(1022));
			flashValue.GetMember("no_02").GetMember("no_TXT").SetText(lg.GetString(1023));
		}
	}
}
