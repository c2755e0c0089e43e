using System.Collections.Generic;

/// <summary>
/// The enemy units alive in the battle, by id.
/// </summary>
public class UnitPool
{
	private Dictionary<int, UnitBase> units = new Dictionary<int, UnitBase>();
	private int lastID;
	private int frames;
	private bool holding;

	private UnitPool() { }

	public static UnitPool GetInstance
	{
		get { return Singleton<UnitPool>.GetInstance; }
	}

	/// <summary>
	/// The live unit of the id; null if there is none.
	/// </summary>
	public UnitBase this[int unitID]
	{
		get
		{
			UnitBase unit;
			return units.TryGetValue(unitID, out unit) ? unit : null;
		}
	}

	public int GetUnitCount()
	{
		return units.Count;
	}

	/// <summary>
	/// The live units, in a list of their own (a unit that falls meanwhile leaves the pool, not the list).
	/// </summary>
	public List<UnitBase> GetUnits()
	{
		return new List<UnitBase>(units.Values);
	}

	/// <summary>
	/// Whether the units are held (the fallen main core waits for its revival, or the game is over).
	/// </summary>
	public bool IsHolding
	{
		get { return holding; }
	}

	/// <summary>
	/// A new battle: no unit, none held.
	/// </summary>
	public void Clear()
	{
		units.Clear();
		holding = false;
	}

	/// <summary>
	/// Puts a new unit into the pool (held, if the units are held); returns its id.
	/// </summary>
	public int Add(UnitBase unit)
	{
		units[++lastID] = unit;
		if (holding)
			unit.WaitForCoreResurrection(true);
		return lastID;
	}

	public void Remove(int unitID)
	{
		units.Remove(unitID);
	}

	/// <summary>
	/// Every frameInterval frames, the units that attack a core that is gone walk on.
	/// </summary>
	public void RefreshCongestedAttacker(int frameInterval)
	{
		if (++frames % frameInterval != 0)
			return;
		foreach (UnitBase unit in GetUnits())
		{
			unit.RefreshTarget();
		}
	}

	/// <summary>
	/// Holds every unit, and those that come later, while the fallen main core waits for its revival
	/// (false), and lets them go on once it is revived (true).
	/// </summary>
	public void NotifyWaitForCoreResurrectionToAllUnits(bool resume)
	{
		holding = !resume;
		foreach (UnitBase unit in GetUnits())
		{
			unit.WaitForCoreResurrection(!resume);
		}
	}

	/// <summary>
	/// The game is over: every unit stops.
	/// </summary>
	public void NotifyGameOverAllUnits()
	{
		NotifyWaitForCoreResurrectionToAllUnits(false);
	}
}
