/*
 * Builds and removes the one result card clip shown after buying or compounding a card, and drives
 * its get and sell buttons. MakeResultCardClip records the base state that SetResultCardInfo reads
 * to choose the buy or compound info popup. Both ClickedGetButton and ClickedSellButton hide the
 * buttons and destroy the clip; the sell path first removes the card from the inventory and
 * credits its sell price as crystals.
 */
using UnityEngine;
using Scaleform.GFx;

public class CardResultViewer : MonoBehaviour
{
	private Clip_FrontfaceCard resultCardClip;
	public Clip_FrontfaceCard.CARDBASESTATE cardBaseState;
	
	public int resultCardSellPrice;
	
	public int offX;
	public int offY;
	
	public void MakeResultCardClip(string parentPoint, CardBase resultCard, Clip_FrontfaceCard.CARDBASESTATE baseState)
	{
		GameObject resultCardObj = Instantiate(Resources.Load("CardClip_FrontfaceCard")) as GameObject;
		resultCardClip = resultCardObj.GetComponent<Clip_FrontfaceCard>();
		resultCardClip.parentClipName = parentPoint;
		resultCardClip.SetPosition(offX, offY);
		
		CardBase _card = CardBase.CloneCard(resultCard);
		// The clone is given the source's cardID, so the clip and the sell path refer to the same
		// inventory card.
		_card.cardID = resultCard.cardID;
		resultCardClip.SetCardBase(_card);
		resultCardClip.SetCardBaseState(baseState);

		// Must be set before SetResultCardInfo, which reads it to choose between the buy popup and
		// the compound popup.
		cardBaseState = baseState;

		SetResultCardInfo(resultCard);
		resultCardSellPrice = resultCard.sellPrice;
	}
	
	private void DeleteResultCardClip()
	{
		DestroyObject(resultCardClip.gameObject);

		cardBaseState = Clip_FrontfaceCard.CARDBASESTATE.NONE;
	}
	
	public void VisibleDecisionButton(bool visible)
	{
		UI_Scene_SpecialUpgrade scene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
		
		scene.valueDictionary["Get_Sell_Btn"].visible = visible;
		scene.valueDictionary["Get_Sell_Btn"].GetMember("btn_get").visible = visible;
		scene.valueDictionary["Get_Sell_Btn"].GetMember("btn_sell").visible = visible;
		
		VisibleResultViewer(visible);
	}

	/// <summary>
	/// Returns false and leaves the result on screen when the inventory cannot take another card.
	/// </summary>
	public bool ClickedGetButton()
	{
		if( CardSystemManager.GetInstance.IsAbleToAddCardOnInventory() == false ) {
			return false;
		}

		VisibleDecisionButton(false);
		DeleteResultCardClip();
		return true;
	}

	public void ClickedSellButton()
	{
		// Read from the clip's card before the clip is destroyed below.
		int sellPrice = resultCardClip.m_cardBase.sellPrice;

		CardSystemManager.GetInstance.RemoveCardOnInventoryByUid(resultCardClip.m_cardBase);
		GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_SELL, sellPrice);
		
		//don't add card
		VisibleDecisionButton(false);
		DeleteResultCardClip();
	}
	
	private void SetResultCardInfo(CardBase resultCard)
	{
		UI_Scene_SpecialUpgrade specialUpgradeScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
		if(specialUpgradeScene != null)
		{
			Scaleform.GFx.Value infoClip = null;
			if(cardBaseState == Clip_FrontfaceCard.CARDBASESTATE.CARD_BUYRESULT_VIEW)
			{
				infoClip = specialUpgradeScene.valueDictionary["EmptyBuyResultBase"].GetMember("equipInfor_pop");
			}
			else
			{
				infoClip = specialUpgradeScene.valueDictionary["EmptyCompResultBase"].GetMember("equipInfor_pop");
			}
			
			Clip_FrontfaceCard.SetFrontCardInfo(infoClip.GetMember("equipInfor_t"), resultCard ,false );
		}
	}
	
	private void VisibleResultViewer(bool visible)
	{
		UI_Scene_SpecialUpgrade specialUpgradeScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
		if(specialUpgradeScene != null)
		{
			specialUpgradeScene.valueDictionary["EmptyBuyResultBase"].visible = visible;
			specialUpgradeScene.valueDictionary["EmptyCompResultBase"].visible = visible;
		}
	}
}
