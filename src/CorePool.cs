using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cores of the battle and the ether count.
/// </summary>
public class CorePool
{
	public int CurrentEtherCount { get; set; }

	private CorePool() { }

	public static CorePool GetInstance
	{
		get { return Singleton<CorePool>.GetInstance; }
	}

	public int MainCorestoalMaxHP
	{
		get { throw new System.NotImplementedException(); }
	}

	public int AddCoreNum
	{
		set { throw new System.NotImplementedException(); }
	}

	public void InitStageStart(string stageName)
	{
		throw new System.NotImplementedException();
	}

	public void ActivateCore(int location)
	{
		throw new System.NotImplementedException();
	}

	public CoreBase FindCoreModel(int coreID)
	{
		throw new System.NotImplementedException();
	}

	public List<CoreBase> GetMainCoreList()
	{
		throw new System.NotImplementedException();
	}

	public void RemoveGoalList(int index)
	{
		throw new System.NotImplementedException();
	}

	public float GetMainCoreListCurrentTotalHP()
	{
		throw new System.NotImplementedException();
	}

	public float GetMainCoreHPPercentage()
	{
		throw new System.NotImplementedException();
	}

	public float GetCoreCurrentShield()
	{
		throw new System.NotImplementedException();
	}

	public float GetCoreMaxShield()
	{
		throw new System.NotImplementedException();
	}

	public bool IsCoreDamagedAtFirst()
	{
		throw new System.NotImplementedException();
	}

	public bool IsCoreHPLessThanQuater()
	{
		throw new System.NotImplementedException();
	}

	public ETHER_TYPE GetCurrentEtherMode()
	{
		throw new System.NotImplementedException();
	}
}
