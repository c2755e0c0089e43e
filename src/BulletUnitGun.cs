/*
 * Moves a unit's projectile in a straight line from its spawn point toward a core or tower. Once
 * it has covered a set distance, it damages that building, plays a hit effect and destroys itself.
 * SetProperty must run before Start, which reads the target kind and id to fix the direction.
 * LogAttackerInfo supplies attacker details, which are passed on only for core hits. If the target
 * cannot be found at Start, the projectile is destroyed at once.
 */
using UnityEngine;

public class BulletUnitGun : MonoBehaviour {
	
	private Vector3 railDireciton = new Vector3();
	private Vector3 targetPos = new Vector3();
	private Vector3 startPos;
	
	private float m_AttackDamage;
	private int m_TargetCoreID;
	private int m_TargetTowerID;
	
	public int BirthDay;
	public float AttackerHP;
	public float AttackerShield;
	public int AttackerID;
	
	/// <summary>
	/// Set by SetProperty to 1.1 times the given radius.
	/// </summary>
	private float m_Range;
	
	protected ATTACK_TARGET m_AttackTarget;
	
	public UnitBase Caller;
	
	private Transform unitgunTransform;
	
	// Use this for initialization
	void Start () {
		unitgunTransform = transform;
		
		CStageBase stage = GameContext.GetInstance.stage;
		if(stage != null) {
			if(m_AttackTarget == ATTACK_TARGET.CORE) {
				startPos = unitgunTransform.position;
				
				CoreBase Core = CorePool.GetInstance.FindCoreModel(m_TargetCoreID);
				if(Core!=null) {
					targetPos = Core.transform.position;
					railDireciton = targetPos - startPos;
					railDireciton.Normalize();
				} else {
					GameObject.Destroy(gameObject);
				}
				
			} else if(this.m_AttackTarget == ATTACK_TARGET.TOWER) {
				this.startPos = transform.position;
				TowerBase tower = TowerPool.GetInstance[this.m_TargetTowerID];
				if(tower!=null) {
					targetPos = tower.transform.position;
					railDireciton = targetPos - startPos;
					railDireciton.Normalize();
				} else {
					GameObject.Destroy(gameObject);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Flies until the squared distance from the start exceeds 2*m_Range^2, about 1.41*m_Range.
		// For radius 10 the range is 11, and the shot lands after about 15.6 units, whatever the
		// target's actual distance.
		if(Vector3.SqrMagnitude(this.startPos - unitgunTransform.position) <= m_Range*m_Range*2) {
			// A fixed step of 0.04 units per frame, times GameSpeed, not scaled by deltaTime.
			unitgunTransform.position	+=	railDireciton*(0.2f/5.0f)*GameContext.GetInstance.gameData.GameSpeed;
		} else {
			AttackTarget();
			GameObject.Destroy(gameObject);
		}
		
	}
	
	/// <summary>
	/// Finds the target by id again at impact; if it has gone, nothing is damaged and Update still
	/// destroys the object.
	/// </summary>
	void AttackTarget()
	{
		CStageBase stage = GameContext.GetInstance.stage;
		
		if(stage != null)
		{
			if(m_AttackTarget == ATTACK_TARGET.CORE) {
				CoreBase core = CorePool.GetInstance.FindCoreModel(this.m_TargetCoreID);
				if(core != null) {
					IDamageReceiver damageReceiver = CorePool.GetInstance.FindCoreModel(this.m_TargetCoreID);
					if(damageReceiver!=null)
					{
						DamageProperty damageProperty = new DamageProperty();				
						damageProperty.Damage = m_AttackDamage;
						damageProperty.BirthDay = BirthDay;
						damageProperty.AttackerHP = AttackerHP;
						damageProperty.AttackerShield = AttackerShield;
						damageProperty.AttackerID = AttackerID;
							
						damageReceiver.ApplyDamage(damageProperty);
						
						// Steps back one unit along the path so the effect plays in front of the
						// core; Caller must be set, since its template selects the effect.
						unitgunTransform.position -= railDireciton;
						BuildingDamageFXControl.GetInstance.PlayEffect(unitgunTransform, Caller.m_UnitTemplate);
						GameObject.Destroy(gameObject);
					}
				}
				
			} else if(m_AttackTarget == ATTACK_TARGET.TOWER) {
				TowerBase tower = TowerPool.GetInstance[this.m_TargetTowerID];
				if(tower != null) {
					IDamageReceiver damageReceiver = TowerPool.GetInstance[this.m_TargetTowerID];
					
					if(damageReceiver!=null)
					{
						DamageProperty damageProperty	=	new DamageProperty();				
						damageProperty.Damage = m_AttackDamage;
							
						damageReceiver.ApplyDamage(damageProperty);
						
						// Tower hits back off only half a unit and pass just the damage, without
						// attacker details.
						unitgunTransform.position -= railDireciton*0.5f;
						BuildingDamageFXControl.GetInstance.PlayEffect(unitgunTransform, Caller.m_UnitTemplate);
						GameObject.Destroy(gameObject);
					}
					
				}
				
			}
		}
	}

	public void Move()
	{
		
	}
	
	public void SetProperty(int coreID, float damage, float radius)
	{
		this.m_TargetCoreID = coreID;
		this.m_AttackDamage = damage;
		this.m_Range			=	radius*1.1f;
	}
	
	public void SetProperty(int coreID, int towerID, float damage, float radius, ATTACK_TARGET attackTarget)
	{
		this.m_TargetCoreID	 	= coreID;
		this.m_TargetTowerID	 	= towerID;
		this.m_AttackDamage		= damage;
		this.m_Range			=	radius*1.1f;
		this.m_AttackTarget 	= attackTarget;
	}
	
	/// <summary>
	/// These values reach the target only through the DamageProperty built on a core hit.
	/// </summary>
	public void LogAttackerInfo(int attackerID, int birthDay, float attackerHP, float attackerShield) {
		AttackerID = attackerID;
		BirthDay = birthDay;
		AttackerHP = attackerHP;
		AttackerShield = attackerShield;
	}
}
