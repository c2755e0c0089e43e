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
	/// <summary>
	/// A sub core built with ether: its hp and shield, and its id, ADDED_SUBCORE_ID plus its base.
	/// </summary>
	private const float ADDED_SUBCORE_HP = 100f;
	private const float ADDED_SUBCORE_SHIELD = 50f;
	private const int ADDED_SUBCORE_ID = 1000;
	/// <summary>
	/// The shield that an equipped Core Shield card adds to each main core, a card level.
	/// </summary>
	private const float CORE_CARD_SHIELD = 100f;

	public int CurrentEtherCount { get; set; }

	private List<CoreBase> cores = new List<CoreBase>();
	private List<int> goalList = new List<int>();
	private List<CoreTimedEther> timedEthers = new List<CoreTimedEther>();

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
	/// A new battle: no core yet, and the stage's ether with one more for each level of the equipped Ether cards.
	/// </summary>
	public void InitStageStart(string stageName)
	{
		cores.Clear();
		goalList.Clear();
		timedEthers.Clear();
		CurrentEtherCount = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().StartEther + GetEquippedCardLevels(CardType.Ether);
	}

	/// <summary>
	/// The levels of the equipped cards of the type, added up.
	/// </summary>
	private static int GetEquippedCardLevels(CardType type)
	{
		int levels = 0;
		foreach (CardBase card in GameContext.GetInstance.gameData.GetPocket.GetCardSlot.GetCards())
		{
			if (card.GetCardType == type)
				levels += card.CardLevel;
		}
		return levels;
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

	/// <summary>
	/// The timed ether running: TIME_STOP, BOOST_TOWER, TIMED_BOTH for both, or NONE.
	/// </summary>
	public ETHER_TYPE GetCurrentEtherMode()
	{
		bool timeStop = IsEtherRunning(ETHER_TYPE.TIME_STOP);
		bool boost = IsEtherRunning(ETHER_TYPE.BOOST_TOWER);
		if (timeStop && boost)
			return ETHER_TYPE.TIMED_BOTH;
		return timeStop ? ETHER_TYPE.TIME_STOP : boost ? ETHER_TYPE.BOOST_TOWER : ETHER_TYPE.NONE;
	}

	public bool IsEtherRunning(ETHER_TYPE etherType)
	{
		return timedEthers.Exists(ether => ether.etherType == etherType);
	}

	public void AddTimedEther(CoreTimedEther ether)
	{
		timedEthers.Add(ether);
	}

	public void RemoveTimedEther(CoreTimedEther ether)
	{
		timedEthers.Remove(ether);
	}

	/// <summary>
	/// Makes the core of the current map at the location from its prefab and sets it up with the
	/// map's hp and shield (a main core's with the equipped Core Shield cards' shield); a main core
	/// becomes a goal.
	/// </summary>
	private void CreateCore(int location)
	{
		CMapTemplate.CoreInfo info = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().FindCore(location);
		float shield = info.type == CoreBase.CORETYPE.MAIN_CORE ? info.shield + CORE_CARD_SHIELD * GetEquippedCardLevels(CardType.CoreShield) : info.shield;
		CreateCore(info.type, info.position, info.hp, shield, location, false);
		if (info.type == CoreBase.CORETYPE.MAIN_CORE)
		{
			goalList.Add(location);
		}
	}

	/// <summary>
	/// Builds a sub core on the base (the ether sub-core); the base stays closed while it stands.
	/// </summary>
	public void AddSubCore(int baseIndex)
	{
		GameAssetManagers gam = GameAssetManagers.GetInstance;
		Vector3 position = gam.ingameMapManager.GetCurrenteMapTemplate().BaseTower[baseIndex]._v3PositionCenter;
		CoreBase core = CreateCore(CoreBase.CORETYPE.SUB_CORE, position, ADDED_SUBCORE_HP, ADDED_SUBCORE_SHIELD, ADDED_SUBCORE_ID + baseIndex, true);
		gam.ingameMapManager.AddSubCoreTowerBaseIndex(core.id, baseIndex);
		gam.subMissionEventCollector.SubCoresBuilt++;
	}

	/// <summary>
	/// Makes the core from its type's prefab; a sub core that falls counts as lost for the sub-missions.
	/// </summary>
	private CoreBase CreateCore(CoreBase.CORETYPE type, Vector3 position, float hp, float shield, int coreID, bool isAdded)
	{
		string prefab = CORE_PREFABS[(int)type];
		GameObject coreObject = (GameObject)Object.Instantiate(Resources.Load(prefab), position, Quaternion.identity);
		coreObject.name = prefab.Substring(prefab.IndexOf('/') + 1) + coreID;
		CoreBase core = coreObject.GetComponentInChildren<CoreBase>();
		core.InitCore(type, hp, shield, coreID, isAdded);
		cores.Add(core);
		if (type == CoreBase.CORETYPE.SUB_CORE)
		{
			core.OnCoreDestroyed += id =>
			{
				if (cores.Remove(core))
					GameAssetManagers.GetInstance.subMissionEventCollector.SubCoresLost++;
			};
		}
		return core;
	}
}
