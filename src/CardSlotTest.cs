/*
 * Builds a card slot filled with random-level cards and hands it out through GetSlot, which calls
 * Init on first use when no slot exists yet.
 */
using System;
public static class CardSlotTest
{
    static private CardSlot slot = null;

    static public void Init()
    {
        slot = new CardSlot();
        bool equip = true;
        int slotNum = 0;

        while (equip)
        {
            // Each card's level is drawn uniformly from MIN_CARDLV to MAX_CARDLV inclusive,
            // because the int Range excludes its upper bound; slotNum advances only when the equip
            // succeeds, so a failed equip draws a new card for the same slot.
            if ((slot.IsSlotEmpty(slotNum) == true) && (slot.EquipCardOnSlot(slotNum, CardGenerator.CreateLevelFixedCardRandomly(UnityEngine.Random.Range(CardConsts.MIN_CARDLV, CardConsts.MAX_CARDLV + 1))) == true))
            {
                slotNum++;
                if (slotNum == CardConsts.MAX_CARDSLOT)
                {
                    break;
                }
            }
        }
    }

    static public CardSlot GetSlot()
    {
        if (slot == null)
        {
            Init();
        }
        return slot;
    }

}
