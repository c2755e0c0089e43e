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

	/// <summary>
	/// The number Flash passes back as cardIdx: a card id, or a slot index on the equip slots.
	/// </summary>
	public void SetCardIdx(uint cardIdx)
	{
		throw new System.NotImplementedException();
	}

	public void SetCardBaseState(CARDBASESTATE state)
	{
		throw new System.NotImplementedException();
	}

	public void SetCardSelectState(CARD_SELECTSTATE state)
	{
		throw new System.NotImplementedException();
	}

	public CARD_SELECTSTATE GetCardSelectState()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Writes the card's description into a Flash text field.
	/// </summary>
	public static void SetFrontCardInfo(Value textField, CardBase card, bool flag)
	{
		throw new System.NotImplementedException();
	}
}
