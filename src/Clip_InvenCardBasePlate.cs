using UnityEngine;
using Scaleform.GFx;

/// <summary>
/// The inventory cards of the equip, compound and sell tabs (prefabs
/// "CardClip_InvenBase{Equip,Comp,Sell}Plate"): a "CardClip_FrontfaceCard" clip for each card,
/// showing the inventory's own card object. On the sell tab one card at a time is selected to be
/// sold.
/// </summary>
public class Clip_InvenCardBasePlate : Clip_CardBasePlate
{
	/// <summary>
	/// Sell price of the card selected on the sell tab.
	/// </summary>
	public int selectSellCardPrice;
	private uint selectSellCardID;

	/// <summary>
	/// Registers the equip slot anchors "slotpoint1".. of the equip tab among the movie's clips,
	/// where the slot cards hang, and shows each slot's state: opened, the next one ready to be
	/// bought with crystals, the others locked.
	/// </summary>
	public void SetSlotPointClip(Value cardEquipRoot)
	{
		Movie movie = SWF_UI_Broker.GetInstance.GetSWFMovie(flashFileName);
		for (int slot = 1; slot <= CardConsts.MAX_CARDSLOT; slot++)
		{
			Value slotPoint = cardEquipRoot.GetMember(CardEquipSlotViewer.SLOTPOINT + slot);
			movie.valueDictionary.Add(CardEquipSlotViewer.SLOTPOINT + slot, slotPoint);
			if (slot <= CardEquipSlotViewer.openedSlotCnt)
				slotPoint.GotoAndStop(CardEquipSlotViewer.UNLOCK);
			else if (slot == CardEquipSlotViewer.openedSlotCnt + 1)
				slotPoint.GotoAndStop(CardEquipSlotViewer.CRYSTAL_UNLOCK_READY);
			else
				slotPoint.GotoAndStop(CardEquipSlotViewer.LOCK);
		}
	}

	/// <summary>
	/// Removes the card clips of the equip slots.
	/// </summary>
	public void ClearSlotViewCards()
	{
		foreach (GameObject slotCard in GameObject.FindGameObjectsWithTag(CardEquipSlotViewer.slotViewCardTag))
		{
			Destroy(slotCard);
		}
	}

	/// <summary>
	/// Lines up a card clip for each card, cardGap apart, and drops the sell selection. An equipped
	/// card shows as equipped; on the compound tab a card of the highest level shows as not
	/// selectable.
	/// </summary>
	public void SetInvenCards(CardBase[] cards, Clip_FrontfaceCard.CARDBASESTATE state)
	{
		selectSellCardID = 0;
		selectSellCardPrice = 0;
		foreach (CardBase card in cards)
		{
			GameObject cardObj = Instantiate(Resources.Load("CardClip_FrontfaceCard")) as GameObject;
			cardObj.transform.parent = transform;

			Clip_FrontfaceCard cardClip = cardObj.GetComponent<Clip_FrontfaceCard>();
			cardClip.parentClipName = flashClipName;
			cardClip.SetPosition(cardGap * curAddedCardCnt, 0);
			cardClip.SetCardBase(card);
			cardClip.SetCardIdx(card.cardID);
			cardClip.SetCardBaseState(state);
			if (card.IsCardEquip)
				cardClip.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.Equip);
			else if (state == Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW && card.CardLevel == CardConsts.MAX_CARDLV)
				cardClip.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.DontSelect);

			curAddedCardCnt++;
		}
		CalculateScrollRange();
	}

	/// <summary>
	/// Whether the card can go into a compound slot: an inventory card, not equipped, below the
	/// highest level, neither greyed out nor already picked.
	/// </summary>
	public static bool IsCardSelectable(uint cardId)
	{
		CardBase card = CardSystemManager.GetInstance.GetCardFromInventory_ID(cardId);
		if (card == null || card.IsCardEquip || card.CardLevel >= CardConsts.MAX_CARDLV)
			return false;

		Clip_FrontfaceCard cardClip = card.m_clipCard as Clip_FrontfaceCard;
		if (cardClip == null)
			return true;
		Clip_FrontfaceCard.CARD_SELECTSTATE state = cardClip.GetCardSelectState();
		return state != Clip_FrontfaceCard.CARD_SELECTSTATE.DontSelect && state != Clip_FrontfaceCard.CARD_SELECTSTATE.Upgrade;
	}

	/// <summary>
	/// Sell tab: the tapped card becomes the one to sell, in place of the one selected before, and
	/// its price is shown. An equipped card cannot be sold.
	/// </summary>
	public void OnClicked_FrontCard(uint cardBaseState, uint cardIdx)
	{
		CardBase card = CardSystemManager.GetInstance.GetCardFromInventory_ID(cardIdx);
		if (card == null || card.IsCardEquip)
			return;

		CardBase selected = CardSystemManager.GetInstance.GetCardFromInventory_ID(selectSellCardID);
		if (selected != null && selected.m_clipCard != null)
			((Clip_FrontfaceCard)selected.m_clipCard).SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.NonSelect);
		((Clip_FrontfaceCard)card.m_clipCard).SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.Upgrade);

		selectSellCardID = cardIdx;
		selectSellCardPrice = card.sellPrice;
		DisplaySelectSellCardCrystal(true);
	}

	/// <summary>
	/// Shows or hides the sell price of the selected card on the sell tab.
	/// </summary>
	public void DisplaySelectSellCardCrystal(bool display)
	{
		Movie movie = SWF_UI_Broker.GetInstance.GetSWFMovie(flashFileName);
		Value sellCrystal = movie.valueDictionary[UI_Scene_SpecialUpgrade.ROOT].GetMember("card_sell1").GetMember("sellcrystal");
		sellCrystal.visible = display;
		sellCrystal.GetMember("sellcrystal_t").SetText(selectSellCardPrice.ToString());
	}

	public bool IsSelectedSellCard()
	{
		return CardSystemManager.GetInstance.GetCardFromInventory_ID(selectSellCardID) != null;
	}

	/// <summary>
	/// Sells the selected card: it leaves the inventory and the plate, and its price is credited;
	/// true on success.
	/// </summary>
	public bool SellCard()
	{
		CardBase card = CardSystemManager.GetInstance.GetCardFromInventory_ID(selectSellCardID);
		if (card == null)
			return false;

		CardSystemManager.GetInstance.RemoveCardOnInventory(card);
		GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_SELL, card.sellPrice);
		DeleteClipCard(selectSellCardID);
		ResetCardPosition();

		selectSellCardID = 0;
		selectSellCardPrice = 0;
		DisplaySelectSellCardCrystal(true);
		return true;
	}
}
