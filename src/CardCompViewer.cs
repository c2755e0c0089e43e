/*
 * Runs a two-slot card compound screen: a card picked from the inventory is shown as a cloned clip
 * in the Main or Sub slot, inventory clips are marked selectable or not by level, and the compound
 * button turns on once both slots are filled. SetSelectCompoundSlot picks the current tab, and
 * CardToCompoundSlot then fills that tab's slot, so the tab must be chosen first.
 * CardCompoundStart fuses the two slotted cards, removes them from the inventory, shows the result
 * through resultViewer, adds and saves the new card, and clears both slot ids. OnTouchCancelButton
 * empties one slot and rebuilds the level limits from the card left in the other slot.
 */
using UnityEngine;
using Scaleform.GFx;

public class CardCompViewer : MonoBehaviour
{
	#region Constants
	private const uint NoneID = 0;
	#endregion
	public CardResultViewer resultViewer;
	public Clip_InvenCardBasePlate invenCardBasePlate;
	public enum Select_Tab
	{
		Main  =0,
		Sub
	};
	/// <summary>
	/// Tab that the next CardToCompoundSlot call fills; its int value (Main 0, Sub 1) is also the
	/// index into slots.
	/// </summary>
	private Select_Tab selectTab = Select_Tab.Main;

	private uint m_mainSlotID = NoneID;

	public uint mainSlotID
	{
		get {return m_mainSlotID;}
		set {m_mainSlotID = value;}
	}

	private uint m_subSlotID = NoneID;

	public uint subSlotID
	{
		get {return m_subSlotID;}
		set {m_subSlotID = value;}
	}

	/// <summary>
	/// Slot clips, indexed by (int)Select_Tab, so the length of 2 matches the two tabs.
	/// </summary>
	private Clip_FrontfaceCard[] slots = new Clip_FrontfaceCard[2];
	
	/// <summary>
	/// Returns false and changes nothing when the requested slot already holds a card. Otherwise it
	/// makes that slot the current tab and swaps the compound view for the empty inventory base, so
	/// a card can be picked.
	/// </summary>
	public bool SetSelectCompoundSlot(Select_Tab tab)
	{
		if(tab == Select_Tab.Main && mainSlotID != NoneID)
		{
			return false;
		}
		if(tab == Select_Tab.Sub && subSlotID != NoneID)
		{
			return false;
		}
		
		selectTab = tab;

		UI_Scene_SpecialUpgrade scene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
		scene.valueDictionary["EmptyInvenCompBase"].visible = true;
		scene.valueDictionary["CompoundView"].visible = false;

		return true;
	}
	
	public void Reset()
	{
	}

	/// <summary>
	/// Returns an empty string when the chosen slot is empty.
	/// </summary>
	public string GetCardInfoLog(Select_Tab tab){
		string ret		= string.Empty;

		switch( tab ) {
		case Select_Tab.Main :
			if( mainSlotID != NoneID ) {
				ret = CardSystemManager.GetInstance.GetCardFromInventory_ID(mainSlotID).GetCardLogInfo();
			}
			break;
		case Select_Tab.Sub :
			if( subSlotID != NoneID ) {
				ret = CardSystemManager.GetInstance.GetCardFromInventory_ID(subSlotID).GetCardLogInfo();
			}
			break;
		}

		return ret;
	}

	public void CardCompoundStart()
	{
		// Logs and returns when either slot is still empty.
		if(m_mainSlotID == NoneID || m_subSlotID == NoneID) {
			Debug.Log("CardCompoundStart() : m_mainSlotID-" + m_mainSlotID + " m_subSlotID-" + m_subSlotID);
			return;
		}
		// make and register to inventory compose card;
		CardBase mainSlotCard = CardSystemManager.GetInstance.GetCardFromInventory_ID(m_mainSlotID);
		CardBase subSlotCard = CardSystemManager.GetInstance.GetCardFromInventory_ID(m_subSlotID);
		if(mainSlotCard == null || subSlotCard == null) {
			Debug.Log("CardCompoundStart() : mainSlotCard-" + mainSlotCard + " subSlotCard-" + subSlotCard);
			return;
		}
		
		CardBase reinforceCard;
		if(CardGenerator.FortifyCards(mainSlotCard, subSlotCard, out reinforceCard))
		{
			// Set only when the result's level exceeds the main card's: a level 2 main card
			// becoming level 3 plays the animation, an unchanged level does not.
			bool enableCompoundAni = false;
			if(mainSlotCard.CardLevel < reinforceCard.CardLevel)
			{
				enableCompoundAni = true;
			}

			ActiveCompoundButton( false );
			FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_COMPOSE_CARDS, new string[2] {"Composed_Card", reinforceCard.GetCardLogInfo()});

			// for gms
			GameContext context = GameContext.GetInstance;
			// The GMS counts for both consumed cards are read while the cards are still in the
			// inventory. The last argument is -1 for them and 1 for the result card below, whose
			// count is taken before AddCardOnInventory.
			context.gameData.GMS_AddData(103, mainSlotCard.GetCardGMSUniqueID(), CardSystemManager.GetInstance.GetNumberofMatchedCardType(mainSlotCard.GetCardGMSUniqueID()), -1);
			context.gameData.GMS_AddData(103, subSlotCard.GetCardGMSUniqueID(), CardSystemManager.GetInstance.GetNumberofMatchedCardType(subSlotCard.GetCardGMSUniqueID()), -1);
			
			//delete inven clip card
			invenCardBasePlate.DeleteClipCard(mainSlotCard.cardID);
			invenCardBasePlate.DeleteClipCard(subSlotCard.cardID);

			context.gameData.GMS_AddData(103, reinforceCard.GetCardGMSUniqueID(), CardSystemManager.GetInstance.GetNumberofMatchedCardType(reinforceCard.GetCardGMSUniqueID()), 1);

			//remove inven card
			CardSystemManager.GetInstance.RemoveCardOnInventory(mainSlotCard);
			CardSystemManager.GetInstance.RemoveCardOnInventory(subSlotCard);

			UI_Scene_SpecialUpgrade specialUpgradeScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
			specialUpgradeScene.valueDictionary["EmptyCompResultBase"].visible = true;
			specialUpgradeScene.valueDictionary["InfomationTxt"].SetText( GameContext.GetInstance.localizedStringData.GetString (UI_Scene_SpecialUpgrade.DECISIONMSG));

			resultViewer.MakeResultCardClip("EmptyCompResultBase", reinforceCard, Clip_FrontfaceCard.CARDBASESTATE.CARD_COMPRESULT_VIEW);
			specialUpgradeScene.PlayCardCompoundResultAni(enableCompoundAni);
			Debug.Log("Card Composed");

			//add card to inven
			CardSystemManager.GetInstance.AddCardOnInventory(reinforceCard);
			CardSystemManager.GetInstance.SaveShop();
			GameContext.GetInstance.gameData.SaveSpecialUpgradeInfo();

			// Clearing both slots makes EnableCompound report false until two new cards are
			// slotted.
			m_subSlotID = m_mainSlotID = NoneID;
		}
	}
	
	public void ShowDecisionBtn()
	{
		if(resultViewer != null)
		{
			resultViewer.VisibleDecisionButton(true);
		}
	}

	/// <summary>
	/// The inventory clip is marked Upgrade, the other clips are limited by level against this
	/// card, and a new slot clip showing a clone of the card is placed at the current tab's card
	/// point. Nothing happens when the id is not in the inventory.
	/// </summary>
	public void CardToCompoundSlot(uint cardId)
	{
		CardBase card = CardSystemManager.GetInstance.GetCardFromInventory_ID(cardId);
		if (card == null)
			return;

		Clip_FrontfaceCard cardClip = card.m_clipCard as Clip_FrontfaceCard;
		cardClip.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.Upgrade);

		// This runs after the card's own clip is set to Upgrade, so the loop skips that clip and
		// leaves it marked.
		SetCardsState_DontSelect(card.CardLevel, selectTab);

		GameObject obj = Instantiate(Resources.Load("CardClip_ViewSlotCard")) as GameObject;

		Clip_FrontfaceCard scClip = obj.GetComponent<Clip_FrontfaceCard>();
		scClip.scaleRate = 100f;
		
		if(selectTab == Select_Tab.Main)
		{
			m_mainSlotID = cardId;
			scClip.parentClipName = "main_card_point";
		}
		else if(selectTab == Select_Tab.Sub)
		{
			m_subSlotID = cardId;
			scClip.parentClipName = "sub_card_point";
		}
		CardBase new_card = CardBase.CloneCard(card);
		
		scClip.SetCardBase(new_card);
		scClip.SetCardIdx(new_card.cardID );
		scClip.SetCardBaseState(Clip_FrontfaceCard.CARDBASESTATE.COMP_SLOT_VIEW);
		
		//let's clip view
		slots[(int)selectTab] = scClip;
		
		VisibleCancelBtn(selectTab, true);
		
		//if sub slot is set, Active Compound Button
		if(EnableCompound())
		{
			ActiveCompoundButton(true);
		}
	}

	/// <summary>
	/// Resets inventory clips to NonSelect, then marks DontSelect the cards above baseCardLV for
	/// the Main tab or below it for the Sub tab. With base level 3, a level 4 card is blocked in
	/// Main and a level 2 card in Sub. Cards at MAX_CARDLV, cards without a clip and clips already
	/// in Upgrade keep their state.
	/// </summary>
	private void SetCardsState_DontSelect(int baseCardLV, Select_Tab tab)
	{
		CardBase[] cards = CardSystemManager.GetInstance.GetCardsFromInventory();

		foreach (CardBase card in cards)
		{
			if(card.CardLevel == CardConsts.MAX_CARDLV)
			{
				continue;
			}

			if(card.m_clipCard == null)
			{
				continue;
			}

			Clip_FrontfaceCard cardClip = card.m_clipCard as Clip_FrontfaceCard;

			if(cardClip.GetCardSelectState() == Clip_FrontfaceCard.CARD_SELECTSTATE.Upgrade)
			{
				continue;
			}

			cardClip.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.NonSelect);

			if(tab == Select_Tab.Main)
			{
				if(card.CardLevel > baseCardLV)
				{
					cardClip = card.m_clipCard as Clip_FrontfaceCard;
					cardClip.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.DontSelect);
				}
			}
			else
			{
				if(card.CardLevel < baseCardLV)
				{
					cardClip = card.m_clipCard as Clip_FrontfaceCard;
					cardClip.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.DontSelect);
				}
			}
			
		}
	}
	
	private void VisibleCancelBtn(Select_Tab tab, bool visible)
	{
		UI_Scene_SpecialUpgrade scene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;

		Scaleform.GFx.Value cancelBtnClip;
		if(tab == Select_Tab.Main)
		{
			cancelBtnClip = scene.valueDictionary["CompoundView"].GetMember("main_Xbtn");
		}
		else
		{
			cancelBtnClip = scene.valueDictionary["CompoundView"].GetMember("sub_Xbtn");
		}
		
		cancelBtnClip.visible = visible;
	}
	
	/// <summary>
	/// Returns the id that was in the slot, or NoneID when that id no longer resolves to an
	/// inventory card; in that case the slot id is left unchanged. The compound button is turned
	/// off in every case.
	/// </summary>
	public uint OnTouchCancelButton(Select_Tab tab)
	{
		uint retCardID = NoneID;
		VisibleCancelBtn(tab, false);

		Clip_FrontfaceCard cardClip = null;
		uint targetID = (tab==Select_Tab.Main)?m_mainSlotID:m_subSlotID;
		CardBase card = CardSystemManager.GetInstance.GetCardFromInventory_ID(targetID);
		if(card != null)
		{
			cardClip = card.m_clipCard as Clip_FrontfaceCard;
			retCardID = targetID;
			
			if(tab == Select_Tab.Main)
				m_mainSlotID = NoneID;
			else
				m_subSlotID = NoneID;
		}

		if(cardClip != null)
		{
			cardClip.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.NonSelect);
			// The other slot's id. If that slot is empty, no card is found and the limits are left
			// as they are.
			uint ct_targetID = (tab==Select_Tab.Main)?m_subSlotID:m_mainSlotID;
			Select_Tab otherTab = (tab==Select_Tab.Main)?Select_Tab.Sub:Select_Tab.Main;
			CardBase ct_card = CardSystemManager.GetInstance.GetCardFromInventory_ID(ct_targetID);
			if(ct_card != null)
			{
				SetCardsState_DontSelect(ct_card.CardLevel, otherTab);
			}

		}

		ActiveCompoundButton(false);

		// A slot never filled, or already cleared, has no clip left to destroy.
		if(slots[(int)tab] != null)
			DestroyObject(slots[(int)tab].gameObject);
		
		return retCardID;
	}
	
	private bool EnableCompound()
	{
		return mainSlotID != NoneID && subSlotID != NoneID;
	}
	
	/// <summary>
	/// When both slots are empty, this also reapplies the Main tab limits with base level 4, so
	/// inventory cards above level 4 become DontSelect.
	/// </summary>
	public bool IsCompoundSlotEmpty()
	{
		bool isEmpty = (mainSlotID == NoneID && subSlotID == NoneID);
		if(isEmpty)
			SetCardsState_DontSelect(4, Select_Tab.Main);
			
		return isEmpty;
	}
	
	/// <summary>
	/// Each call also sets InfomationTxt to localized string 3070. An active button plays from
	/// frame 2, and an inactive one stops on frame 1.
	/// </summary>
	public void ActiveCompoundButton(bool active)
	{
		UI_Scene_SpecialUpgrade scene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
		
		Scaleform.GFx.Value btnClip = scene.valueDictionary["CompoundView"].GetMember("cardcompound");
		scene.valueDictionary["InfomationTxt"].SetText( GameContext.GetInstance.localizedStringData.GetString (3070));

		if(active)
			btnClip.GotoAndPlay(2);
		else
			btnClip.GotoAndStop(1);
	}
	
	public void DisplayPrevBaseClip()
	{
		UI_Scene_SpecialUpgrade scene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
		scene.valueDictionary["CompoundView"].visible = true;
	}
}
