using UnityEngine;

/// <summary>
/// The template data of one tower.
/// </summary>
public class CTowerTemplate
{
	public int m_ModelID;
	public int m_BuyValue;
	public int m_SellValue;
	public float m_AttackMinRange;
	public float m_AttackMaxRange;

	public static string GetTowerLocalName(int towerID)
	{
		throw new System.NotImplementedException();
	}

	public float GetAtkPower()
	{
		throw new System.NotImplementedException();
	}

	public float GetFireRate()
	{
		throw new System.NotImplementedException();
	}

	public float GetAttackRange()
	{
		throw new System.NotImplementedException();
	}
}
