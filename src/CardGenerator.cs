/*
 * Creates cards and upgrades them. Cards of a random type are made at a fixed level, singly or as
 * a package. Fortifying rolls a base card against a catalyst using a success table indexed by both
 * levels; on success it raises the level by one and resets the sell price. A fortified package is
 * built by repeatedly fortifying pairs of level-1 cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardGenerator
{
	/// <summary>
	/// Sell price indexed directly by card level, so entry 0 sits below MIN_CARDLV.
	/// </summary>
	public static int[]	sellPrices	=	new int[]{0	,	5	,	10	,	50	,	180	,	700};
	
	private static readonly FortifyTable table = new FortifyTable();
	private const float FortifyDenominator = 5f;
	
	public static CardBase CreateLevelFixedCardRandomly(int level)
	{
		if (level < CardConsts.MIN_CARDLV || level > CardConsts.MAX_CARDLV)
			return null;
		else
		{
			// Random type 0, 1 or 2 maps onto the three cases; any other value returns null.
			CardType cardType = (CardType)Random.Range(0, 3);
			CardBase card = null;

			switch(cardType)
			{
				case CardType.CoreShield:  { card = new CoreCard(level); 		break; }			
				case CardType.Ether: {card = new EtherCard(level);			break;}			
				case CardType.NormalTower: {card = new TowerCard(level); 	break;}
			}
			return card;
		}
	}
	
	/// <summary>
	/// Changes baseCard in place and leaves the catalyst untouched; the catalyst must not be above
	/// the base, since the table has no entry for that.
	/// </summary>
	public static bool FortifyCards(CardBase baseCard, CardBase catalyst)
	{
		int fortifyModifier	=	Mathf.Abs(catalyst.CardLevel-baseCard.CardLevel);
		float sucessValue = table.GetSucessValue(baseCard.CardLevel, catalyst.CardLevel);
		
		// The sample runs from 0 to 100 because table values are percentages; a level-2 base with
		// a level-2 catalyst gives 33.3.
		float sample = Random.Range(0f, 100f);
		
		if (sample < sucessValue)
		{
			int level = baseCard.CardLevel +1;
			level = level > CardConsts.MAX_CARDLV ? CardConsts.MAX_CARDLV : level;
			baseCard.CardLevel = level;
			// Without c2sHub the price is 2 to the power of the level, so level 3 sells for 8
			// instead of the table's 50.
			if(!ComponentSwitch.c2sHub) {
				baseCard.sellPrice = (int)Mathf.Pow(2f, level);
			} else {
				baseCard.sellPrice = sellPrices[level];
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Leaves baseCard unchanged and returns a clone, one level up on success, or at the old level
	/// and price on failure. Either way the clone gets a new id from CardSystemManager. It returns
	/// false only when Clone gives null, so the result does not tell whether the roll succeeded.
	/// </summary>
	public static bool FortifyCards(CardBase baseCard, CardBase catalyst, out CardBase fortified)
	{
		int fortifyModifier	=	Mathf.Abs(catalyst.CardLevel-baseCard.CardLevel);
		float sucessValue = table.GetSucessValue(baseCard.CardLevel, catalyst.CardLevel);
		
		float sample = Random.Range(0f, 100f);
		fortified = null;
		if (sample < sucessValue)
		{
			int level = baseCard.CardLevel +1;
			level = level > CardConsts.MAX_CARDLV ? CardConsts.MAX_CARDLV : level;
			fortified = baseCard.Clone() as CardBase;
			fortified.CardLevel = level;
			if(!ComponentSwitch.c2sHub) {
				fortified.sellPrice = (int)Mathf.Pow(2f, level);
			}else{
				fortified.sellPrice = sellPrices[level];
			}
		} 
		else
		{
			fortified = baseCard.Clone() as CardBase;
			fortified.sellPrice	=	baseCard.sellPrice;
		}
		if (fortified == null)
			return false;

		fortified.cardID =  CardSystemManager.GetInstance.GetUniqueRandomNumber();
		return true;
	}
	
	public static CardBase[] CreateCardPackage(int level, int num)
	{
		CardBase[] retArray = new CardBase[num];
		
		for(int i = 0; i < num; ++i)
		{
			retArray[i] = CreateLevelFixedCardRandomly(level);
		}
		return retArray;
	}
	
	public static CardBase[] CreateForifiedPackage(int maxLevel, int num)
	{
			// Starts with num * 2^(maxLevel - 1) level-1 cards; each pass fortifies neighbouring
			// pairs and drops the catalyst, halving the list, so num cards are left.
			int iterationTime = maxLevel -1;
			List<CardBase> creationCardList = new List<CardBase>();
		
			// maxLevel 3 with num 2 starts from 2*4 = 8 cards; the two passes leave 4, then 2.
			for(int i = 0; i < num * (1 << iterationTime); ++i)
			{						
				creationCardList.Add(CreateLevelFixedCardRandomly(CardConsts.MIN_CARDLV));
			}
		
			for(int iter = 0; iter < iterationTime; ++iter)
			{
				// After each pair the catalyst is removed, so advancing cardIter by one reaches
				// the next untouched pair.
				for(int cardIter = 0; cardIter + 1 < creationCardList.Count; ++cardIter)
				{		
					CardBase fortifiedCard = null;
					// The higher card of the pair is the base, as the table has no chance for a
					// catalyst above its base.
					if(creationCardList[cardIter].CardLevel < creationCardList[cardIter+1].CardLevel)
						creationCardList.Reverse(cardIter, 2);

					if(FortifyCards(creationCardList[cardIter], creationCardList[cardIter+1], out fortifiedCard))
					{
						// A failed roll keeps the base at its level, so a result can be below
						// maxLevel.
						creationCardList[cardIter] = fortifiedCard;
					}
					creationCardList.RemoveAt(cardIter+1);			
				}			
			}
			return creationCardList.ToArray();
	}
	
	/// <summary>
	/// NormalTower needs objects[0] as an int and objects[1] as an int of TowerCardType. Any other
	/// type leaves ret null and the price line throws; so does a level outside 0 to 5.
	/// </summary>
	public static CardBase CreateCard(CardType typeofCard, int level, params object[] objects)
	{
		CardBase ret = null;
		
		switch(typeofCard)
		{
			case CardType.CoreShield: 
				ret = new CoreCard(level); 
				break;				
			case CardType.Ether: 	
				ret = new EtherCard(level);
				break;
			case CardType.NormalTower: 
				ret = new TowerCard(level, (int)objects[0], (TowerCardType)((int)objects[1]));
				break;			
		}		
		ret.sellPrice = sellPrices[level];
		return ret;
	}
	
	
	
	/// <summary>
	/// Row i, for base levels 1 to 4, holds i chances, with entry j = 100/(i+1)^(i-j). Level 2
	/// gives 11.1 for a level-1 catalyst and 33.3 for level 2; level 4 ranges from 0.16 up to 20.
	/// </summary>
	private sealed class FortifyTable{	
		
		public FortifyTable()
		{
			int srcLevel = 1;
			float divider = 2.0f;
			for(int i = 1; i < 5; ++i)
			{
				fortifyTable.Add(i, new List<float>());
				for(int j = 0; j < srcLevel; ++j)
				{				
					float sucessValue = 100f/Mathf.Pow(divider, i-j);
					fortifyTable[i].Add(sucessValue);
				}
				++srcLevel;
				++divider;
			}	
		}
		/// <summary>
		/// Static, but filled by the instance constructor; the single instance in table fills it
		/// once, and a second instance would Add keys 1 to 4 again and throw.
		/// </summary>
		private static readonly Dictionary<int, List<float>> fortifyTable = new Dictionary<int, List<float>>();
		
		/// <summary>
		/// A base level outside 1 to 4 gets 1; a catalyst above the base indexes past the row and
		/// throws.
		/// </summary>
		public float GetSucessValue(int srcLevel, int destLevel)
		{
			if (fortifyTable.ContainsKey(srcLevel))
				return fortifyTable[srcLevel][destLevel-1];
			return 1f;
		}
	}
}
