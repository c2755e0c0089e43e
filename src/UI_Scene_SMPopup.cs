/*
 * Shows the sub-mission reward popup after a stage. SetSubMissionContents tallies which of three
 * sub-missions succeeded, grants crystals for those without a card reward, adds the reward card
 * and builds the message text. The Flash registration callback then writes those values into the
 * clip, so it must come after SetSubMissionContents or it shows zero crystals and empty text. When
 * a card sell price is set, the yes handler takes two presses: the first swaps the card view for a
 * card-acquired message. The second destroys the movie and, after a short delay, fires OnClickON
 * and gives the back key to the stage result screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_SMPopup : Movie
{
    public delegate void dele_OnClickOK();
    public event dele_OnClickOK OnClickON;
    
    private const int EMPTYCARD = 11;
    
    private String contentsStr = string.Empty;
    private String rewardCardStr = string.Empty;
    /// <summary>
    /// Frame 11 of the card clip is the empty card, used until a reward card sets another frame.
    /// </summary>
    private int rewardCardFrame = EMPTYCARD;
    private int gainCrystal;
    /// <summary>
    /// Starts at -1 and is set by SetSubMissionContents; a positive value makes the first yes press
    /// show the card message and then drops to 0 so the next press closes.
    /// </summary>
    private int cardSellPrice = -1;

    private Value popup = null;
	private SubMissionStrMgr smMgr = null;
	
	public UI_Scene_SMPopup(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp){}

    public override void OnRemoveMovie()
    {
        OnClickON = null;
        popup = null;
    }

    public void OnCancel_eyeClicked()
    {
    }

    public void OnYes_eyeClicked()
    {
        // If AddCardForSubmissionReward returned 0 or less, the first press closes the popup
        // directly.
        if (cardSellPrice > 0)
        {
            GameContext context = GameContext.GetInstance;
            //! 카드 아이템 관련 UI 보이지 않도록...
            ShowCardRewardInfo(false);
            
            // Shows the balance minus the sell price; for example, 100 crystals and a price of 15
            // give 85.
            int totalCrystal = context.gameData.GetUserCrystal - cardSellPrice;
            popup.GetMember("crystal_amount").SetText(totalCrystal.ToString());
            popup.GetMember("crystal_cost").SetText(string.Format(cardSellPrice.ToString(), "{00}"));
			
			//! 획득 카드 메시지 추가
			LocalizedStringData localizedData = context.localizedStringData;
			
			string getString = localizedData.GetString(1034);
			string equipStr = localizedData.GetString(1038);
			
			System.Text.StringBuilder newCardMsg = new System.Text.StringBuilder(getString);
			newCardMsg.Append(' ');
			newCardMsg.Append(equipStr);
			
			string strBuild = newCardMsg.ToString();
			
			popup.GetMember("titleTEXT").SetText(localizedData.GetString(3069));
			popup.GetMember("inputTEXT").SetText(strBuild);
			
			cardSellPrice = 0;
		}
		else
		{
			sfMgr.DestroyMovie(this);
			// The back key is cleared here, and OpenStageResultDelayed later assigns it to the
			// stage result screen.
			GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
			
			CoroutineHandler.Start_Coroutine(OpenStageResultDelayed());
		}
    }

	IEnumerator OpenStageResultDelayed()
	{
		// Subscribers run 0.1 seconds after the popup is destroyed, not within the click itself.
		yield return new WaitForSeconds(0.1f);
		

		if(OnClickON != null)
		{
			OnClickON();
		}

		UI_Scene_StageResult stageResult = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT) as UI_Scene_StageResult;
		
		stageResult.SetBackKeyEvent();
		
		yield return null;
	}

	IEnumerator OpenPopup()
	{
		yield return new WaitForSeconds(0.1f);

		GameContext gc = GameContext.GetInstance;

		UI_Scene_CheckButton popup = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CHECKBUTTON) as UI_Scene_CheckButton;

		// Reuses an open check-button movie and creates one only if none exists.
		if(popup == null)
			popup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, false) as UI_Scene_CheckButton;

		string firstMsg = gc.localizedStringData.GetString(1034);
		string secondMsg = gc.localizedStringData.GetString(1038);
		System.Text.StringBuilder stBuilder = new System.Text.StringBuilder(firstMsg);
        stBuilder.Append(' ');
        stBuilder.Append(secondMsg);
		
		string resultText = stBuilder.ToString();

		popup.SetCheckMsg(resultText, true, false);

		// OK starts the delayed stage-result step and then removes the check-button movie.
		popup.OnOK = () =>
		{
			CoroutineHandler.Start_Coroutine(OpenStageResultDelayed());
			
            SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON);
		};

		yield return null;
	}
	
	//! 창 오픈 시 정보 표시
	public void OnRegisterPurchaseWindowCallback(Value flashValue)
	{
		GameContext context = GameContext.GetInstance;
		LocalizedStringData localizedData = context.localizedStringData;
		
		//! 지급 크리스탈
		int totalCrystal = context.gameData.GetUserCrystal-gainCrystal;
		flashValue.GetMember("crystal_amount").SetText(totalCrystal.ToString());
		flashValue.GetMember("crystal_cost").SetText(gainCrystal.ToString());
		
		//! 횟득 메시지 내용 수정
		flashValue.GetMember("titleTEXT").SetText(localizedData.GetString(3066));
		flashValue.GetMember("inputTEXT").SetText(contentsStr);
		flashValue.GetMember("yes_02").GetMember("yes_TXT").SetText(localizedData.GetString(2608));
		
		//! NO 버튼 숨기기
		flashValue.GetMember("no_02").visible = false;
		
        popup = flashValue;

		ShowCardRewardInfo(true);
	}

	//에셋로더에서 받아온 서브미션 정보, 카드정보
	//보상카드의 유무, 서브미션카드보상정보로 추가 크리스탈 지급여부 결정.
	public void SetSubMissionContents(bool sm1, bool sm2, bool sm3)
	{
		GameContext gameContext = GameContext.GetInstance;
		
        if (smMgr == null)
        {
            smMgr = new SubMissionStrMgr();
        }
		
		int successCount = 0;
		int noCardReward = 0;
		
        //! 각각의 서브미션 정보 가져오기
        if (sm1)
        {
            // Event ids combine stage and mission, so stage 5 mission 1 gives 40051.
            GameContext.GetInstance.gameData.GMS_AddData(109, 40000 + gameContext.StageNum * 10 + 1, 0, 1);
            
			//가산 크리스탈 조사
			++successCount;
			
			//보상 카드 조사
			if(!IsCardReward(gameContext.StageNum, 1))
			{
				// Missions without a card reward count toward crystals, while those with one
				// overwrite the card fields, so the highest-numbered such mission decides the card
				// shown.
				++noCardReward;
			}
			else
			{
				SetCardRewardInfo(gameContext.StageNum, 1);
			}
		}
		
        if (sm2)
        {
            GameContext.GetInstance.gameData.GMS_AddData(109, 40000 + gameContext.StageNum * 10 + 2, 0, 1);
        
            //가산 크리스탈 조사
			++successCount;

			//보상 카드 조사
			if(!IsCardReward(gameContext.StageNum, 2))
			{
				++noCardReward;
			}
			else
			{
				SetCardRewardInfo(gameContext.StageNum, 2);
			}
        }
        
        if (sm3)
        {
            GameContext.GetInstance.gameData.GMS_AddData(109, 40000 + gameContext.StageNum * 10 + 3, 0, 1);

            ++successCount;

			//보상 카드 조사
			if(!IsCardReward(gameContext.StageNum, 3))
			{
				++noCardReward;
			}
			else
			{
				SetCardRewardInfo(gameContext.StageNum, 3);
			}
        }
        
		// Each mission without a card pays 20: with missions 1 and 3 done and only mission 3
		// giving a card, noCardReward is 1 and 20 crystals are granted.
		gainCrystal = noCardReward*20;
		GameContext.GetInstance.gameData.GMS_AddData(109, 20001, GameContext.GetInstance.gameData.GetUserCrystal, gainCrystal);
		gameContext.gameData.CrystalTransaction(TRANSACTION_TYPE.SUBMISSION_SUCCESS, gainCrystal);
		cardSellPrice = gameContext.gameData.AddCardForSubmissionReward();
    	Debug.Log (cardSellPrice);
		int stageNum = gameContext.StageNum;
		
		// Leading newlines pad short lists: one success adds three, two add two and three add
		// none; each mission line then ends with two more.
		if(successCount == 1)
		{
			contentsStr += "\n\n\n";
		}
		else if(successCount == 2)
		{
			contentsStr += "\n\n";
		}
		
        // contentsStr is never cleared, so a second call appends to the earlier text.
        if (sm1)
		{
			contentsStr = contentsStr + "- " + smMgr.GetSubMissionString(stageNum, 1) + "\n\n";
		}
		
        if (sm2)
		{
			contentsStr = contentsStr + "- " + smMgr.GetSubMissionString(stageNum, 2) + "\n\n";
		}
		
        if (sm3)
		{
			contentsStr = contentsStr + "- " + smMgr.GetSubMissionString(stageNum, 3) + "\n\n";
		}

        // From here on, the back key acts as the yes button.
        gameContext.inputHandler.SetDelegateToBackKey(OnYes_eyeClicked);

        // SetCardRewardInfo relies on smMgr and is reached only from inside this method while it
        // is set.
        smMgr = null;
	}

	private bool IsCardReward(int stage, int missionNum)
	{
		// Stage 5 mission 2 gives key 52; even a listed key still depends on the event collector
		// allowing a card.
		int key = stage*10 + missionNum;
		
		List<int>missionKeyList = SubMissionStrMgr.GetmissionKeyList();
		
		if(missionKeyList.Contains(key))
		{
			return GameAssetManagers.GetInstance.subMissionEventCollector.CanCardRewardBeGiven();
		}
		
		return false;
	}
	
	private void SetCardRewardInfo(int stage, int missionNum)
	{
		rewardCardStr = smMgr.GetRewardCardString(stage, missionNum);
		rewardCardFrame = smMgr.GetRewardCardFrame(stage, missionNum);
	}
	
	private void ShowCardRewardInfo(bool visible)
	{
		// The card clip is reset to the empty frame first, so no stale card is left; level and
		// cost text appear only when a reward card string was set.
		Value card = popup.GetMember("Cardequip");
		
		card.visible = visible;
		card.GetMember("Card").visible = visible;
		card.GetMember("Card").GotoAndStop(EMPTYCARD);
		
		popup.GetMember("Card_Lv").visible = visible;
		popup.GetMember("Card_cost").visible = visible;
		
		if(rewardCardStr != string.Empty)
		{
			popup.GetMember("Card_Lv").SetText("Lv."+"1");
			popup.GetMember("Card_cost").SetText(rewardCardStr);
			card.GetMember("Card").GotoAndStop(rewardCardFrame);
		}
	}
}//UI_Scene_SMPopup
