using Scaleform.GFx;

/// <summary>
/// The equip/unequip info popup of the card equip tab ("equipInfor_pop" of "card_equip1"): the
/// card's face and description, and a confirm button (equipInforBTN) that equips a card from the
/// inventory or unequips a card from a slot.
/// </summary>
public class EquipDecisionView
{
	public enum DecisionShow
	{
		INFO_EQUIP,
		INFO_UNEQUIP
	}

	private UI_Scene_SpecialUpgrade scene;

	public EquipDecisionView(UI_Scene_SpecialUpgrade scene)
	{
		this.scene = scene;
	}

	/// <summary>
	/// What the popup offers: INFO_EQUIP for a card from the inventory, INFO_UNEQUIP for a card in
	/// a slot.
	/// </summary>
	public DecisionShow ds { get; private set; }

	private Value Popup
	{
		get { return scene.valueDictionary[UI_Scene_SpecialUpgrade.ROOT].GetMember("card_equip1").GetMember("equipInfor_pop"); }
	}

	public bool visible
	{
		set { Popup.visible = value; }
	}

	/// <summary>
	/// Shows the card's face and the confirm button's frame: 1 equip, 2 unequip.
	/// </summary>
	public void SetEquipCardFrontInfo(CardBase card, bool fromInventory)
	{
		ds = fromInventory ? DecisionShow.INFO_EQUIP : DecisionShow.INFO_UNEQUIP;

		Value popup = Popup;
		Value returnValue = new Value();
		Value[] args = new Value[] {
			new Value(card.GetCardTypeNumber(), popup.MovieId),
			new Value(card.CardLevel, popup.MovieId)
		};
		popup.GetMember("frontcard").Invoke("SetCardInfo", args, ref returnValue);
		popup.GetMember("equipInforBTN").GotoAndStop(fromInventory ? 1 : 2);
	}

	public void SetEquipCardEffectInfo(CardBase card)
	{
		Clip_FrontfaceCard.SetFrontCardInfo(Popup.GetMember("equipInfor_t"), card, false);
	}

	public void Unload()
	{
		scene = null;
	}
}
