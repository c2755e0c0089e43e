using UnityEngine;

/// <summary>
/// The towers built in the battle.
/// </summary>
public class TowerPool
{
	private TowerPool() { }

	public static TowerPool GetInstance
	{
		get { return Singleton<TowerPool>.GetInstance; }
	}

	public TowerBase this[int towerID]
	{
		get { throw new System.NotImplementedException(); }
	}

	/// <summary>
	/// Holds the towers while the fallen main core waits for its revival; with no tower built there is nothing to hold.
	/// </summary>
	public void BroadcastToWaitForCoreResurrection(bool waiting)
	{
	}
}
