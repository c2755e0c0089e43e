using Scaleform.GFx;

/// <summary>
/// The inventory cards of the equip, compound and sell tabs (prefabs
/// "CardClip_InvenBase{Equip,Comp,Sell}Plate").
/// </summary>
public class Clip_InvenCardBasePlate : Clip_CardBasePlate
{
	/// <summary>
	/// Sell price of the card selected on the sell tab.
	/// </summary>
	public int selectSellCardPrice;

	public void SetSlotPointClip(Value cardEquipRoot)
	{
		throw new System.NotImplementedException();
	}

	public void ClearSlotViewCards()
	{
		throw new System.NotImplementedException();
	}

	public void SetInvenCards(CardBase[] cards, Clip_FrontfaceCard.CARDBASESTATE state)
	{
		throw new System.NotImplementedException();
	}

	public static bool IsCardSelectable(uint cardId)
	{
		throw new System.NotImplementedException();
	}

	public void OnClicked_FrontCard(uint cardBaseState, uint cardIdx)
	{
		throw new System.NotImplementedException();
	}

	public void DisplaySelectSellCardCrystal(bool display)
	{
		throw new System.NotImplementedException();
	}

	public bool IsSelectedSellCard()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Sells the selected card; true on success.
	/// </summary>
	public bool SellCard()
	{
		throw new System.NotImplementedException();
	}
}
