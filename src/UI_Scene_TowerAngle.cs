/*
 * Lets the player turn a laser tower's facing in 90-degree steps relative to the camera, then
 * build it.
 */
using UnityEngine;

public class UI_Scene_TowerAngle : Scaleform.GFx.Movie 
{
	enum ANGLE
	{
		NORTH = 0, EAST, SOUTH, WEST
	}
	public UI_Scene_TowerAngle(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp) {}

	public void onNorthClicked()
	{
		TowerSetAngle(ANGLE.NORTH);
	}

	public void onSouthClicked()
	{
		TowerSetAngle(ANGLE.SOUTH);
	}

	public void onWestClicked()
	{
		TowerSetAngle(ANGLE.WEST);
	}

	public void onEastClicked()
	{
		TowerSetAngle(ANGLE.EAST);
	}

	/// <summary>
	/// Builds at the stored target index, closes this picker, restores default input and hides the
	/// angle marker.
	/// </summary>
	public void onOKClicked()
	{
		AngleSetter angleMesh = AngleSetter.CreateAngleSetter();
		TowerConstructionManager towerConstructionManager = GameAssetManagers.GetInstance.towerConstructionManager;
	
		towerConstructionManager.BuildLaserBeamTower(towerConstructionManager.targetBuildTowerIndex);

		sfMgr.DestroyMovie(this);
		GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod
		(IngameUI.eINPUTMETHOD.DEFAULT);
		angleMesh.DeActivateAngleObject();
	}

	/// <summary>
	/// Angles are added to the camera yaw: with a yaw of 30, WEST (3) gives 30 + 270 = 300 degrees;
	/// sums above 360 are passed on unchanged.
	/// </summary>
	void TowerSetAngle(ANGLE angle)
	{
		float cameraAngle = Camera.main.transform.rotation.eulerAngles.y;
		AngleSetter angleMesh = AngleSetter.CreateAngleSetter();
		angleMesh.RotateAngleObject(cameraAngle + 90 * (int)(angle));
	}
}
