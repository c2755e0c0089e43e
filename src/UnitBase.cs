using UnityEngine;

/// <summary>
/// An enemy unit.
/// </summary>
public class UnitBase : MonoBehaviour, IDamageReceiver
{
	public int id;
	public float m_UnitEnegy;
	public CUnitTemplate m_UnitTemplate;

	public float ApplyDamage(DamageProperty dp)
	{
		throw new System.NotImplementedException();
	}

	public void AddTargetCore(int coreID)
	{
		throw new System.NotImplementedException();
	}

	public void GetOnBoard()
	{
		throw new System.NotImplementedException();
	}

	public Vector3 getCenterWeight()
	{
		throw new System.NotImplementedException();
	}

	public bool IsUnitDie()
	{
		throw new System.NotImplementedException();
	}

	public void DestroyUnit()
	{
		throw new System.NotImplementedException();
	}
}
