using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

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
	private const int DRAWN_CARD_CNT = 5;
	private int centerIndex;
	private int selectedIndex = -1;

	/// <summary>
	/// Draws the cards around the centre index as buttons; a pressed card becomes the selected one.
	/// </summary>
	public void DrawCardInventory_Temp()
	{
		float width = Screen.width * 0.1f;
		for (int i = 0; i < DRAWN_CARD_CNT; i++)
		{
			int index = centerIndex - DRAWN_CARD_CNT / 2 + i;
			if (index < 0 || index >= cards.Count)
				continue;
			string label = (index == selectedIndex ? "Selected\n" : "") + cards[index].ToString();
			if (GUI.Button(new Rect(Screen.width * 0.25f + width * i, Screen.height * 0.4f, width, Screen.height * 0.3f), label))
				selectedIndex = index;
		}
	}

	/// <summary>
	/// The inventory has no fortify mode of its own, so it is never fortifying.
	/// </summary>
	public bool IsFortyfying
	{
		get { return false; }
	}

	public CardBase GetSelected()
	{
		return selectedIndex >= 0 && selectedIndex < cards.Count ? cards[selectedIndex] : null;
	}

	/// <summary>
	/// Once the selected card is equipped, nothing is selected.
	/// </summary>
	public void EquipSelectedProcess()
	{
		selectedIndex = -1;
	}

	public void MoveCenterIndex(int delta)
	{
		centerIndex = Math.Max(0, Math.Min(centerIndex + delta, cards.Count - 1));
	}
	#endregion
}
