using UnityEngine;

/// <summary>
/// Card bonuses shown in the tower info panel.
/// </summary>
public class TowerInfoUIHelper
{
	/// <summary>
	/// The bonus in percent that the equipped cards give the tower for one effect, or -1 when no
	/// card gives it.
	/// </summary>
	public int GetCardValue(TowerCardType cardType, int towerID)
	{
		TowerAttributeModifier.ModifyingData data = GameAssetManagers.GetInstance.towerConstructionManager.GetModifyingData(towerID);
		if (!data)
			return -1;

		float factor;
		switch (cardType)
		{
		case TowerCardType.IncreasePower:
			factor = data.attackPowerModifyValue;
			break;
		case TowerCardType.IncreaseAttackSpeed:
			factor = 1f / data.attackSpeedModifyingValue;
			break;
		case TowerCardType.ReduceConstructionCost:
			factor = 1f / data.buildCostModifyValue;
			break;
		default:
			return -1;
		}

		if (factor == 1f)
			return -1;
		return Mathf.RoundToInt((factor - 1f) * 100f);
	}
}
