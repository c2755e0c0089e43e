/*
 * Pairs a base card and a catalyst card with their inventory indices. Once both are set,
 * ComposeCard rolls a chance, replaces the base with a freshly generated card and removes the
 * catalyst from the inventory.
 */
using UnityEngine;

public class PackageForCardCompose{	
	
	public int		  cardIndex;
	public CardBase	  targetCard;
	
	public PackageForCardCompose(int index, CardBase card)
	{
		cardIndex 		= index;
		targetCard 		= card;
	}
}

public class CardComposer
{
	private PackageForCardCompose[] targetsToCompose = new PackageForCardCompose[2];
	
	public CardComposer(){}
	
	/// <summary>
	/// A base already at MAX_CARDLV is refused, and the slot keeps its earlier value.
	/// </summary>
	public void SetBaseCard(int indexinInven, CardBase card)
	{
		if (card.CardLevel < CardConsts.MAX_CARDLV)
		{
			targetsToCompose[0] = new PackageForCardCompose(indexinInven, card);
		}
	}
	
	public void SetCatalystCard(int indexinInven, CardBase card)
	{
		targetsToCompose[1] = new PackageForCardCompose(indexinInven, card);
	}
	
	public bool IsReayToCompose()
	{
		foreach(PackageForCardCompose package in targetsToCompose)
		{
			if (package == null)
			{
				return false;
			}
		}
		return true;
	}
	
	public void ComposeCard(UserPocket pocket)
	{
		CardBase baseCard = targetsToCompose[0].targetCard;
		CardBase catalyst = targetsToCompose[1].targetCard;
		CardBase fortified = null;
		
		// Only a catalyst above the base changes the chance, and it lowers it. Equal levels give
		// 0.855255, about 85.5%; a catalyst two levels higher gives 0.855255*0.735294^2, about
		// 0.462.
		int fortifyModifier	=	catalyst.CardLevel-baseCard.CardLevel;
		fortifyModifier	=	fortifyModifier < 0 ? 0 : fortifyModifier;
		
		float fortifyProbability = CardConsts.fortifyBase*Mathf.Pow(CardConsts.fortifyModifier, fortifyModifier);			
		float sample = Random.Range(0f, 1f);
			
		fortified = null;
		if (sample < fortifyProbability)
		{
			// Success creates a new random card one level up, capped at MAX_CARDLV; failure
			// creates a new random card at the base's level, so the card type can change either
			// way.
			int level = baseCard.CardLevel +1;
			level = level > CardConsts.MAX_CARDLV ? CardConsts.MAX_CARDLV : level;			
			fortified = CardGenerator.CreateLevelFixedCardRandomly(level);			
		} 
		else
		{
			fortified = CardGenerator.CreateLevelFixedCardRandomly(baseCard.CardLevel);
		}	
		
		CardInventory inven = pocket.GetCardInventory;
		inven.SwapCard(targetsToCompose[0].cardIndex, fortified);
		inven.RemoveCard(targetsToCompose[1].cardIndex);
	}
			
	/// <summary>
	/// Clears both slots; ComposeCard does not, so call this before starting a new pair.
	/// </summary>
	public void Unload()
	{
		for(int iter = 0; iter < 2; ++iter)
			targetsToCompose[iter] = null;
	}
}
