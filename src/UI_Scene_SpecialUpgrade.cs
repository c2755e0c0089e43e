/*
 * Runs the card upgrade screen. It is a Scaleform movie whose buttons call these public handlers,
 * and a side menu switches between a card shop, an equip view, a compound view and a sell view.
 * Flash registration callbacks store named clip handles in valueDictionary, and most handlers look
 * those keys up later, so the registration calls must come first. Each menu switch saves pending
 * inventory changes, clears the other inventory plates, fills the chosen plate from
 * CardSystemManager and points the single scroll bar at it. The enableMenuChange flag acts as a
 * lock while a purchase, compound, sale, equip decision or slot unlock is in progress, and Update
 * opens popups that handlers request by setting flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Scaleform;
using Scaleform.GFx;
using Object = UnityEngine.Object;

/// <summary>
/// Holds all state for one visit to the screen; the card plate and viewer objects created by this
/// class live until DestroySpecialUpgrade destroys them.
/// </summary>
public class UI_Scene_SpecialUpgrade : Movie
{
    /// <summary>
    /// Keys into valueDictionary for the root clip and the two crystal count text fields; a
    /// registration callback adds each key once.
    /// </summary>
    public const string ROOT = "root";
    public const string CUR_CRYSTAL_POINT = "currentCrystalPoint";
    public const string POPUP_CRYSTAL_POINT = "popupCrystalPoint";

    /// <summary>
    /// Keys for the empty base clips; SetMenuToBase and SetMaskToBase compare their argument
    /// against these strings to pick the ActionScript function to call.
    /// </summary>
    public const string EMPTY_SHOPBASECLIP = "EmptyBase";
    public const string EMPTY_BUY_BASECLIP = "EmptyBuyBase";
    public const string EMPTY_FRONT_BASECLIP = "EmptyFrontBase";
    public const string EMPTY_INVEN_BASE_EQUIPCLIP = "EmptyInvenEquipBase";
    public const string EMPTY_INVEN_BASE_COMPCLIP = "EmptyInvenCompBase";
    public const string EMPTY_INVEN_BASE_SELLCLIP = "EmptyInvenSellBase";

    /// <summary>
    /// Keys for the compound view, the get and sell button group and the side menu; SIDEMENU_CLIP
    /// is also the clip that receives the SetMenuTo calls.
    /// </summary>
    public const string COMPOUNDVIEW = "CompoundView";
    public const string GET_SELL_BTNCLIP = "Get_Sell_Btn";
    public const string SIDEMENU_CLIP = "SideMenu_Btn";
    public const string SLOTPOINT1_CLIP = "SlotPoint1";
    public const string SLOTPOINT2_CLIP = "SlotPoint2";
    public const string SLOTPOINT3_CLIP = "SlotPoint3";
    public const string SLOTPOINT4_CLIP = "SlotPoint4";
    public const string SLOTPOINT5_CLIP = "SlotPoint5";
    public const string SLOTPOINT6_CLIP = "SlotPoint6";
    public const string SLOTPOINT7_CLIP = "SlotPoint7";
    public const string SLOTPOINT8_CLIP = "SlotPoint8";
    public const string SLOTPOINT9_CLIP = "SlotPoint9";

    /// <summary>
    /// COMPSLOTMAIN_CLIP and COMPSLOTSUB_CLIP serve both as dictionary keys and as member names
    /// looked up inside the compound view's tabs.
    /// </summary>
    public const string COMPSLOTMAIN_CLIP = "main_card_point";
    public const string COMPSLOTSUB_CLIP = "sub_card_point";
    public const string EMPTY_BUYRESULT_BASECLIP = "EmptyBuyResultBase";
    public const string EMPTY_COMPRESULT_BASECLIP = "EmptyCompResultBase";
    public const string INFOMATION_TXT_CLIP = "InfomationTxt";

    /// <summary>
    /// BACK_BUTTON is also the member name read from Card_Layout.
    /// </summary>
    public const string BACK_BUTTON = "BACK";
    public const string CRYSTALSHOP_BUTTON = "CrystalShopBtn";
    public const string SCROLL_BAR = "ScrollBar";

    public const string ACHIVEMSG = "AchiveMsg";

    /// <summary>
    /// Localized string IDs passed to GetString; the four menu IDs also serve as tutorial content
    /// types in SetTutorialContents.
    /// </summary>
    public const int SHOPINFOTXT = 1024;
    public const int CARDSHOP = 1001;
    public const int CARDEQUIP = 1002;
    public const int CARDCOMP = 1003;
    public const int CARDSELL = 1004;
    public const int DECISIONMSG = 1014;
    private const int LACKINVEN = 1034;
    private const int HAVENOTCARDTOCOMP = 3071;
    private const int INFOTXTTOCOMP = 1015;

    /// <summary>
    /// Target string ID and timeout for SetAutoDeleteTextInfo; a deleteTime of zero means no text
    /// restore is pending.
    /// </summary>
    int textNumToReturn = 0;
    float deleteTime = 0;

    /// <summary>
    /// Lock flag, cleared while a modal step runs and set again when it ends; menu buttons, the
    /// back button and the crystal shop button do nothing while it is false.
    /// </summary>
    private bool enableMenuChange = true;
    private int selectedPackageID;

    /// <summary>
    /// True from the compound button press until card_successANICallback; while it is set, the main
    /// and sub cancel buttons are ignored.
    /// </summary>
    private bool cardCompounding = false;

    private Clip_ShopCardBasePlate cardShopBase;
    private Clip_BuyCardBasePlate buyCardBase;
    private Clip_InvenCardBasePlate invenCard_EquipBase;
    private Clip_InvenCardBasePlate invenCard_CompBase;
    private Clip_InvenCardBasePlate invenCard_SellBase;
    private CardCompViewer cardCompViewer;
    private CardEquipSlotViewer cardEquipSlotViewer;
    private CardResultViewer cardResultViewer;

    private EquipDecisionView equipDecisionView;
    private SU_TutorialView tutorialView;
    private SU_ScrollBar scrollBar;
    /// <summary>
    /// Side menu button currently shown in its clicked frame; SetButtonClickState swaps it through
    /// a ref.
    /// </summary>
    private Value currentMenuClip;

    /// <summary>
    /// Marks inventory changes that are not yet written; CardSave writes only when this is set or
    /// the save is forced, then clears it.
    /// </summary>
    private bool isInvenModified = false;

    /// <summary>
    /// Frame numbers used with GotoAndStop on side menu buttons.
    /// </summary>
    private enum MENU_BTN_STATE
    { NonClick = 1, Clicked = 3 };

    private enum MENU_STATE
    { SHOP, EQUIP, COMP, SELL };
    /// <summary>
    /// Starts as SHOP to match the shop button frame and shop text set during registration; the
    /// menu handlers compare against it so that pressing the current menu again does no work.
    /// </summary>
    private MENU_STATE curMenuState = MENU_STATE.SHOP;

    /// <summary>
    /// Request flags that the next Update consumes once: buypopup opens the slot unlock popup, and
    /// showPopup opens a check-button popup set up by PopupInit.
    /// </summary>
    private bool buypopup = false;
    private int selectedUnlockReadySlot;
    private bool showPopup = false;

    /// <summary>
    /// Either an inventory card ID or a slot index, depending on where btn_FrontCard_clicked picked
    /// the card; equipInforBTN_clicked reads it.
    /// </summary>
    private uint selectEquipCardIdx = 0;
    
    /// <summary>
    /// Seconds counted toward deleteTime; SetAutoDeleteTextInfo and InitDeleteTime reset it to
    /// zero.
    /// </summary>
    private float elapseTime = 0.0f;
    
    /// <summary>
    /// The popup currently open, or null; OnCardGetClicked, OnCardSellClicked and the hub button
    /// refuse to act while it is set, and each popup button closure sets it back to null.
    /// </summary>
    private UI_Scene_CheckButton m_qPopup = null;

    /// <summary>
    /// Each popup init receives the newly created popup, writes its message and attaches OnConfirm
    /// and OnCancel closures; Update calls whichever one PopupInit holds.
    /// </summary>
    private delegate void DelePopupInit(UI_Scene_CheckButton popup);
    private DelePopupInit PopupInit;
    private DelePopupInit PopupInitLoginCheck   = null;
    private DelePopupInit PopupInitGotoShop     = null;
    private DelePopupInit PopupCardSellQ        = null;

    public UI_Scene_SpecialUpgrade(SFManager sfmgr, SFMovieCreationParams cp)
        : base(sfmgr, cp)
    {
        // 32 is only the starting capacity; the registration callbacks may add more keys than
        // that.
        valueDictionary = new Dictionary<string, Value>(32);

        //자막 출력용
        GameObject resultObject = Object.Instantiate(Resources.Load("CardResultViewer")) as GameObject;
        cardResultViewer = resultObject.GetComponent<CardResultViewer>();

        //뽑기와 장착카드소팅을 위한 변수
        GameObject equipSlotObject = Object.Instantiate(Resources.Load("CardEquipSlotViewer")) as GameObject;
        cardEquipSlotViewer = equipSlotObject.GetComponent<CardEquipSlotViewer>();

        //합성영역
        GameObject compViewObject = Object.Instantiate(Resources.Load("CardCompoundViewer")) as GameObject;
        cardCompViewer = compViewObject.GetComponent<CardCompViewer>();
        // The compound viewer and the buy plate share this one result viewer, so its cardBaseState
        // tells OnCardGetClicked and OnPopupConfirm_ResultCard which flow filled it.
        cardCompViewer.resultViewer = cardResultViewer;

        //뒤로가기용
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);

        // Ad calls run only when ComponentSwitch.AdEnabled is set; DestroySpecialUpgrade hides the
        // ad under the same switch.
        if (ComponentSwitch.AdEnabled)
        {
            GalrarexWrapper.MopubCreateAd();
            GalrarexWrapper.MopubShowAd();
        }

        // The scene background is hidden while this screen is up; btnarrow_clicked reactivates it
        // on leaving.
        if (GameContext.GetInstance.sceneMover.backGround != null)
        {
            GameContext.GetInstance.sceneMover.backGround.SetActiveRecursively(false);
        }

        // Handlers choose a popup by assigning one of these to PopupInit before setting showPopup.
        PopupInitLoginCheck = PopupInit_LoginCheck;
        PopupInitGotoShop   = PopupInit_GotoShop;
        PopupCardSellQ      = PopupInit_CardSellQ;
    }

    /// <summary>
    /// Static, so every instance shares it. PopupInit_LoginCheck sets it while its popup is open,
    /// both of that popup's buttons clear it, and several tap handlers return early while it is
    /// true.
    /// </summary>
    public static bool c2sLoginCheck = false;
    /// <summary>
    /// Opens the shop in CardSystemManager with the player's pocket data; DestroySpecialUpgrade
    /// closes it with CloseShop.
    /// </summary>
    public void InitStore() //리스트에 물품등록
    {
        CardSystemManager.GetInstance.StartShop(GameContext.GetInstance.gameData.GetPocket);
    }

    /// <summary>
    /// Called with the root clip when the movie registers. It removes any live crystal shop movie,
    /// opens the shop, caches clip handles and sets up the shop view. Dictionary.Add throws on a
    /// repeated key, so a second call on the same instance fails.
    /// </summary>
    public void OnRegisterspecial_upgrade(Value flashValue)
    {		
		// Any crystal shop movie still alive is destroyed before the shop opens; the as cast
		// expects the broker's movie to be a UI_Scene_CrystalShop.
		Movie crystalShopMovie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CRYSTAL_SHOP);
		
		if(crystalShopMovie != null)
		{
			(crystalShopMovie as UI_Scene_CrystalShop).DestroyCrystalShop();			
		}
		
        InitStore();

        valueDictionary.Add(ROOT                    ,               flashValue);
        valueDictionary.Add(CUR_CRYSTAL_POINT       , flashValue.GetMember("totoalcrystal").GetMember("totoalcrystal_t"));
        valueDictionary.Add(GET_SELL_BTNCLIP, flashValue.GetMember("get_sell"));

        valueDictionary.Add(EMPTY_INVEN_BASE_EQUIPCLIP, flashValue.GetMember("card_equip1").GetMember("backgruond_mc").GetMember("emptypoint_invenbase"));
        valueDictionary.Add(EMPTY_INVEN_BASE_COMPCLIP, flashValue.GetMember("card_factory1").GetMember("backgruond_mc").GetMember("emptypoint_invenbase"));
        valueDictionary.Add(EMPTY_INVEN_BASE_SELLCLIP, flashValue.GetMember("card_sell1").GetMember("backgruond_mc").GetMember("emptypoint_invenbase"));

        valueDictionary.Add(EMPTY_BUYRESULT_BASECLIP, flashValue.GetMember("card_shop1").GetMember("backgruond_mc").GetMember("emptyfrontcardbase"));
        valueDictionary.Add(EMPTY_COMPRESULT_BASECLIP, flashValue.GetMember("card_factory1").GetMember("backgruond_mc").GetMember("emptyfrontcardbase"));

        valueDictionary.Add(COMPOUNDVIEW, flashValue.GetMember("card_factory1").GetMember("compoundView"));
        // These two lookups read COMPOUNDVIEW back from the dictionary, so they must follow its
        // Add.
        valueDictionary.Add(COMPSLOTMAIN_CLIP, valueDictionary[COMPOUNDVIEW].GetMember("main_tap").GetMember(COMPSLOTMAIN_CLIP));
        valueDictionary.Add(COMPSLOTSUB_CLIP, valueDictionary[COMPOUNDVIEW].GetMember("sub_tap").GetMember(COMPSLOTSUB_CLIP));        
        valueDictionary.Add(SCROLL_BAR, flashValue.GetMember("slider"));
        
        Value Card_Layout = flashValue.GetMember("Card_Layout");
        
        valueDictionary.Add(BACK_BUTTON, Card_Layout.GetMember(BACK_BUTTON));
        valueDictionary.Add(SIDEMENU_CLIP       ,       Card_Layout.GetMember("sidemenu"));

        // SetMenuText reads ROOT, SIDEMENU_CLIP and GET_SELL_BTNCLIP, so it must run after they
        // are added.
        SetMenuText();

        valueDictionary.Add(ACHIVEMSG, Card_Layout.GetMember("Achievement_Msg"));
        valueDictionary.Add(INFOMATION_TXT_CLIP, flashValue.GetMember("getinformation_txt"));
        valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(SHOPINFOTXT));

        // The shop button starts in its clicked frame to match the initial SHOP state.
        currentMenuClip = valueDictionary[SIDEMENU_CLIP].GetMember("btn_shop");
        currentMenuClip.GotoAndStop((int)MENU_BTN_STATE.Clicked);

        valueDictionary[GET_SELL_BTNCLIP].visible = false;

        tutorialView = new SU_TutorialView(this);
        tutorialView.swfTutorialInit();
        // The shop tutorial opens automatically only when I_Saw_Tutorial reports it has not been
        // seen.
        if (!tutorialView.I_Saw_Tutorial())
            tutorialView.SetTutorialContents(CARDSHOP, 1752);

        // blank_mcCallback hands this scroll bar to the shop plate; if that callback runs before
        // this line, SetScrollBarToBase passes it null.
        scrollBar = new SU_ScrollBar(this);

        // Shows the stored crystal count before any purchase changes it.
        InitCrystalPoint();

        SetMenuToBase(EMPTY_SHOPBASECLIP);
        equipDecisionView = new EquipDecisionView(this);

        cardResultViewer.VisibleDecisionButton(false);

        valueDictionary.Add(CRYSTALSHOP_BUTTON, flashValue.GetMember("btn_crystal"));
        valueDictionary[CRYSTALSHOP_BUTTON].visible = true;

        // The point query runs only under ComponentSwitch.c2sHub, the same switch that gates
        // btncrysal_clicked.
        if (ComponentSwitch.c2sHub)
            GalrarexWrapper.TapjoyGetPoints();
    }

    /// <summary>
    /// Receives the shop and buy base clips from Flash and instantiates the five card plate
    /// prefabs. The menu handlers fill, clear and lock these plates through dragable, and
    /// DestroySpecialUpgrade destroys each one.
    /// </summary>
    public void blank_mcCallback(Value emptyBase, Value buyEmptyBase)
    {
        valueDictionary.Add(EMPTY_SHOPBASECLIP                  , emptyBase);

        GameObject cardBase = Object.Instantiate(Resources.Load("CardClip_ShopBasePlate")) as GameObject;
        cardShopBase = cardBase.GetComponent<Clip_ShopCardBasePlate>();
        // Only the shop plate gets Init here; the others are filled when their menu opens.
        cardShopBase.Init();

        valueDictionary.Add(EMPTY_BUY_BASECLIP                  , buyEmptyBase);

        cardBase = Object.Instantiate(Resources.Load("CardClip_BuyBasePlate")) as GameObject; //미리보기용.
        buyCardBase = cardBase.GetComponent<Clip_BuyCardBasePlate>();
        // Bought cards open in the shared result viewer.
        buyCardBase.resultViewer = cardResultViewer;

        cardBase = Object.Instantiate(Resources.Load("CardClip_InvenBaseEquipPlate")) as GameObject;   //뽑은 카드 장착
        invenCard_EquipBase = cardBase.GetComponent<Clip_InvenCardBasePlate>();
        // The equip plate reads its slot points from card_equip1 under ROOT, so ROOT must be
        // registered before this callback.
        invenCard_EquipBase.SetSlotPointClip(valueDictionary[ROOT].GetMember("card_equip1"));

        cardBase = Object.Instantiate(Resources.Load("CardClip_InvenBaseCompPlate")) as GameObject;   //합성
        invenCard_CompBase = cardBase.GetComponent<Clip_InvenCardBasePlate>();
        // The compound viewer takes its cards from this plate.
        cardCompViewer.invenCardBasePlate = invenCard_CompBase;

        cardBase = Object.Instantiate(Resources.Load("CardClip_InvenBaseSellPlate")) as GameObject;    //카드 판매
        invenCard_SellBase = cardBase.GetComponent<Clip_InvenCardBasePlate>();

        // The shop plate is on screen first, so it gets the scroll bar.
        SetScrollBarToBase(cardShopBase);
    }

    /// <summary>
    /// 현재 눌렀던 버튼에 대해 버튼 눌렀던 상태 설정.
    /// </summary>
    private void SetButtonClickState(ref Value currentBtn, ref Value onBtn)
    {
        currentBtn.GotoAndStop((int)MENU_BTN_STATE.NonClick);
        onBtn.GotoAndStop((int)MENU_BTN_STATE.Clicked);
        // Because of the ref, this updates the caller's field, normally currentMenuClip, so the
        // next switch resets the correct button.
        currentBtn = onBtn;
    }

    /// <summary>
    /// 상점/장착/합성 공용 돌아가기, 메뉴, 크리스탈샵 버튼
    /// </summary>
    void SetVisible_MainThreeBtns(bool visible)
    {
        valueDictionary[BACK_BUTTON].visible = visible;
        valueDictionary[SIDEMENU_CLIP].visible = visible;
        valueDictionary[CRYSTALSHOP_BUTTON].visible = visible;
    }

    /// <summary>
    /// Switches to the shop. The tutorial content is set on every press, but the other steps run
    /// only when another menu is current: save pending changes, move the clicked frame, empty the
    /// inventory plates, restore the shop text and give the scroll bar back to the shop plate.
    /// </summary>
    public void btnshop_Clicked()
    {
        if (!enableMenuChange) return;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        tutorialView.SetTutorialContents(CARDSHOP, 1752);

        Value targetBtn = valueDictionary[SIDEMENU_CLIP].GetMember("btn_shop");

        if (curMenuState != MENU_STATE.SHOP)
        {
            // Saves before the plates are cleared so that changes made in the previous menu are
            // written.
            CardSave();

            SetButtonClickState(ref currentMenuClip, ref targetBtn);
            invenCard_EquipBase.ClearClipCard();
            invenCard_EquipBase.ClearSlotViewCards();
            invenCard_CompBase.ClearClipCard();
            invenCard_SellBase.ClearClipCard();

            valueDictionary[INFOMATION_TXT_CLIP].visible = true;
            valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(SHOPINFOTXT));
            SetScrollBarToBase(cardShopBase);
            valueDictionary[SCROLL_BAR].visible = true;
            SetMenuToBase(EMPTY_SHOPBASECLIP);

            curMenuState = MENU_STATE.SHOP;
        }
    }

    /// <summary>
    /// Opens the purchase popup for a shop package. The tap is ignored when the shop clip is
    /// hidden, the plate has been dragged past the threshold, dragging is locked, a login check is
    /// pending, or the first touch lies in the top 100 pixels.
    /// </summary>
    public void btn_PackageCard_clicked(uint cardID)
    {
        if (!valueDictionary[ROOT].GetMember("card_shop1").visible)
            return;

        // Integer division: on a 1280-pixel-wide screen the limit is 12, so a drag of 13 pixels or
        // more counts as a scroll, not a tap.
        if (cardShopBase.deltaPosX > Screen.width / 100)
            return;

        if (!cardShopBase.dragable)
            return;

        if (c2sLoginCheck) return;

        if (Input.touchCount > 0)
        {
            Vector2 v = Input.touches[0].position;

            // Unity touch coordinates start at the bottom, so on a 720-pixel-tall screen any y
            // above 620 falls in the ignored top strip.
            if (v.y > Screen.height - 100)
                return;
        }

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

        // Stored for popget_cardFactory, which looks the goods up again when the player confirms.
        selectedPackageID = (int)cardID;
        CardGoods goodsInfo = cardShopBase.GetCardGoodsInfo((int)cardID);

        // Dragging and menu changes stay locked until popget_cardFactory or canel_cardFactory
        // releases them.
        cardShopBase.dragable = false;
        // POPUP_CRYSTAL_POINT exists only after crystalprice_tCallback has run; otherwise the
        // indexer throws KeyNotFoundException.
        valueDictionary[POPUP_CRYSTAL_POINT].SetText(goodsInfo.price.ToString());

        enableMenuChange = false;

        valueDictionary[ROOT].GetMember("card_shop1").GetMember("popup_factory").visible = true;

        string popupinfomsg = MakePopupInfoString(goodsInfo.minLV, goodsInfo.maxLV);
        valueDictionary[ROOT].GetMember("card_shop1").GetMember("popup_factory").GetMember("PoPup_msg").SetText(popupinfomsg);

    }

    /// <summary>
    /// Reveals a face-down bought card, switches the info text to the decision message and hides
    /// the scroll bar while the card is shown.
    /// </summary>
    public void OnClicked_BackfaceCard(uint cardIdx)
    {
        if (!valueDictionary[ROOT].GetMember("card_shop1").visible)
            return;

        buyCardBase.SelectBackfaceCard(cardIdx);
        valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(DECISIONMSG));
        valueDictionary[SCROLL_BAR].visible = false;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.eCARD_SOUND.Tap_001, true);
    }

    /// <summary>
    /// Handles the get button on the result viewer and branches on which flow filled it. In both
    /// branches, a false return from ClickedGetButton leaves the card in place and shows the
    /// inventory-full message for 2.5 seconds.
    /// </summary>
    public void OnCardGetClicked()
    {
        if (m_qPopup != null) return;

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        Clip_FrontfaceCard.CARDBASESTATE state = cardResultViewer.cardBaseState;

        if (state == Clip_FrontfaceCard.CARDBASESTATE.CARD_BUYRESULT_VIEW)
        {
            if (cardResultViewer.ClickedGetButton())
            {
                // When the return is 0, the shop text and the main buttons come back; any other
                // value keeps the reveal text that was set at purchase.
                if (buyCardBase.DeleteSelectedCard() == 0)
                {
                    CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
                    valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(SHOPINFOTXT));
                    SetVisible_MainThreeBtns(true);
                }
                else
                    valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(1013));

                SetScrollBarToBase(buyCardBase);
                valueDictionary[SCROLL_BAR].visible = true;

                buyCardBase.DisplayPrevBaseClip();

                // Menu changes unlock only if the shop base is visible again after
                // DisplayPrevBaseClip.
                if (valueDictionary[EMPTY_SHOPBASECLIP].visible)
                    enableMenuChange = true;

                cardShopBase.dragable = true;
                // The inventory is marked modified and sorted before CardSave runs, so the save is
                // not skipped.
                isInvenModified = true;
                CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
                CardSave();
            }
            else
            {
                SetAutoDeleteTextInfo(DECISIONMSG, LACKINVEN, 2.5f);
            }
        }
        else if (state == Clip_FrontfaceCard.CARDBASESTATE.CARD_COMPRESULT_VIEW)
        {
            // Set before ClickedGetButton and left set on both outcomes; btn_cardcompound_clicked
            // clears it.
            GameContext.GetInstance.gameData.onPauseProcessing = true;
            //Invenbase에 뿌리기.
            if (cardResultViewer.ClickedGetButton())
            {
                // The compound plate is rebuilt from the inventory so the newly made card appears;
                // with an empty inventory the plate stays cleared.
                invenCard_CompBase.ClearClipCard();
                CardBase[] cards = CardSystemManager.GetInstance.GetCardsFromInventory();
                if (cards.Length > 0)
                    invenCard_CompBase.SetInvenCards(cards, Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW);

                cardCompViewer.DisplayPrevBaseClip();
                valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(INFOTXTTOCOMP));
                enableMenuChange = true;
                SetVisible_MainThreeBtns(true);
                cardShopBase.dragable = true;

                isInvenModified = true;
                CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
                CardSave();
            }
            else
            {
                SetAutoDeleteTextInfo(DECISIONMSG, LACKINVEN, 2.5f);
            }
        }
    }

    /// <summary>
    /// 카드판매
    /// </summary>
    public void OnCardSellClicked()
    {
        if (m_qPopup != null) return;

        GameContext.GetInstance.gameData.onPauseProcessing = true;

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        showPopup = true;

        PopupInit = PopupInit_ResultCardSellQ;
    }

    /// <summary>
    /// Completes a shop purchase for selectedPackageID. A full inventory aborts with a message and
    /// unlocks the shop. Otherwise the price is charged through CrystalTransaction; on success one
    /// random card is created, logged, shown on the buy plate, added to the inventory and saved,
    /// and on failure the go-to-shop popup is requested.
    /// </summary>
    public void popget_cardFactory()
    {
        CardGoods goodsInfo = cardShopBase.GetCardGoodsInfo(selectedPackageID);
        GameContext gctInst = GameContext.GetInstance;

        // The purchase adds exactly one card, so equality with MAX_INVENTORYSLOT is the
        // full-inventory test.
        if (CardSystemManager.GetInstance.GetCardCntInInventory() == CardConsts.MAX_INVENTORYSLOT)
        {
            SetAutoDeleteTextInfo(SHOPINFOTXT, LACKINVEN, 2.5f);
            enableMenuChange = true;
            cardShopBase.dragable = true;
            return;
        }

        // This log entry is written before the transaction runs, using the current balance and the
        // negative price.
        gctInst.gameData.GMS_AddData(101, 20001, gctInst.gameData.GetUserCrystal, -goodsInfo.price);

        // CrystalTransaction receives a negative amount, and its bool result selects the purchase
        // path or the not-enough-crystal path.
        if (GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_PURCHASE, -goodsInfo.price))//크리스탈 감소
        {
            int nCurrentCrystal = GameContext.GetInstance.gameData.GetUserCrystal;
            valueDictionary[CUR_CRYSTAL_POINT].SetText(nCurrentCrystal.ToString());

            // Replaces the shop base with the buy base and hides the back button while the card is
            // revealed.
            valueDictionary[EMPTY_SHOPBASECLIP].visible = false;
            valueDictionary[BACK_BUTTON].visible = false;
            valueDictionary[EMPTY_BUY_BASECLIP].visible = true;

            CardBase[] boughtCards = new CardBase[1];
            // The goods ID offset selects the creation flag: ID 1001 becomes 0 and ID 1003 becomes
            // 2.
            boughtCards[0] = CardSystemManager.GetInstance.CreateRandomCard(
                    (CardSystemManager.CARD_CREATION_FLAG)(goodsInfo.id - 1001));

            // Flurry Event
            if (boughtCards != null)
            {
                if (boughtCards[0] != null)
                    FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_PURCHASE_CARD,
                        new string[] { "OBTAINED_CARD1", boughtCards[0].GetCardLogInfo() });
            }

            // GMS Log : [CrystalType][GoodsID][BuyCount][KeepCount]
            foreach (CardBase boughtCard in boughtCards)
            {
                gctInst.gameData.GMS_AddData(101,boughtCard.GetCardGMSUniqueID(),
                                CardSystemManager.GetInstance.GetNumberofMatchedCardType(boughtCard.GetCardGMSUniqueID()), 1);
            }

            // The buy plate gets the same array whose card is then added to the inventory; the
            // main buttons stay hidden until the get or sell path brings them back.
            buyCardBase.SetBoughtCard(boughtCards);
            SetScrollBarToBase(buyCardBase);
            valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(1013));

            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.eCARD_SOUND.Shop_001, true);

            CardSystemManager.GetInstance.AddCardOnInventory(boughtCards[0]);
            SetVisible_MainThreeBtns(false);
            CardSystemManager.GetInstance.SaveShop();
            gctInst.gameData.SaveSpecialUpgradeInfo();
        }
        else
        {
            // SHOPINFOTXT comes back after 2.5 seconds, and the popup created on the next Update
            // has buttons that unlock dragging and menu changes.
            SetAutoDeleteTextInfo(SHOPINFOTXT, 1026, 2.5f);
            showPopup = true;

            PopupInit = PopupInitGotoShop;

            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
        }
    }

    /// <summary>
    /// Cancels the purchase popup and releases the locks taken in btn_PackageCard_clicked.
    /// </summary>
    public void canel_cardFactory()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
        enableMenuChange = true;
        cardShopBase.dragable = true;
    }

    /// <summary>
    /// Registers the popup price text field. It must run before any package tap, and only once,
    /// because Add rejects a repeated key.
    /// </summary>
    public void crystalprice_tCallback(Value flashValue)
    {
        valueDictionary.Add(POPUP_CRYSTAL_POINT, flashValue);
    }

    /// <summary>
    /// Switches to the equip menu. It sorts and saves the inventory and clears the other plates,
    /// then fills the equip plate from the inventory and the slot viewer from the equipped slots;
    /// an empty array skips that fill.
    /// </summary>
    public void btnequip_clicked()
    {
        if (!enableMenuChange) return;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        tutorialView.SetTutorialContents(CARDEQUIP, 1753);

        Value targetBtn = valueDictionary[SIDEMENU_CLIP].GetMember("btn_equip");

        if (curMenuState != MENU_STATE.EQUIP)
        {
            CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);    //인벤토리내 카드순서
            CardSave();
            invenCard_SellBase.ClearClipCard();
            invenCard_CompBase.ClearClipCard();

            SetButtonClickState(ref currentMenuClip, ref targetBtn);

            CardBase[] cards = CardSystemManager.GetInstance.GetCardsFromInventory();

            if (cards.Length > 0)
                invenCard_EquipBase.SetInvenCards(cards, Clip_FrontfaceCard.CARDBASESTATE.EQUIP_BASE_VIEW);

            CardBase[] slots = CardSystemManager.GetInstance.GetCardSlot(false);

            if (slots.Length > 0)
                cardEquipSlotViewer.SetSlotCards(slots);

            SetMenuToBase(EMPTY_INVEN_BASE_EQUIPCLIP);
            // The equip menu hides the info text, while the shop and compound menus show it.
            valueDictionary[INFOMATION_TXT_CLIP].visible = false;
            SetScrollBarToBase(invenCard_EquipBase);
            valueDictionary[SCROLL_BAR].visible = true;

            curMenuState = MENU_STATE.EQUIP;
        }
    }

    /// <summary>
    /// Starts an equip slot unlock. It is blocked while menus are locked or a slot buy popup is
    /// active; otherwise it stores the slot number, locks the equip plate and menus, and lets the
    /// next Update open the unlock popup. OnOk_SlotUnlockPopup or OnCancel_SlotUnlockPopup releases
    /// the locks.
    /// </summary>
    public void OnClickUnlockReadySlot(int slotNum)
    {
        if (!enableMenuChange) return;
        if (UI_Scene_SlotBuyPopup.activating) return;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

        enableMenuChange = false;
        invenCard_EquipBase.dragable = false;

        selectedUnlockReadySlot = slotNum;

        buypopup = true;
    }

    /// <summary>
    /// Returns the slot number last stored by OnClickUnlockReadySlot.
    /// </summary>
    public int GetSelectUnlockSlot() { return selectedUnlockReadySlot; }

    /// <summary>
    /// Switches to the compound menu. When the inventory has cards, they fill the compound plate
    /// and its empty placeholder is hidden; the scroll bar stays hidden until a compound tab is
    /// chosen.
    /// </summary>
    public void btnfactory_clicked()
    {
        if (!enableMenuChange) return;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        tutorialView.SetTutorialContents(CARDCOMP, 3060);

        Value targetBtn = valueDictionary[SIDEMENU_CLIP].GetMember("btn_factory");

        if (curMenuState != MENU_STATE.COMP)
        {
            CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);    //인벤토리내 카드순서
            CardSave();
            SetButtonClickState(ref currentMenuClip, ref targetBtn);

            invenCard_EquipBase.ClearClipCard();
            invenCard_EquipBase.ClearSlotViewCards();
            invenCard_SellBase.ClearClipCard();
            CardBase[] cards = CardSystemManager.GetInstance.GetCardsFromInventory();

            if (cards.Length > 0)
            {
                invenCard_CompBase.SetInvenCards(cards, Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW);
                valueDictionary[EMPTY_INVEN_BASE_COMPCLIP].visible = false;
            }
            
            SetMenuToBase(EMPTY_INVEN_BASE_COMPCLIP);

            valueDictionary[INFOMATION_TXT_CLIP].visible = true;
            valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(INFOTXTTOCOMP));
            valueDictionary[SCROLL_BAR].visible = false;

            curMenuState = MENU_STATE.COMP;
            
        }

    }

    /// <summary>
    /// Opens the main compound slot for card selection. At least two compoundable cards are needed;
    /// with fewer, a notice shows for 2.5 seconds before the compound text returns. Once
    /// SetSelectCompoundSlot accepts, the main buttons hide, the compound plate takes the scroll
    /// bar and menu changes lock.
    /// </summary>
    public void maintap_clicked()
    {
        if (c2sLoginCheck) return;
        if (!valueDictionary[ROOT].GetMember("card_factory1").visible)
            return;
        if (CardSystemManager.GetInstance.GetCntCompEnableCard() < 2)
        {
            SetAutoDeleteTextInfo(INFOTXTTOCOMP, HAVENOTCARDTOCOMP, 2.5f);
            return;
        }

        if (!cardCompViewer.SetSelectCompoundSlot(CardCompViewer.Select_Tab.Main))
            return;

        SetVisible_MainThreeBtns(false);
        SetScrollBarToBase(invenCard_CompBase);
        invenCard_CompBase.dragable = true;
        valueDictionary[SCROLL_BAR].visible = true;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        enableMenuChange = false;
    }

    /// <summary>
    /// Sub-slot counterpart of maintap_clicked, with the same two-card minimum.
    /// </summary>
    public void onSubTap_clicked()
    {
        if (c2sLoginCheck) return;
        if (!valueDictionary[ROOT].GetMember("card_factory1").visible)
            return;
        if (CardSystemManager.GetInstance.GetCntCompEnableCard() < 2)
        {
            SetAutoDeleteTextInfo(INFOTXTTOCOMP, HAVENOTCARDTOCOMP, 2.5f);
            return;
        }

        if (!cardCompViewer.SetSelectCompoundSlot(CardCompViewer.Select_Tab.Sub))
            return;

        SetVisible_MainThreeBtns(false);
        SetScrollBarToBase(invenCard_CompBase);
        invenCard_CompBase.dragable = true;
        valueDictionary[SCROLL_BAR].visible = true;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        enableMenuChange = false;
    }

    /// <summary>
    /// Removes the card from the main slot. Menus and the main buttons return only when
    /// IsCompoundSlotEmpty reports the slots empty, so a card left in the other slot keeps the
    /// lock.
    /// </summary>
    public void mainXBtn_clicked()
    {
        if (cardCompounding) return;
        if (!valueDictionary[ROOT].GetMember("card_factory1").visible)
            return;
        cardCompViewer.OnTouchCancelButton(CardCompViewer.Select_Tab.Main);

        if (cardCompViewer.IsCompoundSlotEmpty())
        {
            enableMenuChange = true;
            SetVisible_MainThreeBtns(true);
            valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(INFOTXTTOCOMP));
        }

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
    }

    /// <summary>
    /// Sub-slot counterpart of mainXBtn_clicked.
    /// </summary>
    public void subXBtn_clicked()
    {
        if (cardCompounding) return;
        if (!valueDictionary[ROOT].GetMember("card_factory1").visible)
            return;
        cardCompViewer.OnTouchCancelButton(CardCompViewer.Select_Tab.Sub);

        if (cardCompViewer.IsCompoundSlotEmpty())
        {
            enableMenuChange = true;
            SetVisible_MainThreeBtns(true);
            valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(INFOTXTTOCOMP));
        }

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
    }

    /// <summary>
    /// Marks the compound animation as running, so the slot cancel buttons do nothing until
    /// card_successANICallback.
    /// </summary>
    public void btn_cardcompound_clicked()
    {
        GameContext.GetInstance.gameData.onPauseProcessing = false;
        cardCompounding = true;
    }

    public void card_successANICallback()  // 성공 뒤에 얘 불러줌
    {
        // Ends the cancel lock and starts the compound in the viewer; menus stay locked until the
        // result is taken or sold.
        cardCompounding = false;
        cardCompViewer.CardCompoundStart();
        enableMenuChange = false;
        CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
    }

    /// <summary>
    /// Both outcome animations end by showing the viewer's decision buttons.
    /// </summary>
    public void successANICallback()
    {
        cardCompViewer.ShowDecisionBtn();
    }
    public void FailedANICallback()
    {
        cardCompViewer.ShowDecisionBtn();
    }

    /// <summary>
    /// Empties both compound slots and writes each OnTouchCancelButton return back into the
    /// viewer's slot IDs, then hides the compound view and shows the decision text.
    /// </summary>
    public void DeleteSlotCardsCallback()
    {
        cardCompViewer.mainSlotID = cardCompViewer.OnTouchCancelButton(CardCompViewer.Select_Tab.Main);
        cardCompViewer.subSlotID = cardCompViewer.OnTouchCancelButton(CardCompViewer.Select_Tab.Sub);
        valueDictionary[COMPOUNDVIEW].visible = false;
        valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(DECISIONMSG));
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.eCARD_SOUND.Factory_001, true);
    }

    /// <summary>
    /// Picks the root clip member by outcome and plays it from frame 1.
    /// </summary>
    public void PlayCardCompoundResultAni(bool success)
    {
        string aniCardForResult = success ? "SuccessANI" : "FailedANI";
        valueDictionary[ROOT].GetMember(aniCardForResult).GotoAndPlay(1);
    }

    /// <summary>
    /// Switches to the sell menu, fills the sell plate from the inventory and turns on its crystal
    /// price display.
    /// </summary>
    public void cardsell_clicked()
    {
        if (!enableMenuChange) return;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        tutorialView.SetTutorialContents(CARDSELL, 1755);

        Value targetBtn = valueDictionary[SIDEMENU_CLIP].GetMember("btn_cardsell");

        if (curMenuState != MENU_STATE.SELL)
        {
            CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);    //인벤토리내 카드순서
            CardSave();
            SetButtonClickState(ref currentMenuClip, ref targetBtn);

            invenCard_EquipBase.ClearClipCard();
            invenCard_EquipBase.ClearSlotViewCards();
            invenCard_CompBase.ClearClipCard();
            CardBase[] cards = CardSystemManager.GetInstance.GetCardsFromInventory();

            if (cards.Length > 0)
                invenCard_SellBase.SetInvenCards(cards, Clip_FrontfaceCard.CARDBASESTATE.SELL_BASE_VIEW);

            invenCard_SellBase.DisplaySelectSellCardCrystal(true);

            SetMenuToBase(EMPTY_INVEN_BASE_SELLCLIP);

            valueDictionary[INFOMATION_TXT_CLIP].visible = false;
            SetScrollBarToBase(invenCard_SellBase);
            valueDictionary[SCROLL_BAR].visible = true;

            curMenuState = MENU_STATE.SELL;
        }
    }

    /// <summary>
    /// Asks the player to confirm the sale of the card selected on the sell plate, and does nothing
    /// when no card is selected. Dragging and menus stay locked until a popup button runs.
    /// </summary>
    public void btnsell2_clicked()
    {
        if (!enableMenuChange) return;
        if (!invenCard_SellBase.IsSelectedSellCard()) return;

        enableMenuChange = false;
        invenCard_SellBase.dragable = false;

        showPopup = true;

        PopupInit = PopupInit_CardSellQ;
    }

    /// <summary>
    /// Leaves the screen. It forces a save, tears everything down and restores the background, then
    /// shows the first of main menu, stage result or stage select that the broker still holds. If
    /// it finds none of them, no screen is shown again.
    /// </summary>
    public void btnarrow_clicked()
    {
        if (!enableMenuChange) return;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        // Forced, so the save happens even with no pending changes.
        CardSave(true);

        // Teardown runs before the next screen is shown; the lookups that follow only use the
        // broker, not this movie's clips.
        DestroySpecialUpgrade();
        if (GameContext.GetInstance.sceneMover.backGround != null)
        {
            GameContext.GetInstance.sceneMover.backGround.SetActiveRecursively(true);
        }
        Movie mainMenuMovie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);

        if (mainMenuMovie != null)
        {
            UI_Scene_MainMenu mainMenu = mainMenuMovie as UI_Scene_MainMenu;
            mainMenu.ShowMainMenu(true);
            mainMenu.SetMainMenuBackKeyEvent();
        }
        else
        {
            Movie stageResultMovie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT);

            if (stageResultMovie != null)
            {
                UI_Scene_StageResult result = stageResultMovie as UI_Scene_StageResult;
                result.ShowStageResult(true);
            }
            else
            {
                UI_Scene_StageSelect stageSelect = SWF_UI_Broker.GetInstance.GetSWFMovie(
                    SWF_UI_Broker.SWF_STAGESELECT) as UI_Scene_StageSelect;

                if (stageSelect != null)
                {
                    stageSelect.VisibleStageSelect(true);
                    stageSelect.SetBackKeyEvent();
                }
            }
        }
    }

    public void btncrysal_clicked()
    {
        // 크리스탈샵 입장 제한
        if (!ComponentSwitch.c2sHub) return;

        if (!enableMenuChange) return;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        // The forced save runs before the additive scene load; this handler is also reached from
        // the side menu and from the go-to-shop popup.
        CardSave(true);

        SceneChange_CrystalShop();
    }

    public void btncrysalMenu_clicked()
    {
        btncrysal_clicked();
    }

    private void SceneChange_CrystalShop()
    {
        // Records this screen as the one to return to, then loads the crystal shop level
        // additively so this scene stays loaded.
        CrystalShop_Helper.SetPreviousShopForCrystalShop(PREVIOUS_SCENE_BEFORE_CRYSTALSHOP.SPECIAL_UPGRADE_STAGE);
        Application.LoadLevelAdditive("CrystalShop_SF");
    }

    /// <summary>
    /// 카드 슬롯에 있든, 인벤토리에 있든 모든 카드에 대해 이 처리를 일원화함.
    /// 열람 후 상점에서 구매 시 이 처리까지 처리됨.
    /// </summary>
    public void btn_FrontCard_clicked(uint cardBaseState, uint cardIdx)
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

        // One percent of the screen width, the same drag threshold as in btn_PackageCard_clicked.
        int deltaPosBasePoint = Screen.width / 100;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.eCARD_SOUND.Tap_001, true);

        switch ((Clip_FrontfaceCard.CARDBASESTATE)cardBaseState)
        {
            case Clip_FrontfaceCard.CARDBASESTATE.EQUIP_BASE_VIEW:
                    // A drag beyond the threshold counts as scrolling the plate, not a tap.
                    if (invenCard_EquipBase.deltaPosX > deltaPosBasePoint)
                        return;

                    if (c2sLoginCheck) return;

                    if (!enableMenuChange) return;
                    // In this case cardIdx is an inventory ID, looked up with
                    // GetCardFromInventory_ID.
                    selectEquipCardIdx = cardIdx;

                    enableMenuChange = false;
                    invenCard_EquipBase.dragable = false;

                    CardBase inventoryCard = CardSystemManager.GetInstance.GetCardFromInventory_ID(cardIdx);

                    // true marks a card from the inventory; the slot case passes false.
                    equipDecisionView.SetEquipCardFrontInfo(inventoryCard, true);
                    equipDecisionView.SetEquipCardEffectInfo(inventoryCard);

                    equipDecisionView.visible = true;

                    break;

            case Clip_FrontfaceCard.CARDBASESTATE.EQUIP_SLOT_VIEW:
                    if (c2sLoginCheck) return;

                    if (!enableMenuChange) return;
                    // In this case cardIdx is a slot index, read with GetCardFromSlot.
                    selectEquipCardIdx = cardIdx;

                    invenCard_EquipBase.dragable = false;

                    CardBase cardEquiped = CardSystemManager.GetInstance.GetCardFromSlot((int)cardIdx);
                    equipDecisionView.SetEquipCardFrontInfo(cardEquiped, false);
                    equipDecisionView.SetEquipCardEffectInfo(cardEquiped);

                    equipDecisionView.visible = true;

                    break;

            case Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW:
                    if (invenCard_CompBase.deltaPosX > deltaPosBasePoint)
                        return;

                    // A card rejected by the static IsCardSelectable check leaves the plate and
                    // views unchanged.
                    if (Clip_InvenCardBasePlate.IsCardSelectable(cardIdx))
                    {
                        invenCard_CompBase.dragable = false;
                        valueDictionary[EMPTY_INVEN_BASE_COMPCLIP].visible = false;
                        valueDictionary[SCROLL_BAR].visible = false;
                        valueDictionary[COMPOUNDVIEW].visible = true;
                        cardCompViewer.CardToCompoundSlot(cardIdx);
                    }
                    break;

            case Clip_FrontfaceCard.CARDBASESTATE.SELL_BASE_VIEW:
                    if (invenCard_SellBase.deltaPosX > deltaPosBasePoint)
                        return;

                    if (c2sLoginCheck) return;

                    if (!enableMenuChange) return;

                    // The sell plate handles the selection itself.
                    invenCard_SellBase.OnClicked_FrontCard(cardBaseState, cardIdx);
                    break;
        }
    }

    /// <summary>
    /// Confirms the equip decision view. In INFO_EQUIP mode it equips the chosen inventory card and
    /// marks a change only when CardEquipToSlot succeeds; otherwise it passes the slot index to
    /// OnClicked_FrontCard_EquipSlot. Both paths unlock the plate and menus and save the shop, and
    /// CardSave then writes only if a change was marked.
    /// </summary>
    public void equipInforBTN_clicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

        if (equipDecisionView.ds == EquipDecisionView.DecisionShow.INFO_EQUIP)
        {
            if (cardEquipSlotViewer.CardEquipToSlot(selectEquipCardIdx))// 카드가 장착이 되면 무조건 isInvenModified을 true로 바꾼다.
                isInvenModified = true;
        }
        else
            cardEquipSlotViewer.OnClicked_FrontCard_EquipSlot(selectEquipCardIdx);
        invenCard_EquipBase.dragable = true;
        enableMenuChange = true;
        Debug.Log("Card");
        CardSystemManager.GetInstance.SaveShop();
        CardSave();
    }

    /// <summary>
    /// Closes the decision view without changes and releases the locks taken when the card was
    /// picked.
    /// </summary>
    public void equipInforBACKclicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
        invenCard_EquipBase.dragable = true;
        enableMenuChange = true;
    }

    private void RefreshCardView(Clip_CardBasePlate basePlate,
        Clip_FrontfaceCard.CARDBASESTATE state)
    {
        basePlate.ClearClipCard();

        CardBase[] cards = CardSystemManager.GetInstance.GetCardsFromInventory();
        if (cards.Length > 0)
            invenCard_SellBase.SetInvenCards(cards, state);
    }


    /// <summary>
    /// Runs each frame and does three independent jobs: ends a timed info message, opens a
    /// check-button popup and opens the slot unlock popup.
    /// </summary>
    public override void Update()
    {
        if (deleteTime > 0.0f)
        {
            elapseTime += Time.deltaTime;
            // With deleteTime 2.5 and frames of 0.016 seconds, the restore happens on the first
            // frame where the sum passes 2.5, the 157th.
            if (elapseTime > deleteTime)
            {
                valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(textNumToReturn));
                InitDeleteTime();
            }
        }

        if (showPopup)
        {
            // Each flag is cleared before acting, so one request opens one popup.
            showPopup = false;
            // The as cast gives null for another type, and every PopupInit target shown does
            // nothing when given null.
            m_qPopup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, true) as UI_Scene_CheckButton;

            //Popup 객체 유효성 검사하고 메시지설정
            PopupInit(m_qPopup);
        }

        if (buypopup)
        {
            buypopup = false;
            // No reference to the unlock popup is kept here.
            SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_SLOT_UNLOCK_POPUP, false);
        }
    }

    /// <summary>
    /// Setting deleteTime to zero stops Update from restoring the text again.
    /// </summary>
    private void InitDeleteTime()
    {
        deleteTime = 0.0f;
        elapseTime = 0.0f;
    }

    private void InitCrystalPoint()
    {
        int nOldDataCrystal = GameContext.GetInstance.gameData.GetUserCrystal;

        valueDictionary[CUR_CRYSTAL_POINT].SetText(nOldDataCrystal.ToString());
    }

    /// <summary>
    /// Writes upgrade data through SaveSpecialUpgradeInfo when changes are pending or forceSave is
    /// true; otherwise it does nothing.
    /// </summary>
    private void CardSave(bool forceSave = false)
    {
        if (isInvenModified || forceSave
            )
        {
            GameContext.GetInstance.gameData.SaveSpecialUpgradeInfo();
            isInvenModified = false;
        }
    }

    /// <summary>
    /// Tears down the screen. It destroys each plate and viewer object created by this class,
    /// closes the shop, unloads the decision and tutorial views, destroys the movie, then collects
    /// garbage and unloads unused assets. The null checks let it run even if blank_mcCallback never
    /// created the plates.
    /// </summary>
    public void DestroySpecialUpgrade()
    {
        if (cardShopBase != null)
        {
            Object.DestroyObject(cardShopBase.gameObject);
        }

        if (buyCardBase != null)
        {
            Object.DestroyObject(buyCardBase.gameObject);
        }

        if (invenCard_EquipBase != null)
        {
            Object.DestroyObject(invenCard_EquipBase.gameObject);
        }

        if (invenCard_SellBase != null)
        {
            Object.DestroyObject(invenCard_SellBase.gameObject);
        }

        if (invenCard_CompBase != null)
        {
            Object.DestroyObject(invenCard_CompBase.gameObject);
        }

        if (cardCompViewer != null)
        {
            Object.DestroyObject(cardCompViewer.gameObject);
        }

        if (cardEquipSlotViewer != null)
        {
            Object.DestroyObject(cardEquipSlotViewer.gameObject);
        }

        if (cardResultViewer != null)
        {
            Object.DestroyObject(cardResultViewer.gameObject);
        }

        CardSystemManager.GetInstance.CloseShop();

        if (equipDecisionView != null)
        {
            equipDecisionView.Unload();
        }

        if (tutorialView != null)
        {
            tutorialView.Unload();
        }

        sfMgr.DestroyMovie(this);

        equipDecisionView = null;
        tutorialView = null;
        scrollBar = null;

        // Collecting first drops unreachable managed references, so UnloadUnusedAssets can free
        // the assets they held.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        if (ComponentSwitch.AdEnabled)
            GalrarexWrapper.MopubHideAd();
    }

    /// <summary>
    /// Shows message printTxtNum now. After deleteTime seconds, Update swaps it back to
    /// returnTxtNum. A new call restarts the timer.
    /// </summary>
    private void SetAutoDeleteTextInfo(int returnTxtNum, int printTxtNum, float deleteTime)
    {
        this.textNumToReturn = returnTxtNum;
        // The parameter has the same name as the field, hence the this prefix.
        this.deleteTime = deleteTime;
        this.elapseTime = 0.0f;

        valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(printTxtNum));
    }

    /// <summary>
    /// Fills every static label with localized strings by ID: side menu buttons, get and sell
    /// buttons, the sell button, the purchase popup and the title.
    /// </summary>
    private void SetMenuText()
    {
        LocalizedStringData localStrDat = GameContext.GetInstance.localizedStringData;
        valueDictionary[SIDEMENU_CLIP].GetMember("btn_shop").GetMember("shop_txt")
                .SetText(localStrDat.GetString(CARDSHOP));
        valueDictionary[SIDEMENU_CLIP].GetMember("btn_equip").GetMember("equip_txt")
            .SetText(localStrDat.GetString(CARDEQUIP));
        valueDictionary[SIDEMENU_CLIP].GetMember("btn_factory").GetMember("factory_txt")
            .SetText(localStrDat.GetString(CARDCOMP));
        valueDictionary[SIDEMENU_CLIP].GetMember("btn_cardsell").GetMember("cardsell_txt")
            .SetText(localStrDat.GetString(CARDSELL));
        valueDictionary[SIDEMENU_CLIP].GetMember("crysalMenu").GetMember("cardsell_txt")
            .SetText(localStrDat.GetString(2515)); //MENU

        valueDictionary[GET_SELL_BTNCLIP].GetMember("btn_get").GetMember("Getsell_t")
            .SetText(localStrDat.GetString(1036));
        valueDictionary[GET_SELL_BTNCLIP].GetMember("btn_sell").GetMember("Sellget_t")
            .SetText(localStrDat.GetString(1035));

        valueDictionary[ROOT].GetMember("card_sell1").GetMember("btn_sell2").GetMember("Sell_text")
            .SetText(localStrDat.GetString(1035));

        string localizedText = localStrDat.GetString(CARDSHOP);
        Value popup_factory = valueDictionary[ROOT].GetMember("card_shop1").GetMember("popup_factory");

        popup_factory.GetMember("Factory_TXT")
            .SetText(localizedText);

        localizedText = localStrDat.GetString(1022);
        popup_factory.GetMember("pop_get").GetMember("POPGet_t")
            .SetText(localizedText);

        localizedText = localStrDat.GetString(1023);
        popup_factory.GetMember("pop_canel").GetMember("POPCancel_t")
            .SetText(localizedText);

        valueDictionary[ROOT].GetMember("Title_layout").GetMember("title1")
            .GetMember("Text_SpecialUpgrade")
            .SetText(localStrDat.GetString(2403));
    }

    /// <summary>
    /// Calls the ActionScript mask function that matches baseName on the side menu clip, with a
    /// single argument of 0; an unknown name calls nothing.
    /// </summary>
    private void SetMaskToBase(string baseName)
    {
        Value upgradeRoot = valueDictionary[SIDEMENU_CLIP];

        Value _ret = new Value();
        Value[] groupNum = new Value[] { new Value(0, upgradeRoot.MovieId) };

        if (baseName == EMPTY_SHOPBASECLIP)
            upgradeRoot.Invoke("SetMaskToShopBase", groupNum, ref _ret);
        else if (baseName == EMPTY_BUY_BASECLIP)
            upgradeRoot.Invoke("SetMaskToBuyBase", groupNum, ref _ret);
        else if (baseName == EMPTY_INVEN_BASE_EQUIPCLIP)
            upgradeRoot.Invoke("SetMaskToEquipBase", groupNum, ref _ret);
        else if (baseName == EMPTY_INVEN_BASE_COMPCLIP)
            upgradeRoot.Invoke("SetMaskToCompBase", groupNum, ref _ret);
        else if (baseName == EMPTY_INVEN_BASE_SELLCLIP)
            upgradeRoot.Invoke("SetMaskToSellBase", groupNum, ref _ret);
    }

    /// <summary>
    /// Calls the side menu's ActionScript function for the named base with no arguments;
    /// EMPTY_BUY_BASECLIP and unknown names call nothing.
    /// </summary>
    private void SetMenuToBase(string baseName)
    {
        Value upgradeRoot = valueDictionary[SIDEMENU_CLIP];

        Value _ret = new Value();
        Value[] paramArr = new Value[] { };

        if (baseName == EMPTY_SHOPBASECLIP)
            upgradeRoot.Invoke("SetMenuToShop", paramArr, ref _ret);
        else if (baseName == EMPTY_INVEN_BASE_EQUIPCLIP)
            upgradeRoot.Invoke("SetMenuToEquip", paramArr, ref _ret);
        else if (baseName == EMPTY_INVEN_BASE_COMPCLIP)
            upgradeRoot.Invoke("SetMenuToComp", paramArr, ref _ret);
        else if (baseName == EMPTY_INVEN_BASE_SELLCLIP)
            upgradeRoot.Invoke("SetMenuToSell", paramArr, ref _ret);
    }

    /// <summary>
    /// Builds the two-line purchase popup text from a range string chosen by minLV, then string
    /// 1011. For example, minLV 2 gives string 1039, a newline, then 1011; any minLV other than 1
    /// to 3 keeps 1012.
    /// </summary>
    private string MakePopupInfoString(int minLV, int maxLV)
    {
        int infoLevelNum = 1012;

        if (minLV == 1)
            infoLevelNum = 1012; //[Normal~Super]
        else if (minLV == 2)
            infoLevelNum = 1039; //[Super~Epic]
        else if (minLV == 3)
            infoLevelNum = 1040; //[Epic~Legend]

        // 256 is only the starting buffer size; longer text still fits.
        StringBuilder sb = new StringBuilder(string.Empty, 256);
        sb.Append(GameContext.GetInstance.localizedStringData.GetString(infoLevelNum));
        sb.Append("\n");
        sb.Append(GameContext.GetInstance.localizedStringData.GetString(1011)); //Card Grade Info

        return sb.ToString();
    }

    /// <summary>
    /// Logs a crystal event and refreshes the crystal count from stored game data; called after
    /// sales and slot unlocks.
    /// </summary>
    private void ModifyCurrentCrystal()
    {
        FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_ATTAIN_CRYSTAL);
        valueDictionary[CUR_CRYSTAL_POINT].SetText(GameContext.GetInstance.gameData.GetUserCrystal.ToString());
    }

    /// <summary>
    /// Adds tutorType's bits to the static seen mask with OR. For example, a mask of 1 and type 4
    /// give 5, and repeating a type leaves the mask unchanged; the result of I_Saw_Tutorial is
    /// ignored here.
    /// </summary>
    public void Tutorial_okBTN(int tutorType)
    {
        SU_TutorialView.sawTutor = SU_TutorialView.sawTutor | tutorType;
        tutorialView.I_Saw_Tutorial();

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
    }

    /// <summary>
    /// Closes the tutorial popup through its ActionScript handler and points the back key at
    /// btnarrow_clicked again.
    /// </summary>
    public void Tutorial_okBTN()
    {
        Value Tutorial_Info = valueDictionary[ROOT].GetMember("popup_Tutorial");

        Tutorial_Info.CallAS3("OnclickTutorialOK");
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);
    }

    /// <summary>
    /// Moves the single scroll bar: it clears the reference on every existing plate, then gives it
    /// only to basePlate, so at most one plate drives the bar. basePlate must not be null.
    /// </summary>
    private void SetScrollBarToBase(Clip_CardBasePlate basePlate)
    {
        if (cardShopBase != null)
        {
            cardShopBase.scrollBar = null;
        }

        if (buyCardBase != null)
        {
            buyCardBase.scrollBar = null;
        }

        if (invenCard_EquipBase != null)
        {
            invenCard_EquipBase.scrollBar = null;
        }

        if (invenCard_CompBase != null)
        {
            invenCard_CompBase.scrollBar = null;
        }

        if (invenCard_SellBase != null)
        {
            invenCard_SellBase.scrollBar = null;
        }

        basePlate.scrollBar = scrollBar;
    }

    /// <summary>
    /// Plays the achievement clip from frame 2 and sets its text; it is skipped when the stored
    /// value is null, but the key must exist.
    /// </summary>
    public void SetAchivementMsg(int msgNum)
    {
        if (valueDictionary[ACHIVEMSG] != null)
        {
            valueDictionary[ACHIVEMSG].GotoAndPlay(2);
            LocalizedStringData localStrDat = GameContext.GetInstance.localizedStringData;
            valueDictionary[ACHIVEMSG].GetMember("Achievement_text").SetText(localStrDat.GetString(msgNum));
        }
    }

    /// <summary>
    /// Sets up a login prompt and raises c2sLoginCheck while it is open. Confirm registers
    /// SceneChange_CrystalShop as the login callback and opens the dashboard; both buttons destroy
    /// the popup and release the menu and login locks.
    /// </summary>
    private void PopupInit_LoginCheck(UI_Scene_CheckButton qPopup)
    {
        if (qPopup != null)
        {
            c2sLoginCheck = true;
            qPopup.SetPopupMsgFromNum((int)LocalizedTextKit.ETextNameIndex.Common_Login_Check, false, true);

            qPopup.OnConfirm = () =>
            {
                GalrarexWrapper.SetLoginCallback(SceneChange_CrystalShop, null);
                GalrarexWrapper.DashboardOpen();

                sfMgr.DestroyMovie(qPopup);
                enableMenuChange = true;
                c2sLoginCheck = false;
                m_qPopup = null;
            };
            qPopup.OnCancel = () =>
            {
                sfMgr.DestroyMovie(qPopup);
                enableMenuChange = true;
                c2sLoginCheck = false;
                m_qPopup = null;
            };
        }
    }

    /// <summary>
    /// Shows the not-enough-crystal message joined with a go-to-shop prompt. Both buttons destroy
    /// the popup and unlock the shop; confirm then calls btncrysal_clicked, which needs
    /// enableMenuChange to be true and so comes after the unlock.
    /// </summary>
    private void PopupInit_GotoShop(UI_Scene_CheckButton qPopup)
    {
        if (qPopup != null)
        {
            LocalizedStringData localStrDat = GameContext.GetInstance.localizedStringData;

            string finalLine = localStrDat.GetString((int)LocalizedTextKit.ETextNameIndex.Card_Shop_error_02) +
                               " " +
                               localStrDat.GetString((int)LocalizedTextKit.ETextNameIndex.Card_GotoShop);

            qPopup.SetPopupMsgFromString(finalLine, false, true);

            qPopup.OnConfirm = () =>
            {
                sfMgr.DestroyMovie(qPopup);
                enableMenuChange = true;
                cardShopBase.dragable = true;
                btncrysal_clicked();
                m_qPopup = null;
            };
            qPopup.OnCancel = () =>
            {
                sfMgr.DestroyMovie(qPopup);
                enableMenuChange = true;
                cardShopBase.dragable = true;
                m_qPopup = null;
            };
        }
    }

    /// <summary>
    /// Confirms a sale from the sell plate and shows the selected card's price. On confirm, the
    /// plate performs the sale, and only a successful SellCard marks the inventory, saves shop and
    /// upgrade data and refreshes the crystal count.
    /// </summary>
    private void PopupInit_CardSellQ(UI_Scene_CheckButton qPopup)
    {
        if (qPopup != null)
        {
            LocalizedStringData localStrDat = GameContext.GetInstance.localizedStringData;

            string finalLine = localStrDat.GetString(3014) + "\n\n" +
                               localStrDat.GetString(2511) + "\n" +
                               invenCard_SellBase.selectSellCardPrice.ToString()
                ;

            qPopup.SetPopupMsgFromString(finalLine, false, true);

            qPopup.OnConfirm = () =>
            {
                sfMgr.DestroyMovie(qPopup);
                enableMenuChange = true;
                invenCard_SellBase.dragable = true;

                if (invenCard_SellBase.SellCard())
                {
                    isInvenModified = true;
                    CardSystemManager.GetInstance.SaveShop();
                    CardSave();
                    ModifyCurrentCrystal();
                    GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
                }
                else
                {
                    GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
                }
                m_qPopup = null;
            };
            qPopup.OnCancel = () =>
            {
                sfMgr.DestroyMovie(qPopup);
                enableMenuChange = true;
                invenCard_SellBase.dragable = true;
                m_qPopup = null;
            };
        }
    }

    /// <summary>
    /// Confirms the sale of the card in the result viewer and shows its price. Confirm runs
    /// OnPopupConfirm_ResultCard before destroying the popup; cancel only closes it and leaves the
    /// result on screen.
    /// </summary>
    private void PopupInit_ResultCardSellQ(UI_Scene_CheckButton qPopup)
    {
        if (qPopup != null)
        {
            LocalizedStringData localStrDat = GameContext.GetInstance.localizedStringData;

            string finalLine = localStrDat.GetString(3014) + "\n\n" +
                               localStrDat.GetString(2511) + "\n" +
                               cardResultViewer.resultCardSellPrice.ToString()
                ;

            qPopup.SetPopupMsgFromString(finalLine, false, true);

            qPopup.OnConfirm = () =>
            {
                OnPopupConfirm_ResultCard();
                sfMgr.DestroyMovie(qPopup);
                m_qPopup = null;
            };
            qPopup.OnCancel = () =>
            {
                sfMgr.DestroyMovie(qPopup);
                m_qPopup = null;
            };
        }
    }

    /// <summary>
    /// Sells the result card and returns to the view that produced it, following the get path in
    /// OnCardGetClicked. ClickedSellButton runs after the view is restored, and the inventory is
    /// marked modified so that a later CardSave writes it.
    /// </summary>
    private void OnPopupConfirm_ResultCard()
    {
        Clip_FrontfaceCard.CARDBASESTATE state = cardResultViewer.cardBaseState;

        if (state == Clip_FrontfaceCard.CARDBASESTATE.CARD_BUYRESULT_VIEW)
        {
            if (buyCardBase.DeleteSelectedCard() == 0)
            {
                SetVisible_MainThreeBtns(true);
            }

            SetScrollBarToBase(buyCardBase);
            valueDictionary[SCROLL_BAR].visible = true;

            buyCardBase.DisplayPrevBaseClip();

            if (valueDictionary[EMPTY_SHOPBASECLIP].visible)
                enableMenuChange = true;

            CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
        }
        else if (state == Clip_FrontfaceCard.CARDBASESTATE.CARD_COMPRESULT_VIEW)
        {
            //Invenbase에 뿌리기.
            invenCard_CompBase.ClearClipCard();
            CardBase[] cards = CardSystemManager.GetInstance.GetCardsFromInventory();
            if (cards.Length > 0)
                invenCard_CompBase.SetInvenCards(cards, Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW);

            cardCompViewer.DisplayPrevBaseClip();
            valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(INFOTXTTOCOMP));
            SetVisible_MainThreeBtns(true);
            enableMenuChange = true;

            CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
        }

        cardShopBase.dragable = true;
        cardResultViewer.ClickedSellButton();
        isInvenModified = true;
        ModifyCurrentCrystal();
    }

    public void OnOk_SlotUnlockPopup()
    {
        // The cost is read before UnlockEquipSlot raises the opened count. The second log entry
        // records openedSlotCnt minus one after the increment: for example, 3 open slots become 4,
        // and 3 is logged.
        int unlockCost = UI_Scene_SlotBuyPopup.GetUnlockCost(selectedUnlockReadySlot);

        GameContext gctInst = GameContext.GetInstance;
        UnlockEquipSlot();
        gctInst.gameData.GMS_AddData(116, 20001, gctInst.gameData.GetUserCrystal, -unlockCost);
        gctInst.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_EQUIP_SLOT_PURCHASE, -unlockCost);
        gctInst.gameData.GMS_AddData(116, 90001, CardEquipSlotViewer.openedSlotCnt - 1, 1);
        ModifyCurrentCrystal();

        enableMenuChange = true;
        invenCard_EquipBase.dragable = true;
    }

    /// <summary>
    /// Releases the locks taken in OnClickUnlockReadySlot without changing any slot.
    /// </summary>
    public void OnCancel_SlotUnlockPopup()
    {
        enableMenuChange = true;
        invenCard_EquipBase.dragable = true;
    }

    /// <summary>
    /// Releases the dictionary of clip handles and drops the references to the plates, viewers and
    /// current menu clip, so none of them stays reachable through this instance.
    /// </summary>
    public override void OnRemoveMovie()
    {
        base.ReleaseValueDictionary();

        cardShopBase = null;
        buyCardBase = null;
        invenCard_EquipBase = null;
        invenCard_CompBase = null;
        invenCard_SellBase = null;
        cardCompViewer = null;
        cardEquipSlotViewer = null;
        cardResultViewer = null;
        equipDecisionView = null;
        tutorialView = null;
        scrollBar = null;
        currentMenuClip = null;
    }

    /// <summary>
    /// Opens the dashboard only when no lock, popup or visible tutorial is in the way, and plays
    /// the error sound otherwise. Pending changes are saved first.
    /// </summary>
    public void On_GalrarexHub_Clicked()
    {
        bool isCantTouch = false;
        //뉴비 튜토리얼진행 중일 때?
        if (!enableMenuChange) isCantTouch = true;
        if (m_qPopup != null) isCantTouch = true;
        if (valueDictionary[ROOT].GetMember("popup_Tutorial").visible) isCantTouch = true;

        if (isCantTouch)
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
            return;
        }

        CardSave();
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        GalrarexWrapper.DashboardOpen();
    }

    /// <summary>
    /// Moves the slot clips one step. With selectedUnlockReadySlot 3, slotpoint3 goes to frame 1
    /// and slotpoint4 to frame 2, each only if that key is in the dictionary. The shared opened
    /// count rises by one but never past MAX_CARDSLOT.
    /// </summary>
    private void UnlockEquipSlot()
    {
        string slotName = "slotpoint" + selectedUnlockReadySlot;
        if (valueDictionary.ContainsKey(slotName))
            valueDictionary[slotName].GotoAndStop(1);

        slotName = "slotpoint" + (selectedUnlockReadySlot + 1);
        if (valueDictionary.ContainsKey(slotName))
            valueDictionary[slotName].GotoAndStop(2);

        if (CardEquipSlotViewer.openedSlotCnt < CardConsts.MAX_CARDSLOT)
            CardEquipSlotViewer.openedSlotCnt++;
    }
    public void ResetTutorial()
    {
        // Delegates to the tutorial view, which is null after DestroySpecialUpgrade or
        // OnRemoveMovie.
        tutorialView.ResetTutorial();
    }
}
