/*
 * Shared card limits and rates: levels 1 to 5, slot and inventory caps, drop percentages and the
 * fortify rates used by CardComposer.
 */
using UnityEngine;
 
public static class CardConsts {	
	
	public static readonly int MAX_CARDSLOT 			= 8;
	public static readonly int MAX_CARDLV				= 5;
	public static readonly int MIN_CARDLV				= 1;
	public static readonly int MAX_TOWER_CARD			= 8;
	/// <summary>
	/// Base fortify chance, multiplied by fortifyModifier once for each level the catalyst exceeds
	/// the base.
	/// </summary>
	public static readonly float fortifyBase			= 85.5255f/100.0f;
	public static readonly float fortifyModifier		= 73.5294f/100.0f;
	public static readonly int MAX_INVENTORYSLOT		= 50;
	public static readonly int CoreCardGetPercentage	= 15;
	public static readonly int EtherCardGetPercentage	= 30;
	public static readonly int TowerCardGetPercentage	= 100;
	public static readonly float fortifyChanceBase 		= 0.65f;
}
