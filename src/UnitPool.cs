using UnityEngine;

/// <summary>
/// The enemy units alive in the battle.
/// </summary>
public class UnitPool
{
	private UnitPool() { }

	public static UnitPool GetInstance
	{
		get { return Singleton<UnitPool>.GetInstance; }
	}

	public UnitBase this[int unitID]
	{
		get { throw new System.NotImplementedException(); }
	}

	public int GetUnitCount()
	{
		throw new System.NotImplementedException();
	}

	public void RefreshCongestedAttacker(int frameInterval)
	{
		throw new System.NotImplementedException();
	}

	public void NotifyWaitForCoreResurrectionToAllUnits(bool resume)
	{
		throw new System.NotImplementedException();
	}

	public void NotifyGameOverAllUnits()
	{
		throw new System.NotImplementedException();
	}
}
