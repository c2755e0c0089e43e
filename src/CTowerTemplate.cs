using UnityEngine;

/// <summary>
/// The template data of one tower: a line of tower/Tower.tpd, "id,buy value,sell value,attack power,
/// fire rate (shots in 10 seconds),min range,max range,factor against bionic,factor against big,hp".
/// </summary>
public class CTowerTemplate
{
	public int m_ModelID;
	public int m_BuyValue;
	public int m_SellValue;
	public float m_AttackPower;
	public float m_FireRate;
	public float m_AttackMinRange;
	public float m_AttackMaxRange;
	public float m_HP;

	public CTowerTemplate(CSVLoader loader)
	{
		m_ModelID = loader.GetInt();
		m_BuyValue = loader.GetInt();
		m_SellValue = loader.GetInt();
		m_AttackPower = loader.GetFloat();
		m_FireRate = loader.GetFloat();
		m_AttackMinRange = loader.GetFloat();
		m_AttackMaxRange = loader.GetFloat();

		TowerRelationData relation = new TowerRelationData();
		relation.Bionic = loader.GetFloat();
		relation.SizeBig = loader.GetFloat();
		TowerRelationData.RelationData[m_ModelID.ToString()] = relation;

		m_HP = loader.GetFloat();
	}

	public static string GetTowerLocalName(int towerID)
	{
		LocalizedStringData strings = GameContext.GetInstance.localizedStringData;
		return strings.GetString(strings.TowerInfoTitleMatch[towerID]);
	}

	public float GetAtkPower()
	{
		return m_AttackPower;
	}

	public float GetFireRate()
	{
		return m_FireRate;
	}

	public float GetAttackRange()
	{
		return m_AttackMaxRange;
	}
}
