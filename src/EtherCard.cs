/*
 * A serializable card of the Ether type, set in the level-based constructors. Its shop id is 10800
 * plus the level, and its log line gives type and level.
 */
using UnityEngine;
using System;

[Serializable]
public class EtherCard : CardBase
{
    public EtherCard(int level) : base(level)
    {
        typeOfCard = CardType.Ether;
    }

    public EtherCard(EtherCard card) : base(card)
    {

    }
    public EtherCard(int level, TowerCardType effectType, bool equip, int sellPrice) : base(level, effectType, equip, sellPrice)
    {
        typeOfCard = CardType.Ether;
    }

    public override int GetCardGMSUniqueID()
    {
        // For example, a level 3 card gives 10803, which keeps Ether ids apart from CoreShield
        // ids.
        return 10800 + this.cardLevel;
    }

    public override object Clone()
    {
        return new EtherCard(this);
    }

    public override int GetCardTypeNumber()
    {
        return (int)CardType.Ether;
    }

    public override string GetCardLogInfo()
    {
        return StringHelper.ComposeStrings("CardType : ", typeOfCard.ToString(), ", Card Level : ", cardLevel.ToString());
    }
}
