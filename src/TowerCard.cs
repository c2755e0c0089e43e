/*
 * Defines a card tied to a tower id and an effect type, built at random from a level, from
 * explicit values, or as a copy of another tower card. The id and effect feed an integer unique
 * id, a type number, the same-type check used when replacing a card in a slot, and text forms for
 * display and logs. Clone copies the card except when its effect is None, where it returns null.
 */
using UnityEngine;

public class TowerCard : CardBase
{
    protected int towerID;
    protected TowerCardType cardEffectType = TowerCardType.None;
    
    public TowerCard(int level) : base(level)
    {
        typeOfCard = CardType.NormalTower;

        // idx runs 1 to 18, so 1 card in 18 becomes SlowTower (711) with ReduceConstructionCost;
        // the rest get a base id 111, 211 up to 611 and an effect whose enum value is 0, 1 or 2.
        int idx = Random.Range(1, 19);
        if(idx <2)
        {//특수 타워
            towerID = global::TowerID.SlowTower;
            cardEffectType = TowerCardType.ReduceConstructionCost;
        }
        else
        {
            towerID = Random.Range(1, 7) * 100 + 11;
            cardEffectType = (TowerCardType)Random.Range(0, 3);
        }

    }

    /// <summary>
    /// No base call with the level, so CardBase's parameterless constructor runs and the level is
    /// set here.
    /// </summary>
    public TowerCard(int level,int towerID, TowerCardType effectType)
    {
        cardLevel = level;
        this.towerID = towerID;
        cardEffectType = effectType;
        typeOfCard = CardType.NormalTower;
    }

    public TowerCard(TowerCard card) : base(card)
    {
        towerID = card.TowerID;
        cardEffectType = card.EffectType;
    }

    public TowerCard(int level, TowerCardType effectType, int towerId, bool equip, int sellPrice) : base(level, effectType, equip, sellPrice)
    {
        towerID = towerId;
        cardEffectType = effectType;
        typeOfCard = CardType.NormalTower;

    }

    public override int GetCardGMSUniqueID()
    {
        // The hundreds digit is the group: id 311, effect value 2, level 3 gives 10000 + 300 + 20
        // + 3 = 10323; the digits stay apart only while effect value and level are below 10.
        int towerGroup = towerID / 100;
        return (10000) + (towerGroup * 100) + ((int)cardEffectType * 10) + cardLevel;
    }

    public override int GetCardTypeNumber()
    {
        // For example id 311 gives 3 + 2 = 5.
        return (towerID/100 + 2);
    }
    public override object Clone()
    {
        if (EffectType == TowerCardType.None) return null;
        return new TowerCard(this);
    }

    public TowerCardType EffectType
    {
        get
        {
            return cardEffectType;
        }
    }

    public override bool IsCardSameType(CardBase card)
    {
        // Runtime types must match exactly, so a subclass never counts as the same type; level is
        // not compared.
        if (card.GetType().Equals(this.GetType()))
        {
            TowerCard conv = card as TowerCard;
            return conv.towerID == towerID && conv.cardEffectType.Equals(cardEffectType);
        }
        else return false;
    }

    public override void PrintCardInfo()
    {
        base.PrintCardInfo();
        Debug.Log(towerID + " : " + cardEffectType.ToString() );
    }

    public override string ToString()
    {
        return StringHelper.ComposeStrings(base.ToString(), " \nID : ", towerID.ToString(), " \nEffect : ", cardEffectType.ToString());
    }

    public int TowerID
    {
        get
        {
            return towerID;
        }
    }
    public override string GetCardLogInfo()
    {
        return StringHelper.ComposeStrings("CardType : " + typeOfCard.ToString() , ", CardLevel : ", cardLevel.ToString() , ", TowerID : ",towerID.ToString() , ", Card Effect : ",EffectType.ToString()  ) ;
    }
}
