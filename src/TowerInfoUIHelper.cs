using UnityEngine;

/// <summary>
/// Card bonuses shown in the tower info panel.
/// </summary>
public class TowerInfoUIHelper
{
	public int GetCardValue(TowerCardType cardType, int towerID)
	{
		throw new System.NotImplementedException();
	}
}
