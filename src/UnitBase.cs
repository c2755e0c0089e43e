using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An enemy unit. It walks its path to the main core; when its range (the UnitRange trigger under
/// it) meets a core, it stops and fires at that core, and a ground unit likewise at a tower until
/// the tower falls. Hits take its shield first, then its hp; a
/// unit whose hp runs out is killed, pays its money and counts for the score.
/// </summary>
public class UnitBase : MonoBehaviour, IDamageReceiver
{
	/// <summary>
	/// Seconds between two shots.
	/// </summary>
	private const float ATTACK_TIME = 1f;
	private const string GUN_PREFAB = "Bullet/BulletUnitGun";

	public int id;
	public float m_UnitEnegy;
	public CUnitTemplate m_UnitTemplate;

	private UnitDamageShield damageShield;
	private UnitwalkingMover mover;
	private int birthDay;
	private int targetCoreID = -1;
	private int targetTowerID = -1;
	private float attackTime;
	private bool waiting;
	private bool removed;
	private List<GameObject> shots = new List<GameObject>();

	/// <summary>
	/// Sets the unit up as its template, sent in the wave (birthDay) along the path, and puts it
	/// into the UnitPool.
	/// </summary>
	public void InitUnit(CUnitTemplate template, int wave, List<Vector3> path)
	{
		m_UnitTemplate = template;
		m_UnitEnegy = template.m_HP;
		damageShield = new UnitDamageShield(template.m_Shild);
		birthDay = wave;
		mover = new UnitwalkingMover(path);
		GetComponentInChildren<UnitRange>().GetComponent<SphereCollider>().radius = template.GetAttackRange();
		id = UnitPool.GetInstance.Add(this);
	}

	private void Update()
	{
		if (waiting || removed || m_UnitTemplate == null)
			return;

		if (targetTowerID >= 0 && TowerPool.GetInstance[targetTowerID] == null)
			targetTowerID = -1;
		if (targetCoreID < 0 && targetTowerID < 0)
		{
			mover.Move(transform, m_UnitTemplate.GetMoveSpeed() * Time.deltaTime);
			return;
		}

		attackTime -= Time.deltaTime;
		if (attackTime <= 0f)
		{
			attackTime = ATTACK_TIME;
			Fire();
		}
	}

	private void Fire()
	{
		GameObject shot = (GameObject)Instantiate(Resources.Load(GUN_PREFAB), transform.position, Quaternion.identity);
		BulletUnitGun gun = shot.GetComponent<BulletUnitGun>();
		if (targetCoreID >= 0)
			gun.SetProperty(targetCoreID, m_UnitTemplate.GetAtkPower(), m_UnitTemplate.GetAttackRange());
		else
			gun.SetProperty(targetCoreID, targetTowerID, m_UnitTemplate.GetAtkPower(), m_UnitTemplate.GetAttackRange(), ATTACK_TARGET.TOWER);
		gun.LogAttackerInfo(id, birthDay, m_UnitEnegy, damageShield.m_Shield);
		gun.Caller = this;
		shots.RemoveAll(s => s == null);
		shots.Add(shot);
	}

	public float ApplyDamage(DamageProperty dp)
	{
		if (removed || IsUnitDie())
			return 0f;

		m_UnitEnegy -= damageShield.Absorb(dp.Damage);
		if (IsUnitDie())
		{
			DestroyUnit();
		}
		return dp.Damage;
	}

	/// <summary>
	/// The unit's range has met a core: the first one met becomes its target.
	/// </summary>
	public void AddTargetCore(int coreID)
	{
		if (targetCoreID < 0)
		{
			targetCoreID = coreID;
			attackTime = 0f;
		}
	}

	/// <summary>
	/// The unit's range has met a tower (by its base index): the first one met becomes its target.
	/// </summary>
	public void AddTargetTower(int towerID)
	{
		if (targetTowerID < 0)
		{
			targetTowerID = towerID;
			attackTime = 0f;
		}
	}

	/// <summary>
	/// The unit leaves the field through a portal core.
	/// </summary>
	public void GetOnBoard()
	{
		Remove();
	}

	public Vector3 getCenterWeight()
	{
		return transform.position + Vector3.up * 0.5f;
	}

	public bool IsUnitDie()
	{
		return m_UnitEnegy <= 0f;
	}

	/// <summary>
	/// Takes the unit off the field; one whose hp is used up is killed: it pays its money and
	/// counts for the score and the kill count.
	/// </summary>
	public void DestroyUnit()
	{
		if (removed)
			return;

		if (IsUnitDie())
		{
			GameData gameData = GameContext.GetInstance.gameData;
			gameData.gameScore.AddResource(m_UnitTemplate.m_Money);
			gameData.AddKillCount();
		}
		Remove();
	}

	/// <summary>
	/// Holds the unit (true) while the fallen main core waits for its revival or when the game is
	/// over; its shots in flight are dropped.
	/// </summary>
	public void WaitForCoreResurrection(bool wait)
	{
		waiting = wait;
		if (!wait)
			return;
		foreach (GameObject shot in shots)
		{
			if (shot != null)
				Destroy(shot);
		}
		shots.Clear();
	}

	/// <summary>
	/// A unit whose target core is gone, or no longer a goal, walks on.
	/// </summary>
	public void RefreshTarget()
	{
		if (targetCoreID >= 0 && !CorePool.GetInstance.IsTarget(targetCoreID))
		{
			targetCoreID = -1;
		}
	}

	private void Remove()
	{
		removed = true;
		UnitPool.GetInstance.Remove(id);
		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		UnitPool.GetInstance.Remove(id);
	}
}
