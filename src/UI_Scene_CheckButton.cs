/*
 * Shows a Scaleform confirmation popup with a message in either a two-button yes/no clip or a
 * one-button OK clip, and hands each button press to a delegate the caller supplies. The Flash
 * side passes in both clips through OnRegisterEXITCallback. Until that happens, the message and
 * the visibility flags are only stored, and SetCheckMsg, OnRegisterEXITCallback or Update push
 * them to the clips once they exist. A gift list is shown one item per OK press, and each gift is
 * granted before the next one is shown. RemoveMe hides the clips, may restore in-game input and
 * game time, and then fires OnDeactiveCallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class UI_Scene_CheckButton : Scaleform.GFx.Movie
{
    /// <summary>
    /// Key under which the two-button clip is stored in valueDictionary; it is added at most once.
    /// </summary>
    public const string rootName = "twoBtnPopup";

    #region MainThread - ViewEvent Section
    private Scaleform.GFx.Value twoButtonClip;
    private Scaleform.GFx.Value oneButtonClip;
    /// <summary>
    /// Set by PreInitializeMsg and cleared by Update only after the clips are registered, so a
    /// pending message survives until then.
    /// </summary>
    private bool msgChanged = false;
    private bool bOneBtnShow = false;
    private bool bTwoBtnShow = false;

    /// <summary>
    /// When true, RemoveMe leaves in-game input disabled and game time paused.
    /// </summary>
    private bool remainDeactiveGame = false;	//Deactive 중에도 해당 화면 처리 불가능 이슈로 아래의 두 값을 추가함
    public bool RemainDeactiveGame{
        get{ return remainDeactiveGame;	}
        set{ remainDeactiveGame = value;}
    }

    //게임 보상, 상자 더보기 기능 추가
    public bool moreGameBtn = false;

    public UI_Scene_CheckButton(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp)
        : base(sfmgr, cp)
    {
        // Capacity 1 because only the rootName entry is ever added here.
        valueDictionary = new System.Collections.Generic.Dictionary<string, Scaleform.GFx.Value>(1);
    }
    #endregion

    /// <summary>
    /// Flash passes the two-button clip first and the one-button clip second. If both flags are
    /// true, the one-button binding is set last, so it owns the back key. moreBTN is only ever
    /// shown here, never hidden, so moreGameBtn must be set before registration.
    /// </summary>
    public void OnRegisterEXITCallback(Scaleform.GFx.Value flashValue1, Scaleform.GFx.Value flashValue2)
    {
        twoButtonClip = flashValue1;
        oneButtonClip = flashValue2;
        // Guards Dictionary.Add, which throws on a duplicate key if registration happens twice.
        if (!valueDictionary.ContainsKey(rootName))
        {
            valueDictionary.Add(rootName, flashValue1);
        }
        twoButtonClip.visible = bTwoBtnShow;
        if (bTwoBtnShow)
        {
            // The back key on the two-button layout acts as No.
            GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(OnNo_exitClicked));
        }

        oneButtonClip.visible = bOneBtnShow;
        if (bOneBtnShow)
        {
            GameContext.GetInstance.inputHandler.SetDelegateToBackKey(new InputHandler.HandleEvent(OnOK_exitClicked));
        }

        // Runs only after both clips are assigned, because SetLocalString reads members of
        // whichever clip is flagged.
        SetLocalString();

        //게임 보상, 상자 더보기 기능 추가
        if(moreGameBtn)
            flashValue1.GetMember("moreBTN").visible = true;
    }

    /// <summary>
    /// The handler runs before RemoveMe, so OnDeactiveCallback fires after OnConfirm.
    /// </summary>
    public void OnYes_exitClicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        if (OnConfirm != null)
            OnConfirm();
        RemoveMe();
    }
    public void OnNo_exitClicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
        if (OnCancel != null)
            OnCancel();
        RemoveMe();
    }

    /// <summary>
    /// 게임 보상, 상자 더보기 기능 추가
    /// </summary>
    public void OnMoreBTNClicked()
    {
        GalrarexWrapper.DashboardOpenForMoreGames();
    }

    /// <summary>
    /// Unlike yes and no, this does not call RemoveMe, so closing is left to OnOK (NextGiftMsg or
    /// NextNoticeMsg). With OnOK null, OK only plays a sound.
    /// </summary>
    public void OnOK_exitClicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        if (OnOK != null)
            OnOK();
    }

    /// <summary>
    /// Hides the clips without destroying the movie; callers that need it gone call DestroyMovie
    /// themselves.
    /// </summary>
    private void RemoveMe()
    {
        if (twoButtonClip != null)
        {
            twoButtonClip.visible = false;
        }
        if (oneButtonClip != null)
        {
            oneButtonClip.visible = false;
        }

        //인게임이고 게임 내 팝업일때 .. granted 타이머 재개를 여기에서 해보니 문제가 없음 ..
        if(GameAssetManagers.GetInstance.ingameUI != null && !remainDeactiveGame)
        {
            // A non-null ingameUI means the popup is over gameplay, where input and game time get
            // restored.
            GameAssetManagers.GetInstance.ingameUI.enableInput = true;
            GameContext.GetInstance.gameData.ResumeGameTime();	//인게임 진입시, Deactivate 이슈 처리, Inactive로 Container만 active false되었을 경우에 문제됨
        }

        //unity side
        if (OnDeactiveCallback != null)	//이 코드가 위에 위치하면 컨테이너의 비활성이 가시화되는 시점까지 OnRemoveMovie가 늦어진다.
            OnDeactiveCallback();
    }

    #region 내부 로직으로 그림을 호출하는 경우
    /// <summary>
    /// Applies the message at once if the clips are registered, otherwise it only stores it for
    /// OnRegisterEXITCallback. Only twoButtonClip is tested because both clips are assigned
    /// together.
    /// </summary>
    public void SetCheckMsg(string msg, bool oneBtn = false, bool twoBtn = false)
    {
        checkMsg = msg;
        bOneBtnShow = oneBtn;
        bTwoBtnShow = twoBtn;
        if (twoButtonClip != null)
        {
            twoButtonClip.visible = bTwoBtnShow;
            oneButtonClip.visible = bOneBtnShow;
            SetLocalString();
        }
    }
    #endregion

    #region 로컬 스트링 다음에 그림을 호출하는 경우
    /// <summary>
    /// Never touches the clips. It only raises msgChanged so that Update applies the values.
    /// </summary>
    public void PreInitializeMsg(string msg, bool oneBtn = false, bool twoBtn = false)
    {
        checkMsg = msg;
        bOneBtnShow = oneBtn;
        bTwoBtnShow = twoBtn;
        msgChanged = true;	//thread issue
    }
    public void PreInitializeMsg(int msgIndex, bool oneBtn = false, bool twoBtn = false)
    {
        LocalizedStringData localData = GameContext.GetInstance.localizedStringData;
        PreInitializeMsg(localData.GetString(msgIndex), oneBtn, twoBtn);
    }

    /// <summary>
    /// 서버에서 받아온 Notice정보로 다수의 팝업 데이터 설정
    /// </summary>
    public void SetPopupMsgFromNotice(List<GMSData.NoticeItem> notiList, bool oneBtn = false, bool twoBtn = false)
    {
        // OnOK is replaced even for a null or empty list. Only the first notice is shown, and OK
        // then removes and destroys the movie.
        OnOK = NextNoticeMsg;

        if(notiList != null && notiList.Count > 0)
            SetCheckMsg(notiList[0].comment, oneBtn, twoBtn);
    }

    /// <summary>
    /// 서버에서 받아온 선물정보로 다수의 팝업 데이터 설정
    /// 게임 보상, 상자 다수의 팝업 구현
    /// </summary>
    public void SetPopupMsgFromGift(List<GMSData.GiftItem> giftList, bool oneBtn = false, bool twoBtn = false)   // 신작 오픈 이벤트
    {
        // giftList must not be null, since Count is read without a check. An empty list replaces
        // OnOK but shows nothing and leaves currentMsgNum as it was.
        OnOK = NextGiftMsg;

        if (giftList.Count > 0)
        {
            currentMsgNum = 0;
            m_GiftList = giftList;
            string msg = MakeGiftMsg(giftList[currentMsgNum]);
            SetCheckMsg(msg, oneBtn, twoBtn);
        }
    }

    public void SetPopupMsgFromNum(int strNum, bool oneBtn = false, bool twoBtn = false)
    {
        LocalizedStringData local = GameContext.GetInstance.localizedStringData; 
        SetCheckMsg(local.GetString(strNum), oneBtn, twoBtn);
    }

    public void SetPopupMsgFromString(string str, bool oneBtn = false, bool twoBtn = false)
    {
        SetCheckMsg(str, oneBtn, twoBtn);
    }
    #endregion

    #region 선물, 공지 다음 팝업에 대한 처리
    private List<GMSData.NoticeItem> m_NotiList;
    private List<GMSData.GiftItem> m_GiftList;
    private int currentMsgNum = 0;

    private void NextNoticeMsg()
    {
        RemoveMe();
        sfMgr.DestroyMovie(this);
    }

    private void NextGiftMsg()
    {
        GameContext gc = GameContext.GetInstance;

        // For each OK: a GMS record, the crystal grant and the receipt confirmation for the
        // current gift, then the index moves on. With 3 gifts, OK presses 1 and 2 grant gifts 0
        // and 1 and show the next; press 3 grants gift 2, the index becomes 3, which equals Count,
        // and RemoveMe runs.
        gc.gameData.GMS_AddData((int)GMSData.CollectSituation.GIFT, 20001, gc.gameData.GetUserCrystal, m_GiftList[currentMsgNum].count);  // 신작 오픈 이벤트

        gc.gameData.CrystalTransaction(TRANSACTION_TYPE.GIFT, m_GiftList[currentMsgNum].count);
        
        gc.gameData.GMS_GiftReceiveConfirm(m_GiftList[currentMsgNum].Index);
        currentMsgNum++;
        if (currentMsgNum < m_GiftList.Count)
        {
            string msg = MakeGiftMsg(m_GiftList[currentMsgNum]);
            // twoBtn defaults to false, so every later gift uses the one-button clip whatever
            // flags the first call passed.
            SetCheckMsg(msg, true);
        }
        else
        {
            RemoveMe();
        }
    }

    /// <summary>
    ///  선물 데이터 팝업 메시지 작업
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private string MakeGiftMsg(GMSData.GiftItem item)
    {
        // Builds comment, blank line, count label, blank line, count. For example, comment "A"
        // with count 5 gives "A\n\n<label>\n\n5".
        string msg = string.Empty;
        LocalizedStringData localData = GameContext.GetInstance.localizedStringData;
        
        msg = item.comment + "\n\n";
        msg += localData.GetString((int)LOCALIZEDTABLE.GIFT_CNT);
        msg += "\n\n";
        msg += item.count.ToString();
        return msg;
    }
    #endregion

    #region 팝업 윈도우 문구 갱신
	private string checkMsg = string.Empty;
    /// <summary>
    /// Public so callers can change the one-button title before the text is applied; -1 blanks it.
    /// </summary>
    public int titleNum = (int)LOCALIZEDTABLE.POPUP_CHECKBUTTON_TITLE;
	/// <summary>
	/// Only clips whose flag is set are written, and those clips must be non-null. The localized
	/// labels are fetched again on each call.
	/// </summary>
	private void SetLocalString()
    {
        LocalizedStringData localStr = GameContext.GetInstance.localizedStringData;
        if (bTwoBtnShow)
        {
            Scaleform.GFx.Value tempClip = twoButtonClip.GetMember("yes_02");
            tempClip = tempClip.GetMember("yes_TXT");
            tempClip.SetText(localStr.GetString((int)LOCALIZEDTABLE.BASE_YES));

            tempClip = twoButtonClip.GetMember("no_02");
            tempClip = tempClip.GetMember("no_TXT");
            tempClip.SetText(localStr.GetString((int)LOCALIZEDTABLE.BASE_NO));

            twoButtonClip.GetMember("boxTEXT").SetText(checkMsg);
        }
        if (bOneBtnShow)
        {
            Scaleform.GFx.Value tempClip = oneButtonClip.GetMember("title_text");
            if (titleNum == -1) tempClip.SetText("");	//선물 받기에서는 알림, 선물로 바뀌는 구조가 아니라 알림 글자를 표기하지 않도록 한다.
            else {
                tempClip.SetText(localStr.GetString(titleNum));
            }

            tempClip = oneButtonClip.GetMember("OK");
            tempClip = tempClip.GetMember("OK_text");
            tempClip.SetText(localStr.GetString((int)LOCALIZEDTABLE.BASE_OK));

            oneButtonClip.GetMember("boxTEXT").SetText(checkMsg);
        }
    }
    #endregion
    #region Loop의 Update 구조에서 호출 받아서 처리하는 경우
    /// <summary>
    /// Polls each frame: a pending message waits until registration supplies the clips.
    /// </summary>
    public override void Update()
    {
        if (msgChanged)
        {
            if (twoButtonClip != null)
            {
                twoButtonClip.visible = bTwoBtnShow;
                oneButtonClip.visible = bOneBtnShow;
                SetLocalString();	//1과 2에서 둘다 호출하자
                msgChanged = false;
            }
        }
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Drops the clip references and every delegate so that nothing captured by a caller fires
    /// after removal.
    /// </summary>
    public override void OnRemoveMovie()
    {
        if (twoButtonClip != null)
        {
            twoButtonClip = null;
        }
        if (oneButtonClip != null)
        {
            oneButtonClip = null;
        }

        ReleaseValueDictionary();
        OnConfirm = null;
        OnCancel = null;
        OnOK = null;
        OnDeactiveCallback = null;
    }
    #endregion

    public delegate void ModalDelegate();
    public ModalDelegate OnConfirm;
    public ModalDelegate OnCancel;
    public ModalDelegate OnOK;
    public ModalDelegate OnDeactiveCallback;

    #region 크리스탈 부족 팝업 S
    //웹 접속이므로 윈도우로 넘어가는 속도가 아주 느림, 윈도우 크리스탈 판매 상점으로 진입을 막아보자.
    public static IEnumerator OpenCrystalLackPopup(ModalDelegate onYes, ModalDelegate onNo)
    {
        yield return new WaitForSeconds(0.2f);
        // The as cast yields null if the broker returns a different movie type.
        UI_Scene_CheckButton qPopup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, true) as UI_Scene_CheckButton;
        LocalizedStringData local = GameContext.GetInstance.localizedStringData;
        string str = local.GetString((int)(LOCALIZEDTABLE.CRYSTAL_LACK)) + " " + local.GetString((int)(LOCALIZEDTABLE.CRYSTAL_SHOP_GO));
        qPopup.SetPopupMsgFromString(str, false, true);

        qPopup.OnConfirm = () =>{
            qPopup.sfMgr.DestroyMovie(qPopup);
            Application.LoadLevelAdditive("CrystalShop_SF");	//Win - 웹 페이지 불러오기 관리 불가. 따라서 유니티 씬으로 이동.

            if (onYes != null)
                onYes();

            // Clears the variable captured by both lambdas, so later calls see null.
            qPopup = null;
        };

        qPopup.OnCancel = () =>{
            qPopup.sfMgr.DestroyMovie(qPopup);
            if (onNo != null)
                onNo();
            qPopup = null;
        };
        yield return null;
    }
    #endregion
}
