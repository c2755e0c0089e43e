/*
 * Turns the tower cards held in a card slot into per-tower multipliers for attack power, build
 * cost and attack speed. The constructor groups cards by tower ID into ModifyingData objects
 * through AddCard, then calls SetupEffectData on each, which turns card levels into multipliers
 * and drops the card list. Lookups then match a queried tower ID to a stored key by its hundreds
 * group, so any level of the same tower type gets the same data.
 */
using UnityEngine;
using System.Collections.Generic;


public class TowerAttributeModifier
{
	protected Dictionary<int, ModifyingData> towerModifyingDatas;
	
	public class ModifyingData
	{
	    public float attackPowerModifyValue = 1.0f;
	    public float buildCostModifyValue = 1.0f;
	    public float attackSpeedModifyingValue = 1.0f;
        public List<TowerCard> cardInstances = new List<TowerCard>();

	    public ModifyingData()
	    {
	    }
		
		public static implicit operator bool(ModifyingData o)
        {
            return o != null;
        }
		
		/// <summary>
		/// Indexed by card level minus one; levels 1 to 5 map to entries 0 to 4.
		/// </summary>
		private static readonly float[] attack_cost_value_by_level = { 0.970874f, 0.934579f, 0.892857f, 0.847458f, 0.8f };
		/// <summary>
		/// Unlike the other two tables, these are bonuses added to 1.0; level 3 gives 1.0 + 0.12 =
		/// 1.12.
		/// </summary>
		private static readonly float[] attack_power_value_by_level = {0.03f, 0.07f, 0.12f, 0.18f, 0.25f};
		private static readonly float[] attack_speed_value_by_level = {0.970874f, 0.934579f, 0.892857f, 0.847458f, 0.8f};
		
		public void AddCard(TowerCard card)
		{
			// Keeps only the first card of each effect type, so a later duplicate of the same type
			// is ignored.
			if(cardInstances.Find(a => a.EffectType == card.EffectType) == null)
			   cardInstances.Add(card);
		}
		
		/// <summary>
		/// Must run after every AddCard call, since it sets cardInstances to null and a later
		/// AddCard would then fail.
		/// </summary>
		public void SetupEffectData(TowerConstructionManager manager)
		{
			cardInstances.Sort((a,b)=> a.EffectType - b.EffectType);
			foreach(var card in cardInstances)
			{
				switch(card.EffectType)
				{
				case TowerCardType.IncreasePower:
					attackPowerModifyValue = 1.0f + GetPowerModifyingValueFromTableByCardLevel(card.CardLevel);
					break;
				case TowerCardType.ReduceConstructionCost:
					buildCostModifyValue = GetTowerCostModifyingValueFromTableByCardLevel(card.CardLevel);
					break;
				case TowerCardType.IncreaseAttackSpeed:
					attackSpeedModifyingValue = GetAttackSpeedModifyingValueFromTableByCardLevel(card.CardLevel);
					break;				
				}
			}
			cardInstances.Clear();
			cardInstances = null;
		}
		
		private float GetAttackSpeedModifyingValueFromTableByCardLevel(int cardlevel)
		{
			cardlevel--;
			// Levels outside 1 to 5 fall back to 1.0; level 5 yields 0.8 here.
			if(cardlevel >= 0 && cardlevel < 5)
				return attack_speed_value_by_level[cardlevel];
			return 1.0f;
		}
		
		private float GetTowerCostModifyingValueFromTableByCardLevel(int cardlevel)
		{
			cardlevel--;
			if(cardlevel >= 0 && cardlevel < 5)
				return attack_cost_value_by_level[cardlevel];
			return 1.0f;
		}
		
		private float GetPowerModifyingValueFromTableByCardLevel(int cardlevel)
		{
			cardlevel--;
			if(cardlevel >= 0 && cardlevel < 5)
				return attack_power_value_by_level[cardlevel];
			return 1.0f;
		}
		
		public void DebugLog(int towerID)
		{
			Debug.Log("TowerID : " + towerID + "\nAttackPower : " + attackPowerModifyValue +
				"\nBuildingCost : " + buildCostModifyValue );		
		}
	}

	public TowerAttributeModifier(CardSlot slot,TowerConstructionManager towerManager)
	{
		towerModifyingDatas = new Dictionary<int, ModifyingData>();
		var cards = slot.GetCards();
		foreach(var card in cards)
		{
			// Exact type match, so instances of types derived from TowerCard are skipped.
			if(card != null && card.GetType().Equals(typeof(TowerCard)))
			{
				var towerCard = card as TowerCard;
                //CARD ID MATCH TO TOWER ID
				int towerId = towerCard.TowerID;
				if(!towerModifyingDatas.ContainsKey(towerId))
				{
                    towerModifyingDatas.Add(towerId, new ModifyingData());
				}
				towerModifyingDatas[towerId].AddCard(towerCard);
			}
		}
		
		foreach(var data in towerModifyingDatas.Values)
		{
			data.SetupEffectData(towerManager);
		}
	}
	
	public int IsTowerOnEffectByCard(int towerID)
	{
		foreach(var key in towerModifyingDatas.Keys)
		{
			// Integer division compares hundreds groups: querying 205 gives 2 and returns the
			// first stored key in that group, such as 201.
			if(key/100 == towerID/100)//TOWER TYPE MATCHING IGNORE LEVEL
			{
				return key;
			}
		}
		
		return -1;	
	}
	
	public ModifyingData GetTowerModifyingData(int towerID)
	{
		int matchedTowerId = IsTowerOnEffectByCard(towerID);
		if( matchedTowerId > 0 )
		{
			return towerModifyingDatas[matchedTowerId];
		}
		
		return null;
	}
	
	public void UnLoad()
	{
		towerModifyingDatas.Clear();
		towerModifyingDatas = null;
	}

    public static implicit operator bool(TowerAttributeModifier o)
    {
        return o != null;
    }
}
