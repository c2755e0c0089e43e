/*
 * A card of the CoreShield type, set in the level-based constructors. Its shop id is 10900 plus
 * the level, and its log line gives type and level.
 */
using UnityEngine;

public class CoreCard : CardBase
{
    public CoreCard(int level) : base(level)
    {
        typeOfCard = CardType.CoreShield;
    }

    public CoreCard(CoreCard card) : base(card)
    {

    }
    public CoreCard(int level, TowerCardType effectType, bool equip, int sellPrice) : base(level, effectType, equip, sellPrice)
    {
        typeOfCard = CardType.CoreShield;
    }

    public override int GetCardGMSUniqueID()
    {
        // For example, a level 3 card gives 10903.
        return 10900 + this.cardLevel;
    }

    public override string GetCardLogInfo()
    {
        return StringHelper.ComposeStrings("CardType : ", typeOfCard.ToString(), ", Level : ", cardLevel.ToString());
    }

    public override object Clone()
    {
        return new CoreCard(this);
    }

    public override int GetCardTypeNumber()
    {
        return (int)CardType.CoreShield;
    }
}
