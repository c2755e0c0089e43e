/*
 * Shows a menu for picking one of two ranking types, then a list page of up to 25 ranked players
 * together with one entry in the MY_INFO panel, all read synchronously from
 * gameData.GMS_GetLeaderboardList. OnRegisterLeaderBoardCallback must run first, because every
 * other method reads the clip handles it stores in valueDictionary. The back key follows the view:
 * on the list it returns to the menu, and on the menu it leaves for the main menu scene. Update
 * drives drag scrolling, where touch moves shift the target basey inside [-620, 105] and each
 * frame eases the list clip toward it. The connecting flag blocks buttons and scrolling while a
 * fetch runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Scene_Leaderboard : Scaleform.GFx.Movie
{
    /// <summary>
    /// Page size, used as the fetch count, as the number of slot clips "element1".."element25" that
    /// are filled, and as the paging step.
    /// </summary>
    private const int rankCountPerPage = 25;

    /// <summary>
    /// Cast to int and stored in selectRankType, which goes to the leaderboard fetch and picks
    /// which stat each row shows.
    /// </summary>
    private enum RankType
    {
        ENEMYKILL = 1,
        ENDLESS = 2
    }

    /// <summary>
    /// 1-based rank of the first row on the current page: 1 becomes 26 on the next page, and
    /// returning to the menu resets it to 1.
    /// </summary>
    private int firstList_Rank = 1;

    private enum BtnType
    {
        BTN_UP = 1,
        BTN_DOWN = 2
    }

    /// <summary>
    /// Set and cleared inside SetRankList, so it is true only while that call runs its two fetches.
    /// </summary>
    private bool connecting;
    private int selectRankType;
    private LocalizedStringData local;

    private const string	TITLE       = "Title";
    private const string	RANKINGLIST = "List";
    private const string    MENU        = "Menu";
    private const string	MY_INFO     = "MyInfo";
    private const string	LISTFOR25   = "ListFor25";
    private const string    MENU_KILL   = "Menu_Kill";
    private const string    MENU_ENDLESS = "Menu_Endless";

    /// <summary>
    /// startPosY holds the Y where a touch began, and prePosY holds the last seen Y, so each move
    /// yields a per-frame delta.
    /// </summary>
    private float startPosY;
    private float prePosY;

    private int basex;       /* 변하지 않는 X좌표 */
    private int basey = downLimitY; /* 마우스 위치에 따른 Y좌표 */

    /// <summary>
    /// ProecessDragging clamps basey into [upLimitY, downLimitY], and basey starts at downLimitY.
    /// </summary>
    private const int upLimitY = -620;
    private const int downLimitY = 105;

    /// <summary>
    /// Set by any drag and cleared once the list clip is within 0.1 of basey.
    /// </summary>
    private bool listmove;
    private float currentDelta;

    private Vector2 position;

	public UI_Scene_Leaderboard(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp):base(sfmgr, cp)
	{
		valueDictionary = new Dictionary<string, Scaleform.GFx.Value>(37);
        // Until a list is opened, back leaves the leaderboard scene.
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);
    }

    /// <summary>
    /// Called from Flash once the clips exist. Dictionary.Add throws on a duplicate key, so a
    /// second call would fail. It ends by showing the menu and saving the list's X as basex, so
    /// later scrolling changes only Y.
    /// </summary>
    public void OnRegisterLeaderBoardCallback(Scaleform.GFx.Value flashValue) 
    {
        Scaleform.GFx.Value value = flashValue.GetMember("Title_layout").GetMember("title1").GetMember("LeaderBoard_text");
        valueDictionary.Add(TITLE, value);

        value = flashValue.GetMember("Ranking_List");
        valueDictionary.Add(RANKINGLIST, value);
        valueDictionary.Add(MY_INFO, value.GetMember("My_List"));
        // RANKINGLIST doubles as the member name "List" inside Ranking_List, which is the clip
        // holding the 25 rows.
        valueDictionary.Add(LISTFOR25, value.GetMember(RANKINGLIST));

        value = flashValue.GetMember("Ranking_Menu");
        valueDictionary.Add(MENU, value);
        valueDictionary.Add(MENU_KILL, value.GetMember("Kill_RankingBTN").GetMember("Kill_text"));
        valueDictionary.Add(MENU_ENDLESS, value.GetMember("Endless_RankingBTN").GetMember("Kill_text"));

        SetLocalString();
        valueDictionary[MENU].visible = true;
        position  = valueDictionary[LISTFOR25].position;
        basex	  = (int)valueDictionary[LISTFOR25].position.x;
    }

    /// <summary>
    /// Ignored while a fetch runs; 1 pages back, 2 pages forward, and other values do nothing.
    /// </summary>
    public void btnClicked(int type)
    {
        if (connecting) return;

        if (type == (int) BtnType.BTN_UP)
        {
            this.OnClickPrevRankButton();
        }
        else if (type == (int) BtnType.BTN_DOWN)
        {
            this.OnClickNextRankButton();
        }
    }

	/// <summary>
	/// Serves both the back key and the arrow button.
	/// </summary>
	public void btnarrow_clicked()
    {
        if (connecting)	return;

        if (valueDictionary[RANKINGLIST].visible)
        {
            ReturnLeaderboardMenu();
            GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);
        }

        else
        {
            GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
            SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON);
            GameContext.GetInstance.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_LEADERBOARD, SWF_UI_Broker.SWF_MAINMENU);
        }
    }

    /// <summary>
    /// Resets paging so the next list opens at rank 1.
    /// </summary>
    private void ReturnLeaderboardMenu()
    {
		valueDictionary[MENU].visible = true;
		valueDictionary[RANKINGLIST].visible = false;
		firstList_Rank = 1;
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);
    }

    public void OnKill_RankingBTNClickedClicked()
	{
		selectRankType	= (int)RankType.ENEMYKILL;
		SetRankList();
	}
	
	public void Endless_RankingBTNClickedClicked()
	{
		selectRankType = (int)RankType.ENDLESS;
		SetRankList();
	}
	
	/// <summary>
	/// The back key is rebound first so that back closes the list before it leaves the scene. The
	/// fetch with (type, 0, 1) feeds the MY_INFO panel, and the fetch with (type, firstList_Rank,
	/// 25) feeds the rows.
	/// </summary>
	private void SetRankList()
	{
		valueDictionary[MENU].visible 		= false;
		valueDictionary[RANKINGLIST].visible = true;
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(ReturnLeaderboardMenu);
		
		connecting = true;

        List<GMSData.LeaderboardPlayerInfo> myRank = GameContext.GetInstance.gameData.GMS_GetLeaderboardList(selectRankType, 0, 1);

        List<GMSData.LeaderboardPlayerInfo> rankList = GameContext.GetInstance.gameData.GMS_GetLeaderboardList(selectRankType, firstList_Rank, rankCountPerPage);

        SetMyRankInfo(myRank);
        SetFriendsRankInfo(rankList);

        connecting = false;
    }

    private void SetLocalString()
    {
        local                       = GameContext.GetInstance.localizedStringData;

        valueDictionary[TITLE].SetText(local.GetString(2412));
		valueDictionary[MY_INFO].GetMember("Friend_text").SetText(local.GetString(3003));
		valueDictionary[MY_INFO].GetMember("ALLplayer_text").SetText(local.GetString(3004));
		valueDictionary[MENU_KILL].SetText(local.GetString(3001));
		valueDictionary[MENU_ENDLESS].SetText(local.GetString(3002));
	}

	private void SetMyRankInfo(List<GMSData.LeaderboardPlayerInfo> myRankList)
	{
		// When the list is null or empty, this default entry has rank 0 and a null name, so each
		// field shows "--".
		GMSData.LeaderboardPlayerInfo myRank = new GMSData.LeaderboardPlayerInfo();
		
		if(myRankList != null && myRankList.Count>0)
			myRank = myRankList[0];

        Scaleform.GFx.Value infoPanel       = valueDictionary[MY_INFO].GetMember("MyInfor");
        string rankText         = (myRank.rank == 0) ? "--" : myRank.rank.ToString();
        infoPanel.GetMember("Myranking_text").SetText(rankText);

        string userNameText     = (myRank.userName == null) ? "--" : myRank.userName;
        infoPanel.GetMember("MyName_text").SetText(userNameText);

        string resultText       = "--";
        if (myRank.userName != null)
        {
            // The stat is shown only when a name exists; here a stat of 0 prints "0", while list
            // rows print "--" for 0.
            resultText = ((selectRankType== (int)RankType.ENEMYKILL) ? myRank.hergusKilled : myRank.maxEndlessWave).ToString();
        }

        infoPanel.GetMember("MyNumber_text").SetText(resultText);
    }

    /// <summary>
    /// Always walks all 25 slots, reusing userMem and newValue through ref GetMember. With 10
    /// entries, element1..10 get data and element11..25 get "--". A null or empty list returns
    /// early and leaves the previous texts in place.
    /// </summary>
    private void SetFriendsRankInfo(List<GMSData.LeaderboardPlayerInfo> rankList)
	{
        Scaleform.GFx.Value userMem = new Scaleform.GFx.Value();
        Scaleform.GFx.Value newValue = new Scaleform.GFx.Value();
        Scaleform.GFx.Value list_member = valueDictionary[LISTFOR25];

        if (rankList == null || rankList.Count <= 0)
            return;
		
		for(int i = 0; i < rankCountPerPage; i++)
		{
			string element = "element" + (i + 1).ToString();
			
            list_member.GetMember(element, ref userMem);

            // A slot missing from the clip is skipped.
            if (userMem == null)
                continue;

            string rankText = "--";
            string userText = "--";
            string hergusText = "--";

            if (i < rankList.Count)
            {
                rankText = (rankList[i].rank == 0) ? "--" : rankList[i].rank.ToString();
                userText = (rankList[i].userName == null) ? "--" : rankList[i].userName;
                int resultHergus = (selectRankType == (int)RankType.ENEMYKILL) ? rankList[i].hergusKilled : rankList[i].maxEndlessWave;
                hergusText = (resultHergus == 0) ? "--" : resultHergus.ToString();
            }

            userMem.GetMember("Number_text", ref newValue);
            newValue.SetText(rankText);

            userMem.GetMember("UserName_text", ref newValue);
            newValue.SetText(userText);

            userMem.GetMember("ranking_text", ref newValue);
            newValue.SetText(hergusText);
        }
	}
	
	/// <summary>
	/// From rank 26 this goes to 1; the clamp keeps the start at or above 1.
	/// </summary>
	private void OnClickPrevRankButton()
	{
		if(firstList_Rank == 1)
			return;

        firstList_Rank -= rankCountPerPage;
		
		if(firstList_Rank < 1)
			firstList_Rank = 1;
		
		SetRankList();
	}
	
	/// <summary>
	/// Has no upper bound; a page past the end fetches an empty list, and the rows keep their old
	/// texts.
	/// </summary>
	private void OnClickNextRankButton()
	{
        firstList_Rank += rankCountPerPage;
		SetRankList();
	}

    /// <summary>
    /// Reads the touch input first, so the new target is eased toward in the same frame.
    /// </summary>
    public override void Update()
    {
        if (connecting) return;

        TouchMoveTest();
        UpdatePositionInterpolated();
    }

    /// <summary>
    /// Mouse version of TouchMoveTest that shares the same fields.
    /// </summary>
    private void MouseMoveTest()
    {
        if (Input.GetMouseButtonDown(0))
        {
            prePosY = startPosY = Input.mousePosition.y;
        }
        else if(Input.GetMouseButton(0))
        {
            currentDelta = Input.mousePosition.y - prePosY;
            prePosY = Input.mousePosition.y;
            ProecessDragging(currentDelta);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            int delta = (int)(Input.mousePosition.y - startPosY);
        }
    }

    /// <summary>
    /// The lerp factor is deltaTime*10, so at 60 fps it is about 0.17, and each frame closes about
    /// a sixth of the remaining gap. Within 0.1 of the target the list snaps to it and stops.
    /// </summary>
    private void UpdatePositionInterpolated()
    {
        if (listmove == false)
            return;

        float interpolatedY = 0.0f;

        if (Mathf.Abs(valueDictionary[LISTFOR25].position.y - basey) < 0.1f)
        {
            interpolatedY = basey;
            listmove = false;
        }
        else
        {
            interpolatedY = Mathf.Lerp(valueDictionary[LISTFOR25].position.y, basey, Time.deltaTime * 10);
        }

        valueDictionary[LISTFOR25].position = new Vector2(basex, interpolatedY);
    }

    /// <summary>
    /// Unity input Y grows upward, so a positive delta lowers basey: from 105, a delta of +30 gives
    /// 75. Only the limit in the direction of motion is checked, and (int) truncates fractional
    /// deltas toward zero.
    /// </summary>
    private void ProecessDragging(float delta)
    {
        listmove = true;
        basey -= (int)delta;

        // Down
        if (delta > 0)
        {
            if (basey < upLimitY)
                basey = upLimitY;
        }
        // Up
        else
        {
            if (basey > downLimitY)
                basey = downLimitY;
        }
    }

    /// <summary>
    /// Only the first touch counts. Began records the start, Moved feeds the delta to
    /// ProecessDragging, and other phases do nothing here.
    /// </summary>
    private void TouchMoveTest()
    {
        if (Input.touchCount == 0)
            return;

        float touchPositionY;

        Vector2 pos = Input.touches[0].position;
        touchPositionY = pos.y;

        if (Input.touches[0].phase == TouchPhase.Began)
        {
            prePosY = startPosY = touchPositionY;
        }
        else if (Input.touches[0].phase == TouchPhase.Moved)
        {
            currentDelta = touchPositionY - prePosY;
            prePosY = touchPositionY;
            ProecessDragging(currentDelta);
        }
        else if (Input.touches[0].phase == TouchPhase.Ended)
        {
            int delta = (int)(touchPositionY - startPosY);
        }
    }

    public override void OnRemoveMovie()
    {
        this.ReleaseValueDictionary();
    }
}
