using UnityEngine;

/// <summary>
/// The core laser's shot (prefab "BulletEther"): it falls at its speed onto the hit point, where it
/// blasts the units within the radius: a small unit is destroyed, a big one (the bosses are big)
/// loses bossDamagePercent of its full hp and shield. The laser's target marker goes with it.
/// </summary>
public class BulletEtherAttack : MonoBehaviour
{
	private Vector3 hitPoint;
	private float bossDamagePercent;
	private float explosionRadius;
	private float bulletSpeed;
	private bool fired;

	public void SetProperty(Vector3 hitPoint, float bossDamagePercent, float explosionRadius, float bulletSpeed)
	{
		this.hitPoint = hitPoint;
		this.bossDamagePercent = bossDamagePercent;
		this.explosionRadius = explosionRadius;
		this.bulletSpeed = bulletSpeed;
		fired = true;
	}

	private void Update()
	{
		if (!fired)
			return;

		Vector3 toHit = hitPoint - transform.position;
		float step = bulletSpeed * Time.deltaTime;
		if (toHit.magnitude > step)
		{
			transform.position = transform.position + toHit.normalized * step;
			return;
		}

		fired = false;
		foreach (Collider hit in Physics.OverlapSphere(hitPoint, explosionRadius, 1 << LayerMask.NameToLayer("UnitNavi")))
		{
			UnitBase unit = hit.transform.root.GetComponentInChildren<UnitBase>();
			DamageProperty damage = new DamageProperty();
			damage.Damage = unit.m_UnitTemplate.m_HP + unit.m_UnitTemplate.m_Shild;
			if (unit.m_UnitTemplate.m_SizeType == CEnums.SIZE_TYPE.SIZE_BIG)
				damage.Damage *= bossDamagePercent;
			unit.ApplyDamage(damage);
		}

		UI_Scene_BattleField battleField = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		if (battleField != null)
			battleField.DeleteCoreAtkPos();
		Destroy(gameObject);
	}
}
