/*
 * Lays out bought cards face down, lets one be picked so its front appears in the result viewer,
 * and deletes the picked card afterwards. SelectBackfaceCard stores the picked index, and
 * DeleteSelectedCard later removes the card at that index.
 */
using UnityEngine;
using Scaleform.GFx;

public class Clip_BuyCardBasePlate : Clip_CardBasePlate
{
	public CardResultViewer resultViewer;
	public uint selectedBuyCardIdx;
	
	private GameObject frontCardObj;
	
	public void SetBoughtCard(CardBase[] cards)
	{
		uint idx = 0;
		foreach(CardBase card in cards)
		{
			// Each bought card gets a fresh id from GetUniqueRandomNumber before its clip is made.
			card.cardID = CardSystemManager.GetInstance.GetUniqueRandomNumber();
			AddCard(idx, card);
			idx++;
		}
	}
	
	public CardBase GetBoughtCard(uint index)
	{
		Clip_Card cardClip = GetClipCard(index);

		if( cardClip == null ) {
			return null;
		}

		return cardClip.m_cardBase;
	}
	
	private void AddCard(uint index, CardBase cardInfo)
	{		
		GameObject backCardObj = Instantiate(Resources.Load("CardClip_BackfaceCard")) as GameObject;
		backCardObj.transform.parent = this.transform;
		// Each card is placed at X = cardGap and Y = 0.
		int X = cardGap * 1;

		dragable = false;
		
		Clip_BackfaceCard backCardClip = backCardObj.GetComponent<Clip_BackfaceCard>();
		backCardClip.SetCardBase(cardInfo);
		backCardClip.SetPosition(X, 0);
		
		curAddedCardCnt++;
		CalculateScrollRange();
	}
	
	public void SelectBackfaceCard(uint cardIdx)
	{
		//mask
		selectedBuyCardIdx = cardIdx;
		SetVisibleChilds(false);
		
		//show result card
		resultViewer.MakeResultCardClip("EmptyBuyResultBase", GetBoughtCard (cardIdx), Clip_FrontfaceCard.CARDBASESTATE.CARD_BUYRESULT_VIEW);
		resultViewer.VisibleDecisionButton(true);

		dragable = false;
	}

	public int DeleteSelectedCard()
	{
		DeleteClipCard(selectedBuyCardIdx);
		ResetCardPosition();
		dragable = true;
		// Returns how many cards remain on the plate.
		return curAddedCardCnt;
	}
	
	public void DisplayPrevBaseClip()
	{
		UI_Scene_SpecialUpgrade scene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
		
		// With no cards left the empty base is shown; otherwise OnEnable shows the plate again.
		if(curAddedCardCnt == 0)
		{
			scene.valueDictionary["EmptyBase"].visible = true;
		}
		else
		{
			OnEnable();
		}
		
		SetVisibleChilds(true);
	}
}
