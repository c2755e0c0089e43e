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

	public void BroadcastToWaitForCoreResurrection(bool waiting)
	{
		throw new System.NotImplementedException();
	}
}
