using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A built tower on a base. Once a shot is ready it shoots the nearest unit in its range (the
/// mortar through a guided shell, the energy beam every unit in its line), with the damage and
/// rate of its template as the equipped cards change them (the rate doubled during a tower boost);
/// units' shots take its hp, and at none it falls. A template without hp stands for good.
/// </summary>
public class TowerBase : MonoBehaviour, IDamageReceiver
{
	// Tower kinds (id / 100): the gun hits air and ground units, the anti-air only air units, the
	// others only ground units.
	private const int GUN_TYPE = 2;
	private const int MORTAR_TYPE = 4;
	private const int ANTIAIR_TYPE = 5;
	private const float BEAM_HALF_WIDTH = 1.5f;

	public int TowerID;
	public int BaseIndex;
	public CTowerTemplate Template;
	public float HP;
	public float AttackPower;
	public float AttackDelay;
	public bool waitForCoreResurrection;

	private float attackTimer;
	private List<BulletMortarLead> shells = new List<BulletMortarLead>();

	public void Init(int baseIndex, CTowerTemplate template, TowerAttributeModifier.ModifyingData cardEffect)
	{
		BaseIndex = baseIndex;
		TowerID = template.m_ModelID;
		Template = template;
		HP = template.m_HP;
		AttackPower = template.GetAtkPower();
		AttackDelay = template.GetFireRate() > 0 ? 10f / template.GetFireRate() : 0f;
		if (cardEffect)
		{
			AttackPower *= cardEffect.attackPowerModifyValue;
			AttackDelay *= cardEffect.attackSpeedModifyingValue;
		}
		attackTimer = AttackDelay;
	}

	void Update()
	{
		if (waitForCoreResurrection || AttackPower <= 0f)
			return;

		// The tower boost ether readies shots twice as fast.
		attackTimer += Time.deltaTime * (CorePool.GetInstance.IsEtherRunning(ETHER_TYPE.BOOST_TOWER) ? 2f : 1f);
		if (attackTimer < AttackDelay)
			return;

		if (TowerID == Clip_TowerBuildButton.ID_Laser_LV4A)
		{
			List<UnitBase> inLine = FindUnits(true);
			if (inLine.Count > 0)
			{
				attackTimer = 0f;
				foreach (UnitBase unit in inLine)
					Hit(unit);
			}
			return;
		}

		UnitBase target = null;
		float nearest = float.MaxValue;
		foreach (UnitBase unit in FindUnits(false))
		{
			float distance = DistanceTo(unit);
			if (distance < nearest)
			{
				nearest = distance;
				target = unit;
			}
		}
		if (target == null)
			return;

		attackTimer = 0f;
		if (TowerID / 100 == MORTAR_TYPE)
			FireShell(target);
		else
			Hit(target);
	}

	/// <summary>
	/// The live units in range that the tower's kind can hit; for the beam, those in its line.
	/// </summary>
	private List<UnitBase> FindUnits(bool inBeamLine)
	{
		List<UnitBase> found = new List<UnitBase>();
		foreach (UnitBase unit in UnitPool.GetInstance.GetUnits())
		{
			float distance = DistanceTo(unit);
			if (unit.IsUnitDie() || distance < Template.m_AttackMinRange || distance > Template.m_AttackMaxRange)
				continue;
			int kind = TowerID / 100;
			if (unit.m_UnitTemplate.IsAirUnit ? kind != GUN_TYPE && kind != ANTIAIR_TYPE : kind == ANTIAIR_TYPE)
				continue;
			if (inBeamLine)
			{
				Vector3 offset = unit.transform.position - transform.position;
				offset.y = 0f;
				if (Vector3.Dot(offset, transform.forward) <= 0f || Vector3.Cross(offset, transform.forward).magnitude > BEAM_HALF_WIDTH)
					continue;
			}
			found.Add(unit);
		}
		return found;
	}

	private float DistanceTo(UnitBase unit)
	{
		Vector3 offset = unit.transform.position - transform.position;
		offset.y = 0f;
		return offset.magnitude;
	}

	private void Hit(UnitBase unit)
	{
		DamageProperty damageProperty = new DamageProperty();
		damageProperty.SetDamageProperty(AttackPower, TowerID, unit.m_UnitTemplate.m_SizeType, unit.m_UnitTemplate.m_Shild, unit.m_UnitTemplate.m_ShellType);
		unit.ApplyDamage(damageProperty);
	}

	/// <summary>
	/// A guided shell from the tower's top at the unit; a shell that has landed is used again.
	/// </summary>
	private void FireShell(UnitBase unit)
	{
		BulletMortarLead shell = shells.Find(s => !s.gameObject.active);
		if (shell == null)
		{
			shell = ((GameObject)Instantiate(Resources.Load("Bullet/BulletMortarLead"))).GetComponent<BulletMortarLead>();
			shells.Add(shell);
		}
		shell.gameObject.SetActiveRecursively(true);
		UnitDamageFX damageFX = null;
		shell.SetProperty(TowerID, unit.id, AttackPower, ref damageFX, transform.position + Vector3.up);
	}

	/// <summary>
	/// A ground unit whose range meets the tower stops and fires at it; a flying unit passes over.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		UnitRange range = other.GetComponent<UnitRange>();
		if (range == null)
			return;
		UnitWalking unit = range.transform.root.GetComponentInChildren<UnitWalking>();
		if (unit != null)
			unit.AddTargetTower(BaseIndex);
	}

	public float ApplyDamage(DamageProperty dp)
	{
		if (Template.m_HP <= 0f)
			return HP;

		HP -= dp.Damage;
		if (HP <= 0f)
		{
			TowerPool.GetInstance.Remove(this);
			Destroy(gameObject);
		}
		return HP;
	}
}
