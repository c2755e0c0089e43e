using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's cards, up to CardConsts.MAX_INVENTORYSLOT, kept in order without gaps. Equipped
/// cards stay in the inventory; CardSlot holds the same card objects.
/// </summary>
public class CardInventory : ICloneable
{
	private List<CardBase> cards = new List<CardBase>(CardConsts.MAX_INVENTORYSLOT);

	public CardInventory()
	{
	}

	public static implicit operator bool(CardInventory o)
	{
		return o != null;
	}

	public int Count
	{
		get { return cards.Count; }
	}

	/// <summary>
	/// True while one more card fits.
	/// </summary>
	public bool IsAddAble
	{
		get { return cards.Count < CardConsts.MAX_INVENTORYSLOT; }
	}

	public bool IsAddAbleRange(int count)
	{
		return cards.Count + count <= CardConsts.MAX_INVENTORYSLOT;
	}

	public CardBase GetCard(int index)
	{
		return cards[index];
	}

	/// <summary>
	/// The card whose cardID is the given id, or null.
	/// </summary>
	public CardBase GetCardFromId(uint cardID)
	{
		return cards.Find(card => card.cardID == cardID);
	}

	/// <summary>
	/// A new array of the cards in inventory order; it holds no nulls.
	/// </summary>
	public CardBase[] GetCards()
	{
		return cards.ToArray();
	}

	/// <summary>
	/// Returns the index of the added card, or -1 when the card is null or the inventory is full.
	/// </summary>
	public int AddCard(CardBase card)
	{
		if (card == null || !IsAddAble)
		{
			return -1;
		}
		cards.Add(card);
		return cards.Count - 1;
	}

	/// <summary>
	/// Adds all the cards or none: returns the number added, or -1 when they do not all fit.
	/// </summary>
	public int AddCards(CardBase[] newCards)
	{
		if (!IsAddAbleRange(newCards.Length))
		{
			return -1;
		}
		int added = 0;
		foreach (CardBase card in newCards)
		{
			if (AddCard(card) >= 0)
			{
				added++;
			}
		}
		return added;
	}

	public void RemoveCard(int index)
	{
		cards.RemoveAt(index);
	}

	/// <summary>
	/// Removes this very card object.
	/// </summary>
	public void RemoveCard(CardBase card)
	{
		cards.Remove(card);
	}

	/// <summary>
	/// Removes the inventory card whose cardID equals the given card's, so a clone finds its
	/// original.
	/// </summary>
	public void RemoveCardByUid(CardBase card)
	{
		int index = cards.FindIndex(c => c.cardID == card.cardID);
		if (index >= 0)
		{
			cards.RemoveAt(index);
		}
	}

	/// <summary>
	/// Puts the card at the index in place of the card there.
	/// </summary>
	public void SwapCard(int index, CardBase card)
	{
		cards[index] = card;
	}

	/// <summary>
	/// Replaces the whole content with the given cards, as far as they fit.
	/// </summary>
	public void SetCards(CardBase[] newCards)
	{
		cards.Clear();
		foreach (CardBase card in newCards)
		{
			AddCard(card);
		}
	}

	public void Clear()
	{
		cards.Clear();
	}

	/// <summary>
	/// SORT_LEVEL_DESCEND: highest level first; cards of equal level keep their order.
	/// </summary>
	public void Sort(CardSortOption sortOption)
	{
		switch (sortOption)
		{
			case CardSortOption.SORT_LEVEL_DESCEND:
				cards = cards.OrderByDescending(card => card.CardLevel).ToList();
				break;
		}
	}

	/// <summary>
	/// Number of cards whose GetCardGMSUniqueID() is the given id.
	/// </summary>
	public int NumberofMatchedCardType(int gmsUniqueId)
	{
		return cards.Count(card => card.GetCardGMSUniqueID() == gmsUniqueId);
	}

	/// <summary>
	/// A new inventory with its own card list. The card objects are shared, not copied, so the
	/// cards of a cloned CardSlot stay the very cards of this inventory (equip flag, cardID).
	/// </summary>
	public object Clone()
	{
		CardInventory inventory = new CardInventory();
		inventory.cards = new List<CardBase>(cards);
		return inventory;
	}

	#region OnGUI test harness (CardTest_GUIVer)
	public void DrawCardInventory_Temp()
	{
		throw new NotImplementedException();
	}

	public bool IsFortyfying
	{
		get { throw new NotImplementedException(); }
	}

	public CardBase GetSelected()
	{
		throw new NotImplementedException();
	}

	public void EquipSelectedProcess()
	{
		throw new NotImplementedException();
	}

	public void MoveCenterIndex(int delta)
	{
		throw new NotImplementedException();
	}
	#endregion
}
