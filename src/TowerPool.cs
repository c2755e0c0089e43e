using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The towers built in the battle, by the index of the base that each stands on.
/// </summary>
public class TowerPool
{
	private Dictionary<int, TowerBase> towers = new Dictionary<int, TowerBase>();

	private TowerPool() { }

	public static TowerPool GetInstance
	{
		get { return Singleton<TowerPool>.GetInstance; }
	}

	/// <summary>
	/// The tower on a base, or null.
	/// </summary>
	public TowerBase this[int towerID]
	{
		get
		{
			TowerBase tower;
			towers.TryGetValue(towerID, out tower);
			return tower;
		}
	}

	public void Add(TowerBase tower)
	{
		towers[tower.BaseIndex] = tower;
	}

	public void Remove(TowerBase tower)
	{
		if (this[tower.BaseIndex] == tower)
			towers.Remove(tower.BaseIndex);
	}

	public void Clear()
	{
		towers.Clear();
	}

	/// <summary>
	/// Stops the towers' fire while the player is asked to revive the core, and lets them go on.
	/// </summary>
	public void BroadcastToWaitForCoreResurrection(bool waiting)
	{
		foreach (TowerBase tower in towers.Values)
			tower.waitForCoreResurrection = waiting;
	}
}
