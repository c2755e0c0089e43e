using UnityEngine;

/// <summary>
/// Builds, upgrades and sells towers, and holds the tower templates.
/// </summary>
public class TowerConstructionManager
{
	public int targetBuildTowerIndex;

	public static CTowerTemplate GetTowerInformation(int towerID)
	{
		throw new System.NotImplementedException();
	}

	public CTowerTemplate GetDefaultTowerInfoReference(int towerID)
	{
		throw new System.NotImplementedException();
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
