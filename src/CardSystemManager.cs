/*
 * Runs the card shop session: it buys card packages with crystals, creates cards by weighted or
 * fixed level, merges cards to raise their level, and forwards slot and inventory operations.
 * StartShop borrows the inventory and slot from a user pocket and gives every inventory card a
 * fresh id; SaveShop and CloseShop write them back into game data, and CloseShop then clears both
 * references through Reset. Most slot and inventory wrappers check the borrowed object first and
 * return null, false or -1 when it is missing. Card ids come from GUID bytes, stepped up until no
 * inventory card uses them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
using System.Text;
using System.Linq;

public class CardSystemManager
{
    /// <summary>
    /// Selects which weighted level table CreateRandomCard uses; each name gives the range of
    /// levels that table can produce.
    /// </summary>
    public enum CARD_CREATION_FLAG
    {
        LV1TOLV5 = 0,
        LV2TOLV5 = 1,
        LV3TOLV5 = 2
    }

    /// <summary>
    /// Borrowed from the pocket in StartShop and cleared by Reset, so between CloseShop and the
    /// next StartShop both are null.
    /// </summary>
    private CardInventory inventory;
    private CardSlot cardSlot;
    private bool shopOpened = false;

    /// <summary>
    /// Written only by FortifyCardOnInventory, holding the last pair it looked up from the
    /// inventory.
    /// </summary>
    private CardBase baseCard, catalCard;

    private CardSystemManager() { }

    public static CardSystemManager GetInstance
    {
        get { return Singleton<CardSystemManager>.GetInstance; }
    }

    public bool ShopOpened
    {
        get { return shopOpened; }
    }

    #region PURCHASE
    /// <summary>
    /// A price equal to the current crystal count is allowed, and a price of zero or less always
    /// passes.
    /// </summary>
    public bool IsAbleToPurchase(int price)
    {
        return GameContext.GetInstance.gameData.GetUserCrystal >= price;
    }

    public CardSystemMsg AddLevelFixedCardPackages(int level, int num, int price)
    {
        if (IsAbleToPurchase(price) == true)
        {
            // Crystals are deducted by passing the negated price before the cards are added; when
            // the check fails, neither crystals nor inventory change.
            GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_PURCHASE, -price);
            CardBase[] cards = CardGenerator.CreateCardPackage(level, num);
            inventory.AddCards(cards);
            return CardSystemMsg.Success;
        }
        return CardSystemMsg.PriceIsNotEnough;
    }

    public CardSystemMsg AddRandomLevelCardPackages(int maxLevel, int num, int price)
    {
        if (IsAbleToPurchase(price) == true)
        {
            GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_PURCHASE, -price);
            // The package is built by CardGenerator, not by this class's own
            // CreateForifiedPackage.
            CardBase[] cards = CardGenerator.CreateForifiedPackage(maxLevel, num);
            inventory.AddCards(cards);
            return CardSystemMsg.Success;
        }
        return CardSystemMsg.PriceIsNotEnough;
    }

    /// <summary>
    /// Cards are made with CreateLevelFixedCardRandomly only, so they get no sell price or id, and
    /// every entry is null when the level is out of range.
    /// </summary>
    public CardBase[] CreateFixedCardPackages(int level, int num)
    {
        CardBase[] cardPackage = new CardBase[num];

        for (int i = 0; i < num; ++i)
        {
            cardPackage[i] = CreateLevelFixedCardRandomly(level);
        }

        return cardPackage;
    }

    public CardBase[] CreateRandomLVCard(int num, int minLV, int maxLV)
    {
        CardBase[] cards = new CardBase[num];
        for(int i=0; i<num; i++)
        {
            // The int Range excludes its maximum, so the +1 makes maxLV reachable; for example,
            // minLV 2 and maxLV 4 give levels 2, 3 or 4.
            cards[i] = CreateLevelFixedCardRandomly(UnityEngine.Random.Range(minLV, maxLV+1));

            if (!ComponentSwitch.c2sHub)
            {
                // Without the hub, the price doubles per level, so a level 3 card sells for 8;
                // with the hub, it is looked up in the generator's table by level.
                cards[i].sellPrice = (int)Mathf.Pow(2, cards[i].CardLevel);
            }
            else
            {
                cards[i].sellPrice = CardGenerator.sellPrices[cards[i].CardLevel];
            }

            // Ids are checked only against cards already in the inventory, not against earlier
            // cards in this array.
            cards[i].cardID = GetUniqueRandomNumber();
        }
        return cards;
    }

    /// <summary>
    /// An unknown flag value returns null.
    /// </summary>
    public CardBase CreateRandomCard(CARD_CREATION_FLAG flag)
    {
        switch (flag)
        {
            case CARD_CREATION_FLAG.LV1TOLV5:
                return CreateRandomCardLv1ToLv5();
            case CARD_CREATION_FLAG.LV2TOLV5:
                return CreateRandomCardLv2ToLv5();
            case CARD_CREATION_FLAG.LV3TOLV5:
                return CreateRandomCardLv3ToLv5();
            default:
                return null;
        }
    }

    /// <summary>
    /// Picks a level by cumulative weight: a roll from 0 to 100 is compared with running sums of
    /// the table. For example, a roll of 90 passes 46.2 and 83.3 and lands under 95.8, so i is 2
    /// and the card is level 3.
    /// </summary>
    private CardBase CreateRandomCardLv1ToLv5()
    {
        float[] ratio = new float[] { 46.2f, 37.1f, 12.5f, 2.9f, 1.3f };

        float rand = UnityEngine.Random.Range(0f, 100f);
        float tmpCal = 0;
        for (int i = 0; i < 5; ++i)
        {
            tmpCal += ratio[i];
            // The strict comparison means an entry with zero weight adds nothing to the sum and
            // can never be chosen.
            if ((tmpCal - rand) > 0)
            {
                // The type is drawn separately from the level, so type and level are independent.
                CardType cardType = GenerateCardType();
                CardBase cardBase = null;
                switch (cardType)
                {
                    case CardType.CoreShield:
                        cardBase = new CoreCard(i + 1);
                        break;
                    case CardType.Ether:
                        cardBase = new EtherCard(i + 1);
                        break;
                    case CardType.NormalTower:
                        cardBase = new TowerCard(i + 1);
                        break;
                }

                // Sell price follows the same rule as in CreateRandomLVCard.
                if (!ComponentSwitch.c2sHub)
                {
                    cardBase.sellPrice = (int)Mathf.Pow(2, cardBase.CardLevel);
                }
                else
                {
                    cardBase.sellPrice = CardGenerator.sellPrices[cardBase.CardLevel];
                }

                return cardBase;
            }
        }
        return null;
    }

    /// <summary>
    /// Level 1 has zero weight and so is never produced; a roll of 60 passes 49.8 and lands under
    /// 87.5, which gives level 3.
    /// </summary>
    private CardBase CreateRandomCardLv2ToLv5()
    {
        float[] ratio = new float[] { 0f, 49.8f, 37.7f, 7.8f, 4.7f };

        float rand = UnityEngine.Random.Range(0f, 100f);
        float tmpCal = 0;
        for (int i = 0; i < 5; ++i)
        {
            tmpCal += ratio[i];
            if ((tmpCal - rand) > 0)
            {
                CardType cardType = GenerateCardType();
                CardBase cardBase = null;
                switch (cardType)
                {
                    case CardType.CoreShield:
                        cardBase = new CoreCard(i + 1);
                        break;
                    case CardType.Ether:
                        cardBase = new EtherCard(i + 1);
                        break;
                    case CardType.NormalTower:
                        cardBase = new TowerCard(i + 1);
                        break;
                }

                if (!ComponentSwitch.c2sHub)
                {
                    cardBase.sellPrice = (int)Mathf.Pow(2, cardBase.CardLevel);
                }
                else
                {
                    cardBase.sellPrice = CardGenerator.sellPrices[cardBase.CardLevel];
                }

                return cardBase;
            }
        }
        return null;
    }

    /// <summary>
    /// Only levels 3 to 5 can result; a roll of 50 passes 43.4 and lands under 82.5, which gives
    /// level 4.
    /// </summary>
    private CardBase CreateRandomCardLv3ToLv5()
    {
        float[] ratio = new float[] { 0f, 0f, 43.4f, 39.1f, 17.5f };

        float rand = UnityEngine.Random.Range(0f, 100f);
        float tmpCal = 0;
        for (int i = 0; i < 5; ++i)
        {
            tmpCal += ratio[i];
            if ((tmpCal - rand) > 0)
            {
                CardType cardType = GenerateCardType();
                CardBase cardBase = null;
                switch (cardType)
                {
                    case CardType.CoreShield:
                        cardBase = new CoreCard(i + 1);
                        break;
                    case CardType.Ether:
                        cardBase = new EtherCard(i + 1);
                        break;
                    case CardType.NormalTower:
                        cardBase = new TowerCard(i + 1);
                        break;
                }

                if (!ComponentSwitch.c2sHub)
                {
                    cardBase.sellPrice = (int)Mathf.Pow(2, cardBase.CardLevel);
                }
                else
                {
                    cardBase.sellPrice = CardGenerator.sellPrices[cardBase.CardLevel];
                }

                return cardBase;
            }
        }
        return null;
    }

    private CardType GenerateCardType()
    {
        // The int Range gives 1 to 21, so CoreShield comes only from 1 and Ether only from 2, each
        // 1 in 21, and NormalTower takes the other 19 in 21.
        int ret = UnityEngine.Random.Range(1, 22);

        if (ret < 2)
        {
            return CardType.CoreShield;
        }
        else if (ret < 3)
        {
            return CardType.Ether;
        }
        else
        {
            return CardType.NormalTower;
        }
    }
    
    /// <summary>
    /// Returns null for a level outside MIN_CARDLV to MAX_CARDLV; the card gets no sell price or id
    /// here.
    /// </summary>
    public CardBase CreateLevelFixedCardRandomly(int level)
    {
        if (level < CardConsts.MIN_CARDLV ||
            level > CardConsts.MAX_CARDLV)
        {
            return null;
        }

        CardType cardType = GenerateCardType();
        CardBase cardBase = null;

        switch (cardType)
        {
            case CardType.CoreShield:
                cardBase = new CoreCard(level);
                break;
            case CardType.Ether:
                cardBase = new EtherCard(level);
                break;
            case CardType.NormalTower:
                cardBase = new TowerCard(level);
                break;
        }

        return cardBase;
    }

    /// <summary>
    /// Starts with num * 2^(maxLevel - 1) minimum-level cards and merges neighbours for maxLevel
    /// - 1 rounds.
    /// </summary>
    public CardBase[] CreateForifiedPackage(int maxLevel, int num)
    {
        // With loopNum rounds of halving, 1 << loopNum starting cards per requested card leave num
        // cards at the end; for example, maxLevel 3 and num 2 start with 8 cards and go 8, 4, 2.
        int loopNum = maxLevel - 1;
        List<CardBase> cards = new List<CardBase>();

        for (int index = 0; index < num * (1 << loopNum); ++index)
        {
            cards.Add(CreateLevelFixedCardRandomly(CardConsts.MIN_CARDLV));
        }

        for (int i = 0; i < loopNum; ++i)
        {
            // Each round merges neighbour pairs and removes the second of each pair, so [a,b,c,d]
            // becomes [ab,cd]; with an odd count the last card passes through unmerged, so 5 cards
            // become 3.
            for (int j = 0; j + 1 < cards.Count; j++)
            {
                CardBase fortifiedCard;
                // On failure the base card stays at its old level, but the catalyst is still
                // removed, so the count halves either way.
                if (FortifyCards(cards[j], cards[j + 1], out fortifiedCard) == true)
                {
                    cards[j] = fortifiedCard;
                }
                cards.RemoveAt(j + 1);
            }
        }
        return cards.ToArray();
    }


    /// <summary>
    /// Merges two inventory cards by index. On success the base position gets a new random card one
    /// level higher and the catalyst is removed; on failure both cards are lost and null is
    /// returned.
    /// </summary>
    public CardBase FortifyCardOnInventory(int baseIndex, int catalIndex)
    {
        CardBase fortifiedCard = null;
        baseCard = inventory.GetCard(baseIndex);
        catalCard = inventory.GetCard(catalIndex);

        int difference = Mathf.Abs(catalCard.CardLevel - baseCard.CardLevel);
        // The exponent grows with the base level and with the level gap; for example, a level 2
        // base with a level 4 catalyst uses exponent 3 + 2 = 5.
        float calc = Mathf.Pow(CardConsts.fortifyChanceBase, (baseCard.CardLevel + 1) + difference);

        float rand = UnityEngine.Random.Range(0f, 1f);
        if (rand < calc)
        {
            int _level = (baseCard.CardLevel + 1);
            // The new level is capped, so merging a max-level base still yields a max-level card.
            _level = _level > CardConsts.MAX_CARDLV ? CardConsts.MAX_CARDLV : _level;

            fortifiedCard = CreateLevelFixedCardRandomly(_level);
            // The base is replaced by index before the catalyst is removed by reference, so the
            // base position is filled before removal shifts any index.
            inventory.SwapCard(baseIndex, fortifiedCard);
            inventory.RemoveCard(catalCard);
            return fortifiedCard;
        }
        else
        {
            inventory.RemoveCard(baseCard);
            inventory.RemoveCard(catalCard);
            return null;
        }
    }
    #endregion

    #region C2S CARD GENERATOR

    /// <summary>
    /// Rebuilds a card from stored values and returns null when any value is out of range; towerID
    /// is used only for tower cards.
    /// </summary>
    public CardBase CreateCardFixedValue(int level, CardType type, int towerID, TowerCardType effectType, bool equip, int sellPrice)
    {
        if (level < CardConsts.MIN_CARDLV || level > CardConsts.MAX_CARDLV ) { return null; }
        if (type >= CardType.MAX) { return null; }
        // Unlike the type check, the effect type may equal MAX itself.
        if (effectType > TowerCardType.MAX) { return null; }

        CardBase cardBase = null;
        switch (type)
        {
            case CardType.CoreShield:
                cardBase = new CoreCard(level, effectType, equip, sellPrice);
                break;
            case CardType.Ether:
                cardBase = new EtherCard(level, effectType, equip, sellPrice);
                break;
            case CardType.NormalTower:
                cardBase = new TowerCard(level, effectType, towerID, equip, sellPrice);
                break;
        }

        return cardBase;
    }
    #endregion

    #region FORTIFY 

    /// <summary>
    /// Uses the same chance and level cap as FortifyCardOnInventory but leaves the inventory alone;
    /// fortified is null when it returns false.
    /// </summary>
    private bool FortifyCards(CardBase baseCard, CardBase catalyst, out CardBase fortified)
    {
        int difference = Mathf.Abs(catalyst.CardLevel - baseCard.CardLevel);
        float calc = Mathf.Pow(CardConsts.fortifyChanceBase, (baseCard.CardLevel + 1) + difference);

        float rand = UnityEngine.Random.Range(0f, 1f);
        fortified = null;

        if (rand < calc)
        {
            int _level = (baseCard.CardLevel + 1);
            _level = _level > CardConsts.MAX_CARDLV ? CardConsts.MAX_CARDLV : _level;
            fortified = CreateLevelFixedCardRandomly(_level);

            return true;
        }

        return false;
    }

    #endregion

    #region CARDSLOT
    public bool IsCardAbletoEquipOnSlot(CardBase card)
    {
        // Uses the slot type's conversion to bool, so a missing slot gives false instead of a
        // call.
        if (cardSlot)
        {
            return cardSlot.IsCardEquppable(card);
        }
        return false;
    }
    public int[] GetEmptySlotNumbersOnCardSlot()
    {
        if (cardSlot)
        {
            return cardSlot.GetEmptySlotNumbers();
        }
        return null;
    }
    /// <summary>
    /// By default only occupied slots are returned; with false, the array includes null for empty
    /// slots.
    /// </summary>
    public CardBase[] GetCardSlot(bool excludeNULL = true)
    {
        if (excludeNULL)
        {
            return cardSlot.GetCards();
        }
        else
        {
            return cardSlot.GetCards_includeNULL();
        }
    }
    public CardBase GetCardFromSlot(int slotNumber)
    {
        if (cardSlot)
        {
            return cardSlot.GetCardFromSlot(slotNumber);
        }
        return null;
    }
    public CardBase SwapCardFromSlot(int slotNumber, CardBase card)
    {
        if (cardSlot)
        {
            return cardSlot.SwapCardFromSlot(slotNumber, card);
        }
        return null;
    }

    public bool IsSlotEmpty(int slotNumber)
    {
        if (cardSlot)
        {
            return cardSlot.IsSlotEmpty(slotNumber);
        }
        return false;
    }

    public void SetCardsOnSlot(CardBase[] cards)
    {
        if (cardSlot)
        {
            cardSlot.SetCards(cards);
        }
    }

    public bool IsEquippableCard(CardBase card)
    {
        return cardSlot.IsCardEquppable(card);
    }

    public void ClearSlot()
    {
        if (cardSlot)
        {
            cardSlot.ClearSlot();
        }
    }



    public bool EquipCardOnSlot(int slotNumber, CardBase card)
    {
        if (cardSlot)
        {
            return cardSlot.EquipCardOnSlot(slotNumber, card);
        }
        return false;
    }

    /// <summary>
    /// Returns the slot index the card went into, or -1 when there is no slot.
    /// </summary>
    public int EquipCardOnSlot(CardBase card)
    {
        if (cardSlot)
        {
            return cardSlot.EquipCardOnSlot(card);
        }
        return -1;
    }

    public CardBase UnEquipCardOnSlot(int slotNumber)
    {
        if (cardSlot)
        {
            return cardSlot.UpequipCardOnSlot(slotNumber);
        }
        return null;
    }

    #endregion

    #region INVENTORY
    public void SetCardsOnInventory(CardBase[] cards)
    {
        if (inventory)
        {
            inventory.SetCards(cards);
        }
    }
    public CardBase GetCardFromInventory(int cardIndex)
    {
        // Only the upper bound is checked here: an index at or beyond Count gives null.
        if (inventory.Count > cardIndex)
            return inventory.GetCard(cardIndex);
        else
            return null;
    }
    public CardBase GetCardFromInventory_ID(uint cardIndex)
    {
        return inventory.GetCardFromId(cardIndex);
    }

    public int GetCardCntInInventory()
    {
        return inventory.Count;
    }

    /// <summary>
    /// Counts the inventory cards left to pick from: the total minus equipped cards, minus
    /// unequipped max-level cards, minus cards whose clip is marked DontSelect. It returns 0 when
    /// either collection is missing.
    /// </summary>
    public int GetCntCompEnableCard()
    {
        if (inventory == null || cardSlot == null) return 0;

        int account = 0;
        int MaxLvCnt = 0;
        int UnableSelectCnt = 0;
        account = inventory.GetCards().Length - cardSlot.GetCards().Length;

        foreach (CardBase card in inventory.GetCards())
        {
            // The else-if means an unequipped max-level card is subtracted once, even if its clip
            // is also unselectable.
            if (!card.IsCardEquip && card.CardLevel == CardConsts.MAX_CARDLV)
            {
                MaxLvCnt++;
            }
            else if(card.m_clipCard != null)
            {
                Clip_FrontfaceCard clip = card.m_clipCard as Clip_FrontfaceCard;

                if(clip.GetCardSelectState() == Clip_FrontfaceCard.CARD_SELECTSTATE.DontSelect)
                {
                    UnableSelectCnt++;
                }

            }
        }

        // For example, 10 inventory cards, 3 equipped, 2 unequipped at max level and 1
        // unselectable give 10 - 3 - 2 - 1 = 4.
        return account - MaxLvCnt - UnableSelectCnt;
    }

    public bool IsAbleToAddCardOnInventory()
    {
        if (inventory)
        {
            return inventory.IsAddAble;
        }
        return false;
    }

    public bool IsAbleToAddCardsintoInventory(int count)
    {
        if (inventory)
        {
            return inventory.IsAddAbleRange(count);
        }
        return false;
    }

    /// <summary>
    /// Returns the inventory's own result, or -1 when no inventory is held.
    /// </summary>
    public int AddCardOnInventory(CardBase card)
    {
        if (inventory)
        {
            return inventory.AddCard(card);
        }
        return -1;
    }

    public int AddCardsOnInventory(CardBase[] cards)
    {
        if (inventory)
        {
            return inventory.AddCards(cards);
        }
        return -1;
    }

    public void RemoveCardOnInventory(int index)
    {
        if (inventory)
        {
            inventory.RemoveCard(index);
        }
    }

    public void RemoveCardOnInventory(CardBase card)
    {
        if (inventory)
        {
            inventory.RemoveCard(card);
        }
    }

    public void RemoveCardOnInventoryByUid(CardBase card)
    {
        if (inventory)
        {
            inventory.RemoveCardByUid(card);
        }
    }

    public void SwapCardOnInventory(int index, CardBase card)
    {
        if (inventory)
        {
            inventory.SwapCard(index, card);
        }
    }

    public void ClearInventory()
    {
        if (inventory)
        {
            inventory.Clear();
        }
    }

    public CardBase[] GetCardsFromInventory()
    {
        if (inventory)
        {
            return inventory.GetCards();
        }
        return null;
    }

    /// <summary>
    /// Sorts by descending level unless another option is passed.
    /// </summary>
    public void SortInventory(CardSortOption sortOption = CardSortOption.SORT_LEVEL_DESCEND)
    {
        if (inventory)
        {
            inventory.Sort(sortOption);
        }
    }

    public int GetNumberofMatchedCardType(int cardID)
    {
        return inventory.NumberofMatchedCardType(cardID);
    }
    #endregion

    /// <summary>
    /// Drops both references without saving them and leaves shopOpened as it is.
    /// </summary>
    public void Reset()
    {
        inventory = null;
        cardSlot = null;
    }

    public void StartShop(UserPocket pocket)
    {
        shopOpened = true;
        // Reset runs before the pocket's collections are taken, and the inventory must be set
        // before AllocateUniqueCardID, because the id search checks against it.
        Reset();
        inventory = pocket.GetCardInventory;
        cardSlot = pocket.GetCardSlot;
        // Every card gets a new id each time the shop starts, so ids do not survive across
        // sessions.
        AllocateUniqueCardID(inventory.GetCards());
    }

    /// <summary>
    /// The pocket is written back with the current crystal count only when both collections are
    /// held; otherwise nothing is saved and nothing is reset.
    /// </summary>
    public void CloseShop()
    {
        shopOpened = false;
        if (inventory && cardSlot)
        {
            GameContext.GetInstance.gameData.SetUserPocket(UserPocket.CreateUserPocket(GameContext.GetInstance.gameData.GetUserCrystal, inventory, cardSlot));


            Reset();
        }
    }

    #region Privare DB Saving

    /// <summary>
    /// Saves the same way as CloseShop but keeps the session open.
    /// </summary>
    public void SaveShop()
    {
        if (inventory && cardSlot)
        {
            GameContext.GetInstance.gameData.SetUserPocket(UserPocket.CreateUserPocket(GameContext.GetInstance.gameData.GetUserCrystal, inventory, cardSlot));
        }
    }

    #endregion

    #region Export To String
    /// <summary>
    /// Writes each inventory card as "level: typeNumber: equip: price| ", with tower ID and effect
    /// number inserted after the type for tower cards; for example, an unequipped level 2 non-tower
    /// card worth 4 gives "2: T: 0: 4| ", where T is its type number.
    /// </summary>
    public string ExportToString_Inven()
    {
        StringBuilder exportString = new StringBuilder(1000);

        // A missing inventory and an empty inventory both give an empty string.
        if (inventory == null)
            return string.Empty;

        if (inventory.Count > 0)
        {
            string splitter = ": ";
            CardBase[] cards = this.inventory.GetCards();
            foreach (CardBase card in cards)
            {
                if (card != null)
                {
                    exportString.Append(card.CardLevel);
                    exportString.Append(splitter);
                    exportString.Append((int)card.GetCardType);
                    exportString.Append(splitter);
                    if (card.GetCardType == CardType.NormalTower)
                    {
                        TowerCard tc = card as TowerCard;
                        exportString.Append(tc.TowerID);
                        exportString.Append(splitter);
                        exportString.Append((int)tc.EffectType);
                        exportString.Append(splitter);
                    }
                    // The equipped state is written as 1 or 0 so that it reads as a number.
                    exportString.Append(card.IsCardEquip ? 1.ToString() : 0.ToString());
                    exportString.Append(splitter);
                    exportString.Append(card.sellPrice);
                    exportString.Append("| ");
                }
            }
        }

        return exportString.ToString();
    }

    /// <summary>
    /// Unlike the inventory export, the type is written by enum name, the equipped state as True or
    /// False, and tower fields are omitted.
    /// </summary>
    public string ExportToString_EquipSlot()
    {
        StringBuilder exportString = new StringBuilder(256);
        string splitter = ": ";
        CardBase[] cards = cardSlot.GetCards();
        foreach (CardBase card in cards)
        {
            if (card != null)
            {
                exportString.Append(card.CardLevel);
                exportString.Append(splitter);
                exportString.Append(card.GetCardType);
                exportString.Append(splitter);
                exportString.Append(card.IsCardEquip);
                exportString.Append(splitter);
                exportString.Append(card.sellPrice);
                exportString.Append("| ");
            }
        }

        return exportString.ToString();
    }
    #endregion

    /// <summary>
    /// Takes bytes 8 to 11 of a new GUID as the starting id. With an inventory, it steps the id up
    /// by one until no card there has it, so the id is unique among those cards.
    /// </summary>
    public uint GetUniqueRandomNumber()
    {
        System.Guid guid = System.Guid.NewGuid();
        byte[] guidAsBytes = guid.ToByteArray();
        uint uid = BitConverter.ToUInt32(guidAsBytes, 8);

        if(inventory == null)
        {
            return uid;
        }

        bool isFindship = true;
        while (isFindship)
        {
            // Every candidate scans the whole inventory, so a run of taken ids costs one scan
            // each.
            isFindship = Array.Exists(inventory.GetCards(), card => card.cardID == uid);
            if (isFindship)
            {
                ++uid;
            }
        }

        return uid;
    }

    /// <summary>
    /// Works the same as the instance version but checks the inventory passed in, so it can run
    /// without a shop session.
    /// </summary>
    public static uint GetUniqueRandomNumber(CardInventory inventory)
    {
        System.Guid guid = System.Guid.NewGuid();
        byte[] guidAsBytes = guid.ToByteArray();
        uint uid = BitConverter.ToUInt32(guidAsBytes, 8);

        if (inventory == null)
        {
            return uid;
        }

        bool isFindship = true;
        while (isFindship)
        {
            isFindship = Array.Exists(inventory.GetCards(), card => card.cardID == uid);
            if (isFindship)
            {
                ++uid;
            }
        }

        return uid;
    }

    /// <summary>
    /// Each id is checked against the inventory, whose cards still hold their old ids, so a card
    /// may get back its own old value.
    /// </summary>
    void AllocateUniqueCardID(CardBase[] cards)
    {
        for (int i=0; i<cards.Length; i++)
        {
            cards[i].cardID = GetUniqueRandomNumber();
        }
    }
}
