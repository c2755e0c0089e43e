using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds, upgrades and sells towers, and holds the tower templates.
/// </summary>
public class TowerConstructionManager
{
	public int targetBuildTowerIndex;

	private static Dictionary<int, CTowerTemplate> towerTemplates;

	/// <summary>
	/// The template of a tower id from tower/Tower.tpd, or null for an id that it does not hold.
	/// </summary>
	public static CTowerTemplate GetTowerInformation(int towerID)
	{
		if (towerTemplates == null)
		{
			towerTemplates = new Dictionary<int, CTowerTemplate>();
			CSVLoader loader = new CSVLoader("tower/Tower.tpd");
			for (int i = 0; i < loader.LineMaxNum; i++)
			{
				CTowerTemplate template = new CTowerTemplate(loader);
				towerTemplates[template.m_ModelID] = template;
				loader.NextLine();
			}
		}

		CTowerTemplate found;
		towerTemplates.TryGetValue(towerID, out found);
		return found;
	}

	/// <summary>
	/// The template as the table gives it, before the equipped cards change it.
	/// </summary>
	public CTowerTemplate GetDefaultTowerInfoReference(int towerID)
	{
		return GetTowerInformation(towerID);
	}

	public bool BuildTowerUpgrade(Vector3 screenPos)
	{
		throw new System.NotImplementedException();
	}

	public void BuildLaserBeamTower(int baseIndex)
	{
		throw new System.NotImplementedException();
	}
}
