/*
 * Holds the data shared by every card kind: level (default 1), type, sell price, id and equipped
 * flag, plus virtual hooks that subclasses can override. Static helpers create a card of random
 * type and level, and clone a card by dispatching on its CardType to the matching subclass.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CardBase : ICloneable{	
	
	protected bool		isCardEquipped;
	protected CardType 	typeOfCard;
	protected int 		m_sellPrice;
	protected uint 		m_cardID;
	
	public Clip_Card	m_clipCard;
	
	protected int cardLevel = 1;
	
	/// Constructors
	protected CardBase(){}
	
	protected CardBase(int level) { 
		this.cardLevel = level;
	}
	
	/// <summary>
	/// Copies level, id, type and price; the equipped flag and m_clipCard are not copied.
	/// </summary>
	protected CardBase(CardBase card) {
		this.cardLevel	=	card.CardLevel;
		this.cardID		=	card.cardID;
		this.typeOfCard	=	card.GetCardType;
		this.sellPrice	=	card.sellPrice;
	}
	
	protected CardBase(int level, TowerCardType effectType, bool equip, int sellPrice) {
		this.cardLevel 		= level;	
		this.isCardEquipped = equip;
		this.sellPrice		= sellPrice;
		this.typeOfCard		= CardType.None;
	}
	/// Functions
	
	public virtual string GetCardLogInfo() {
		return string.Empty;
	}
	
	#region Properties
	public virtual int GetCardGMSUniqueID() {
		return 0;
	}
	
	public CardType GetCardType {
		get { return this.typeOfCard; }
	}
	
	public bool IsCardEquip {
		get { return this.isCardEquipped; }
		set { this.isCardEquipped = value; }
	}
	
	public int CardLevel {
		get { return this.cardLevel; }
		set { this.cardLevel = value; }
	}
	
	public int sellPrice {
	get { return this.m_sellPrice; }
	set { this.m_sellPrice = value; }
	}
	
	public uint cardID {
		get { return this.m_cardID; }
		set { this.m_cardID = value; }
	}
	#endregion
	
	/// <summary>
	/// Compares runtime classes only, so two cards of the same subclass match at any level.
	/// </summary>
	public virtual bool IsCardSameType(CardBase card) {
		return card.GetType().Equals(GetType());		
	}
	
	public virtual int GetCardTypeNumber() {
		return 0;
	}
	
	public virtual void PrintCardInfo()
	{
		Debug.Log(StringHelper.ComposeStrings("Card Type : "+ GetType().ToString() + " Card Level : " + cardLevel.ToString()));
	}
		
	public override string ToString() {
		return StringHelper.ComposeStrings(new string[]{"Card Type : ", GetType().ToString(), "\nCard LV : ", cardLevel.ToString()}); 
	}
	
	public static CardBase CreateCardRandomly(){		
		// Unity's integer Random.Range excludes its upper bound, hence the +1: levels 1 to 5
		// inclusive.
		int level = UnityEngine.Random.Range(CardConsts.MIN_CARDLV, CardConsts.MAX_CARDLV + 1);
		
		// Yields 0, 1 or 2; a value matching none of the cases leaves card null.
		CardType cardType = (CardType)UnityEngine.Random.Range(0, 3);		
		CardBase card = null;		
		
		switch(cardType)
		{			
			case CardType.CoreShield:  { card = new CoreCard(level); 		break; }			
			case CardType.Ether: {card = new EtherCard(level);			break;}			
			case CardType.NormalTower: {card = new TowerCard(level); 	break;}
		}
		return card;
	}
	
	public void Save()
	{		
		
	}
	public void Load()
	{		
		
	}
	
	/// <summary>
	/// Builds a plain CardBase through the copy constructor, so unless a subclass overrides this,
	/// the copy is not of the subclass.
	/// </summary>
	public virtual System.Object Clone() {
		return new CardBase(this);
	}
	
	/// <summary>
	/// Returns null for any type other than the three listed.
	/// </summary>
	public static CardBase CloneCard(CardBase card) {
		switch(card.GetCardType) {
			case CardType.CoreShield:				
				CoreCard cCard = card as CoreCard;				
				return cCard.Clone() as CardBase;
						
			case CardType.Ether:	
				EtherCard eCard = card as EtherCard;
				return eCard.Clone() as CardBase;
			case CardType.NormalTower:
				TowerCard tCard = card as TowerCard;
				return tCard.Clone() as CardBase;
			default:
				break;
		}
		return null;
	}
}
