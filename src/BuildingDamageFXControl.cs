using UnityEngine;

/// <summary>
/// Hit effects on cores and towers.
/// </summary>
public class BuildingDamageFXControl
{
	private BuildingDamageFXControl() { }

	public static BuildingDamageFXControl GetInstance
	{
		get { return Singleton<BuildingDamageFXControl>.GetInstance; }
	}

	public void PlayEffect(Transform at, CUnitTemplate attacker)
	{
		throw new System.NotImplementedException();
	}
}
