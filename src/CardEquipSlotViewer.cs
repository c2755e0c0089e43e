/*
 * Shows the equipped cards as slot clips. Equipping asks CardSystemManager for a free slot and
 * places a clip showing a clone of the card at that slot's point. Unequipping frees the slot, puts
 * the inventory clip back to NonSelect and destroys the slot clip.
 */
using UnityEngine;
using Scaleform.GFx;


public class CardEquipSlotViewer : MonoBehaviour
{
	public const string slotViewCardTag = "SlotViewCard";
	public const string SLOTPOINT = "slotpoint";


	private Clip_FrontfaceCard [] slots = new Clip_FrontfaceCard[CardConsts.MAX_CARDSLOT];

	public static int openedSlotCnt = openedInitSlotCnt;
	public const int openedInitSlotCnt = 3;

	public const int UNLOCK = 1;
	public const int CRYSTAL_UNLOCK_READY = 2;
	public const int LOCK = 3;
	
	private void CardEquipToSlot(uint index, CardBase cardInfo)
	{

		GameObject cardClip = Instantiate(Resources.Load("CardClip_ViewSlotCard")) as GameObject;
		cardClip.tag = slotViewCardTag;
		Clip_FrontfaceCard scClip = cardClip.GetComponent<Clip_FrontfaceCard>();
		// Slot index 0 maps to the clip point slotpoint1.
		scClip.parentClipName = SLOTPOINT + (index+1);
		
		CardBase new_card = CardBase.CloneCard(cardInfo);
		scClip.SetCardBase(new_card);
		// The clip keeps the slot index rather than the card id, and OnClicked_FrontCard_EquipSlot
		// uses the value it gets back as that slot index.
		scClip.SetCardIdx(index);
		scClip.SetCardBaseState(Clip_FrontfaceCard.CARDBASESTATE.EQUIP_SLOT_VIEW);

		slots[index] = scClip; 		
	}

	public bool CardEquipToSlot(uint selectInven_cardidx)
	{
		CardBase card = CardSystemManager.GetInstance.GetCardFromInventory_ID (selectInven_cardidx);

		// Returns the slot used, or -1 when every slot is taken, in which case nothing more is
		// changed here.
		int slotDestIdx = CardSystemManager.GetInstance.EquipCardOnSlot(card);

		//no empty space
		if(slotDestIdx == -1)
			return false;

		Clip_FrontfaceCard cardClip	= card.m_clipCard as Clip_FrontfaceCard;
		cardClip.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.Equip);

		CardEquipToSlot((uint)slotDestIdx, card);
		
		return true;
	}
	
	public void OnClicked_FrontCard_EquipSlot(uint cardIdx)
	{
		CardBase unequippedCard = CardSystemManager.GetInstance.UnEquipCardOnSlot((int)cardIdx);
		if(unequippedCard != null)
		{	// clip 객체의 상태를 동기화시키도록 함
			CardBase inventoryCard = CardSystemManager.GetInstance.GetCardFromInventory_ID(unequippedCard.cardID);
			Clip_FrontfaceCard cardClip = inventoryCard.m_clipCard as Clip_FrontfaceCard;
			cardClip.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.NonSelect);
			
			DestroyObject(slots[cardIdx].gameObject);
		}
	}
	
	public void SetSlotCards(CardBase[] slots)
	{
		uint idx = 0;
		// Null entries still advance idx, so each card keeps its own slot: [A, null, B] fills
		// slots 0 and 2.
		foreach(CardBase cardInfo in slots)
		{
			if(cardInfo == null)
			{
				idx ++;
				continue;
			}
			
			CardEquipToSlot(idx++, cardInfo);
		}
	}
}
