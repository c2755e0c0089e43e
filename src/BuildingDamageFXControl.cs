using UnityEngine;

/// <summary>
/// Hit effects on cores and towers: the attacker's hit effect (a big unit's a bigger one) at the
/// point of the hit, for EFFECT_TIME seconds.
/// </summary>
public class BuildingDamageFXControl
{
	private const float EFFECT_TIME = 1f;

	private BuildingDamageFXControl() { }

	public static BuildingDamageFXControl GetInstance
	{
		get { return Singleton<BuildingDamageFXControl>.GetInstance; }
	}

	public void PlayEffect(Transform at, CUnitTemplate attacker)
	{
		string effect = attacker.m_SizeType == CEnums.SIZE_TYPE.SIZE_BIG ? "EnviFX/fx_hit_building_big" : "EnviFX/fx_hit_building";
		Object.Destroy(Object.Instantiate(Resources.Load(effect), at.position, Quaternion.identity), EFFECT_TIME);
	}
}
