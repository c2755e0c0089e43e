/*
 * Three card effects come first, then None is 3 and MAX is 4, the count of effects.
 */
using UnityEngine;

public enum TowerCardType {
	IncreasePower, ReduceConstructionCost, IncreaseAttackSpeed, None, MAX
}
