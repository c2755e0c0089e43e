using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The equip slots: CardConsts.MAX_CARDSLOT positions, of which the first
/// CardEquipSlotViewer.openedSlotCnt are opened. A slot holds the inventory's own card object; an
/// equipped card has IsCardEquip set, and no two equipped cards are of the same kind
/// (CardBase.IsCardSameType).
/// </summary>
public class CardSlot : ICloneable
{
	private CardBase[] slots = new CardBase[CardConsts.MAX_CARDSLOT];

	public CardSlot()
	{
	}

	public static implicit operator bool(CardSlot o)
	{
		return o != null;
	}

	private int OpenedSlotCnt
	{
		get { return Math.Min(CardEquipSlotViewer.openedSlotCnt, slots.Length); }
	}

	/// <summary>
	/// False for null and for a card of the same kind as a card already equipped (the card itself
	/// included).
	/// </summary>
	public bool IsCardEquppable(CardBase card)
	{
		if (card == null)
		{
			return false;
		}
		foreach (CardBase equipped in slots)
		{
			if (equipped != null && card.IsCardSameType(equipped))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Indexes of the opened slots that hold no card, lowest first.
	/// </summary>
	public int[] GetEmptySlotNumbers()
	{
		List<int> empty = new List<int>();
		for (int i = 0; i < OpenedSlotCnt; i++)
		{
			if (slots[i] == null)
			{
				empty.Add(i);
			}
		}
		return empty.ToArray();
	}

	/// <summary>
	/// The equipped cards in slot order, without empty slots.
	/// </summary>
	public CardBase[] GetCards()
	{
		List<CardBase> cards = new List<CardBase>();
		foreach (CardBase card in slots)
		{
			if (card != null)
			{
				cards.Add(card);
			}
		}
		return cards.ToArray();
	}

	/// <summary>
	/// All MAX_CARDSLOT positions, null where a slot is empty; the array index is the slot index.
	/// </summary>
	public CardBase[] GetCards_includeNULL()
	{
		return (CardBase[])slots.Clone();
	}

	public CardBase GetCardFromSlot(int slotNumber)
	{
		return slots[slotNumber];
	}

	public bool IsSlotEmpty(int slotNumber)
	{
		return slots[slotNumber] == null;
	}

	/// <summary>
	/// Puts the card into the slot in place of the card there and returns that card, unequipped.
	/// </summary>
	public CardBase SwapCardFromSlot(int slotNumber, CardBase card)
	{
		CardBase old = slots[slotNumber];
		if (old != null)
		{
			old.IsCardEquip = false;
		}
		slots[slotNumber] = card;
		if (card != null)
		{
			card.IsCardEquip = true;
		}
		return old;
	}

	/// <summary>
	/// Replaces all slots with the given cards by position (as far as MAX_CARDSLOT); the cards put
	/// in are marked equipped.
	/// </summary>
	public void SetCards(CardBase[] cards)
	{
		ClearSlot();
		for (int i = 0; i < cards.Length && i < slots.Length; i++)
		{
			slots[i] = cards[i];
			if (cards[i] != null)
			{
				cards[i].IsCardEquip = true;
			}
		}
	}

	/// <summary>
	/// Empties every slot and unequips the cards that were there.
	/// </summary>
	public void ClearSlot()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] != null)
			{
				slots[i].IsCardEquip = false;
				slots[i] = null;
			}
		}
	}

	/// <summary>
	/// Equips the card into that slot if the slot is opened and empty and the card is equippable.
	/// </summary>
	public bool EquipCardOnSlot(int slotNumber, CardBase card)
	{
		if (slotNumber >= OpenedSlotCnt || slots[slotNumber] != null || !IsCardEquppable(card))
		{
			return false;
		}
		slots[slotNumber] = card;
		card.IsCardEquip = true;
		return true;
	}

	/// <summary>
	/// Equips the card into the first empty opened slot and returns its index; -1 when no opened
	/// slot is empty or the card is not equippable.
	/// </summary>
	public int EquipCardOnSlot(CardBase card)
	{
		int[] empty = GetEmptySlotNumbers();
		if (empty.Length == 0 || !EquipCardOnSlot(empty[0], card))
		{
			return -1;
		}
		return empty[0];
	}

	/// <summary>
	/// Empties the slot and returns its card, unequipped; null when the slot was empty.
	/// </summary>
	public CardBase UpequipCardOnSlot(int slotNumber)
	{
		CardBase card = slots[slotNumber];
		slots[slotNumber] = null;
		if (card != null)
		{
			card.IsCardEquip = false;
		}
		return card;
	}

	/// <summary>
	/// One line a slot: "Slot[n] : " and the card's text, or "Empty".
	/// </summary>
	public string GetInfoString()
	{
		StringBuilder info = new StringBuilder(256);
		for (int i = 0; i < slots.Length; i++)
		{
			info.Append("Slot[");
			info.Append(i + 1);
			info.Append("] : ");
			info.Append(slots[i] == null ? "Empty" : slots[i].ToString());
			info.Append("\n");
		}
		return info.ToString();
	}

	/// <summary>
	/// A new slot set with its own array. The card objects are shared, not copied, as in
	/// CardInventory.Clone, so they stay the inventory's cards.
	/// </summary>
	public object Clone()
	{
		CardSlot cardSlot = new CardSlot();
		cardSlot.slots = (CardBase[])slots.Clone();
		return cardSlot;
	}
}
