/*
 * Fires a shell that first climbs along a ballistic arc and then homes in on a pooled target unit.
 * Init aims the climb at the target's centre and plays the launch animation. Update moves the
 * shell along the arc until the apex, then steers and speeds it toward the target's current
 * centre. When it comes close enough or passes the target, BulletExplosion applies damage, effect
 * and sound, and the object is deactivated for reuse. If the target is missing or gone, the shell
 * returns to its launch point and deactivates without damage.
 */
using UnityEngine;

public class BulletMortarLead : MonoBehaviour {

	/// <summary>
	/// Flight constants; Init writes these same values back, so a change here must also be made
	/// there.
	/// </summary>
	private float m_MoveDistance			=	3f;
	private float m_Gravity					=	2.45f;
	private float m_DistancePerTime			=	1f;
	private float bombDiatance 				=	0.2f;
	private float m_Accelerate				=	3f;
	
	private Vector3 m_TargetPoint			=	new Vector3();
	
	private Transform tailEffect;
	private ParticleEmitter fire;
	
	private Animation _GuideCannonAnimation;
	private Vector3	m_FrontDirection;
	private Vector3 m_UpDirection;
	private Vector3 m_MoveDirection;
	
	private float m_EndTime;
	private float m_CurrenteTime;
	private float m_V0;
	/// <summary>
	/// Arc height above the launch point reached on the previous frame, so each climb frame adds
	/// only the change in height.
	/// </summary>
	private float m_PreHeight;
	private float m_AttackDamage;
	private Vector3 BulletStartPos;
	
	private int m_TargetUnitID;
	private int m_TowerID;
	
	private UnitDamageFX DamageFX;
	private GameObject BulletFX;
	private EffectSoundPlayer towerEffectSoundPlayer;
	
	private Transform MotarLeadTransform;
	
	/// <summary>
	/// Places the shell at StartPos before Init, so the launch point and the heading toward the
	/// target are measured from there; damfx is kept for the hit effect and for DestroyBullet.
	/// </summary>
	public void SetProperty(int towerid, int unitID, float bulletDamage, ref UnitDamageFX damfx, Vector3 StartPos) {
		
		this.m_TowerID		=	towerid;
		this.m_TargetUnitID	=	unitID;
		this.m_AttackDamage	=	bulletDamage;
		this.DamageFX		=	damfx;
		
		this.transform.position	=	StartPos;
		
		Init();
	}
	
	// Use this for initialization
	void Start () {
		Init();

		Transform T_fxFire = transform.FindChild("fx_cannon_02_fire_cir");	
		fire = T_fxFire.GetComponent<ParticleEmitter>();
		
		tailEffect	=	this.transform.FindChild("fx_trail_line_Guided");
		
		// Trail and fire stay off during the climb; Update turns them on once the homing phase
		// starts.
		if(tailEffect && tailEffect.gameObject.active) {
			tailEffect.gameObject.active	=	false;
		}
		if(fire && fire.particleEmitter.emit) {
			fire.particleEmitter.emit	=	false;
		}
		
		towerEffectSoundPlayer = this.GetComponentInChildren<EffectSoundPlayer>();
	}
	
	/// <summary>
	/// Resets timers and speed so a reused shell starts fresh, since m_Accelerate grows every
	/// homing frame. With the defaults m_EndTime is 3/1 = 3 and m_V0 = 0.5*2.45*3 = 3.675, which
	/// puts the apex of V0*t - 0.5*g*t^2 at t = V0/g = 1.5, exactly m_EndTime/2, where Update ends
	/// the climb. When the target is not in the pool, m_EndTime stays 0, so Update skips the climb.
	/// </summary>
	void Init() {
		MotarLeadTransform		=	transform;
		BulletStartPos			=	this.transform.position;
		m_CurrenteTime			=	0f;
		m_PreHeight				=	0f;
		m_V0					=	0f;
		m_EndTime				=	0f;
		m_MoveDistance 			=	3f;
		m_Gravity					=	2.45f;
		m_DistancePerTime			=	1f;
		bombDiatance 				=	0.2f;
		m_Accelerate				=	3f;		
		
		UnitBase targetUnit	=	UnitPool.GetInstance[m_TargetUnitID];
		if(targetUnit != null) {
			m_TargetPoint = targetUnit.getCenterWeight();
			
			m_FrontDirection	=	m_TargetPoint - transform.position;
			m_FrontDirection.y	=	0;
			m_FrontDirection.Normalize();
			
			m_EndTime	=	m_MoveDistance/m_DistancePerTime;
			m_V0	=	0.5f*m_Gravity*m_EndTime;
			
			PlayGuideCannonAnimation("ani0");
		}
	}
	
	/// <summary>
	/// Accepts a new speed only when one frame at it moves no farther than bombDiatance; at a
	/// deltaTime of 0.02 that caps it at 10.
	/// </summary>
	private float Accelerate {
		get {
			return m_Accelerate;
		}
		set {
			if(Time.deltaTime*value <= bombDiatance) {
				m_Accelerate = value;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Flight time runs 1.5 times faster than real time, so the 1.5-unit climb lasts about one
		// real second.
		m_CurrenteTime += Time.deltaTime*1.5f;
		
		if(m_CurrenteTime < m_EndTime/2f) {
			Vector3 direction = m_FrontDirection*(Time.deltaTime/m_EndTime*m_MoveDistance);
			// Height on the curve minus the previous frame's height gives this frame's rise; at t
			// = 1.5 the curve peaks at 3.675*1.5 - 1.225*2.25 = 2.75625.
			m_UpDirection.y		=	m_V0*m_CurrenteTime - 0.5f*m_Gravity*m_CurrenteTime*m_CurrenteTime;
			m_UpDirection.y		=	m_UpDirection.y - m_PreHeight;
			m_PreHeight = m_V0*m_CurrenteTime - 0.5f*m_Gravity*m_CurrenteTime*m_CurrenteTime;
			
			m_MoveDirection		=	m_UpDirection + direction;
			MotarLeadTransform.position		+=	m_MoveDirection;
			
			
		} else {
			if(tailEffect && !tailEffect.gameObject.active) {
				tailEffect.gameObject.active	=	true;
			}
			if(fire && !fire.particleEmitter.emit) {
				fire.particleEmitter.Emit();
			}
			// A target id of 0 means none; the shell returns to its launch point and deactivates
			// without dealing damage.
			if(m_TargetUnitID != 0) {
				UnitBase targetUnit = UnitPool.GetInstance[m_TargetUnitID];
				if(targetUnit != null) {
					m_TargetPoint = targetUnit.getCenterWeight();
					
					m_MoveDirection = m_TargetPoint - MotarLeadTransform.position;
					m_MoveDirection.Normalize();				
					
					Vector3 direction = MotarLeadTransform.forward;
					// forward was set to the previous frame's move direction at the bottom of
					// Update, so this angle shows how far the direction to the target has swung
					// since then; 90 degrees or more means the target is now behind the shell.
					float angle = Vector3.Angle(direction,m_MoveDirection);
					
					float diaDistance = Vector3.SqrMagnitude(MotarLeadTransform.position - m_TargetPoint);
					
					// A hit is either coming within bombDiatance (0.04 when squared, with the
					// default 0.2) or passing the target; the shell snaps onto the centre before
					// damage is dealt.
					if(diaDistance <= bombDiatance*bombDiatance || angle >= 90) {
						MotarLeadTransform.position	=	m_TargetPoint;
						BulletExplosion();
						
						if(null != DamageFX) {
							this.DamageFX.DestroyBullet();	
						}
						GameObject.Destroy(this.BulletFX);
						transform.gameObject.SetActiveRecursively(false);
					} else {
						
						// Speed grows by 0.45 per frame from the 3 set in Init, so after 20 homing
						// frames it is 12.
						m_Accelerate = m_Accelerate+0.45f;
						
						MotarLeadTransform.position	+=	m_MoveDirection*Time.deltaTime*m_Accelerate;
						
						if(angle > 5) {
							// Turn fraction is 120*deltaTime/angle, clamped to 1; at 0.02 s and 30
							// degrees it is 0.08.
							float rotationalSpeed = 120*Time.deltaTime/angle;
							rotationalSpeed	=	Mathf.Clamp(rotationalSpeed,0,1.0f);
							
							Quaternion fromToSlerp = Quaternion.LookRotation(direction);
							Quaternion toSlerp = Quaternion.LookRotation(m_MoveDirection);
							Quaternion slerp = Quaternion.Lerp(fromToSlerp,toSlerp,rotationalSpeed);
							
							Vector3 moveInfo = m_MoveDirection;
							moveInfo.y	=	0;
							MotarLeadTransform.position	+=	moveInfo*Time.deltaTime;
							MotarLeadTransform.forward	=	direction + slerp*(Vector3.forward);
						}
					}
					
					
				} else {
					// The target has left the pool; clearing the id sends later frames into the
					// no-target branch.
					this.m_TargetUnitID	=	0;
					this.transform.position	=	this.BulletStartPos;
					GameObject.Destroy(this.BulletFX);
					transform.gameObject.SetActiveRecursively(false);
				}
				
			} else {
				this.transform.position	=	this.BulletStartPos;
				
				GameObject.Destroy(this.BulletFX);
				transform.gameObject.SetActiveRecursively(false);
			}
		}
		
		// Points the shell along its last move; this is skipped for a zero move, which has no
		// heading.
		if(!m_MoveDirection.Equals(Vector3.zero)) {
			MotarLeadTransform.forward		=	m_MoveDirection;
		}
	}
	
	/// <summary>
	/// Damage goes only to a living target that implements IDamageReceiver, and carries the tower
	/// id and the target template's size, shield and shell type.
	/// </summary>
	private void BulletExplosion()
	{
		if(this.m_TargetUnitID==0) {
			GameObject.Destroy(this.BulletFX);
			return;
		}
		
		UnitPool monsterpool = UnitPool.GetInstance;
		UnitBase monster = monsterpool[this.m_TargetUnitID];
		
		if(monster != null && !monster.IsUnitDie())
		{
			IDamageReceiver damageReceiver = monster as IDamageReceiver;
			if(damageReceiver != null)
			{
				DamageProperty damageProperty = new DamageProperty();
					
				damageProperty.SetDamageProperty(m_AttackDamage, this.m_TowerID, monster.m_UnitTemplate.m_SizeType, monster.m_UnitTemplate.m_Shild, monster.m_UnitTemplate.m_ShellType);
				
				damageReceiver.ApplyDamage(damageProperty);
			}
			
		}
		if(DamageFX != null) {
			DamageFX.PlayEffect(monster.id);
		}
		
		if (towerEffectSoundPlayer)
			towerEffectSoundPlayer.Play("SE_MISSILE_BOOM", "TowerSE",false);

		if(towerEffectSoundPlayer != null)
			towerEffectSoundPlayer.waitDestroy();

		GameObject.Destroy(this.BulletFX);
	}
	
	/// <summary>
	/// Needs MotarLeadTransform, which Init assigns before calling here.
	/// </summary>
	protected void PlayGuideCannonAnimation(string aniname) {
		_GuideCannonAnimation		=	MotarLeadTransform.animation;
		_GuideCannonAnimation.clip	=	_GuideCannonAnimation.GetClip(aniname);
		_GuideCannonAnimation.Play();
	}
}
