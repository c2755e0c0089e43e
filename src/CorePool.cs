using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cores of the battle and the ether count. The cores of the map come up through the wave
/// script: the first core activation starts the game. The main cores are the goals that the units
/// walk to; the stage fails when their hp is gone.
/// </summary>
public class CorePool
{
	/// <summary>
	/// The prefab of each core type (CoreBase.CORETYPE).
	/// </summary>
	private static readonly string[] CORE_PREFABS = { null, "Core/MainCore", "Core/SubCore", "Core/PortalCore" };

	public int CurrentEtherCount { get; set; }

	private List<CoreBase> cores = new List<CoreBase>();
	private List<int> goalList = new List<int>();

	private CorePool() { }

	public static CorePool GetInstance
	{
		get { return Singleton<CorePool>.GetInstance; }
	}

	public int MainCorestoalMaxHP
	{
		get
		{
			float total = 0f;
			foreach (CoreBase core in GetMainCoreList())
			{
				total += core.MaxHP;
			}
			return (int)total;
		}
	}

	/// <summary>
	/// Brings up the core of the map at that location during the battle.
	/// </summary>
	public int AddCoreNum
	{
		set { CreateCore(value); }
	}

	/// <summary>
	/// A new battle: no core yet, and the stage's ether.
	/// </summary>
	public void InitStageStart(string stageName)
	{
		cores.Clear();
		goalList.Clear();
		CurrentEtherCount = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().StartEther;
	}

	/// <summary>
	/// Brings up the core at that location; the game starts with it.
	/// </summary>
	public void ActivateCore(int location)
	{
		CreateCore(location);
		GameContext.GetInstance.gameData.isGameStart = true;
	}

	/// <summary>
	/// The live core of the id; null if it is gone.
	/// </summary>
	public CoreBase FindCoreModel(int coreID)
	{
		return cores.Find(core => core != null && core.id == coreID);
	}

	/// <summary>
	/// Whether units may go on attacking the core: it is there and, if a main core, still a goal.
	/// </summary>
	public bool IsTarget(int coreID)
	{
		CoreBase core = FindCoreModel(coreID);
		return core != null && (core.type != CoreBase.CORETYPE.MAIN_CORE || goalList.Contains(coreID & 0xFFFFFF));
	}

	public List<CoreBase> GetMainCoreList()
	{
		return cores.FindAll(core => core != null && core.type == CoreBase.CORETYPE.MAIN_CORE);
	}

	/// <summary>
	/// The main core (by its location) is no longer a goal of the units.
	/// </summary>
	public void RemoveGoalList(int index)
	{
		goalList.Remove(index);
	}

	public float GetMainCoreListCurrentTotalHP()
	{
		float total = 0f;
		foreach (CoreBase core in GetMainCoreList())
		{
			total += core.hp;
		}
		return total;
	}

	/// <summary>
	/// The main cores' hp over their maximum, 0 to 1; 0 while there is none.
	/// </summary>
	public float GetMainCoreHPPercentage()
	{
		int max = MainCorestoalMaxHP;
		return max > 0 ? GetMainCoreListCurrentTotalHP() / max : 0f;
	}

	/// <summary>
	/// The shield left on the main cores (a used-up shield counts 0).
	/// </summary>
	public float GetCoreCurrentShield()
	{
		float total = 0f;
		foreach (CoreBase core in GetMainCoreList())
		{
			total += core.Shield > 0f ? core.Shield : 0f;
		}
		return total;
	}

	public float GetCoreMaxShield()
	{
		float total = 0f;
		foreach (CoreBase core in GetMainCoreList())
		{
			total += core.MaxShield;
		}
		return total;
	}

	/// <summary>
	/// The main cores are hit but keep at least half their hp.
	/// </summary>
	public bool IsCoreDamagedAtFirst()
	{
		float hp = GetMainCoreListCurrentTotalHP();
		return hp < MainCorestoalMaxHP && hp >= MainCorestoalMaxHP / 2;
	}

	public bool IsCoreHPLessThanQuater()
	{
		return GetMainCoreListCurrentTotalHP() <= MainCorestoalMaxHP / 4;
	}

	public ETHER_TYPE GetCurrentEtherMode()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Makes the core of the current map at the location from its prefab and sets it up with the
	/// map's hp and shield; a main core becomes a goal.
	/// </summary>
	private void CreateCore(int location)
	{
		CMapTemplate.CoreInfo info = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().FindCore(location);
		string prefab = CORE_PREFABS[(int)info.type];
		GameObject coreObject = (GameObject)Object.Instantiate(Resources.Load(prefab), info.position, Quaternion.identity);
		coreObject.name = prefab.Substring(prefab.IndexOf('/') + 1) + location;
		CoreBase core = coreObject.GetComponentInChildren<CoreBase>();
		core.InitCore(info.type, info.hp, info.shield, location);
		cores.Add(core);
		if (info.type == CoreBase.CORETYPE.MAIN_CORE)
		{
			goalList.Add(location);
		}
	}
}
