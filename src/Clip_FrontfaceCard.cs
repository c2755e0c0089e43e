using Scaleform.GFx;

/// <summary>
/// Face-up card clip (prefabs "CardClip_FrontfaceCard" and "CardClip_ViewSlotCard").
/// </summary>
public class Clip_FrontfaceCard : Clip_Card
{
	/// <summary>
	/// Where the card is shown; Flash sends the number back to
	/// UI_Scene_SpecialUpgrade.btn_FrontCard_clicked.
	/// </summary>
	public enum CARDBASESTATE
	{
		NONE,
		CARD_BUYRESULT_VIEW,
		EQUIP_BASE_VIEW,
		EQUIP_SLOT_VIEW,
		COMP_BASE_VIEW,
		COMP_SLOT_VIEW,
		CARD_COMPRESULT_VIEW,
		SELL_BASE_VIEW
	}

	public enum CARD_SELECTSTATE
	{
		NonSelect, Upgrade, Equip, DontSelect
	}

	/// <summary>
	/// Scale of the clip, in percent.
	/// </summary>
	public float scaleRate;

	private uint cardIdx;
	private CARDBASESTATE cardBaseState = CARDBASESTATE.NONE;
	private CARD_SELECTSTATE selectState = CARD_SELECTSTATE.NonSelect;

	/// <summary>
	/// The number Flash passes back as cardIdx: a card id, or a slot index on the equip slots.
	/// </summary>
	public void SetCardIdx(uint cardIdx)
	{
		this.cardIdx = cardIdx;
	}

	public void SetCardBaseState(CARDBASESTATE state)
	{
		cardBaseState = state;
	}

	/// <summary>
	/// Keeps the state, Equip for an equipped card, and shows it on the clip once the clip is bound.
	/// </summary>
	public void SetCardSelectState(CARD_SELECTSTATE state)
	{
		selectState = m_cardBase.IsCardEquip ? CARD_SELECTSTATE.Equip : state;
		if (flashclip != null)
			InvokeSelectState();
	}

	public CARD_SELECTSTATE GetCardSelectState()
	{
		return selectState;
	}

	/// <summary>
	/// Flash gets the number it sends back on a tap (cardIdx with the base state), the face (the
	/// card's type number and level) and the select state.
	/// </summary>
	protected override void InvokeCardInfo()
	{
		Value returnValue = new Value();
		Value[] args = new Value[] {
			new Value(cardIdx, flashclip.MovieId),
			new Value((uint)cardBaseState, flashclip.MovieId),
			new Value(m_cardBase.GetCardTypeNumber(), flashclip.MovieId),
			new Value(m_cardBase.CardLevel, flashclip.MovieId)
		};
		flashclip.Invoke("SetCardInfo", args, ref returnValue);
		InvokeSelectState();
	}

	private void InvokeSelectState()
	{
		Value returnValue = new Value();
		flashclip.Invoke("SetSelectState", new Value[] { new Value((int)selectState, flashclip.MovieId) }, ref returnValue);
	}

	/// <summary>
	/// Writes the card's description into a Flash text field.
	/// </summary>
	public static void SetFrontCardInfo(Value textField, CardBase card, bool flag)
	{
		textField.SetText(card.ToString());
	}
}
