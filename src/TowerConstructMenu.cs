using UnityEngine;

/// <summary>
/// A tower construction menu of the build screen (the root of its buttons). A tap on a button of
/// the movie reaches the button; the button's second tap invokes ConstructTower here, which builds
/// what the last tapped button stands for.
/// </summary>
public class TowerConstructMenu : MonoBehaviour
{
	private int selectedTowerID = Clip_TowerBuildButton.ID_NONE;

	public void OnTouch(int towerID)
	{
		foreach (Clip_TowerBuildButton button in GetComponentsInChildren<Clip_TowerBuildButton>())
		{
			if (button.TowerID == towerID)
			{
				selectedTowerID = towerID;
				button.OnTouch();
				return;
			}
		}
	}

	public void ConstructTower()
	{
		GameAssetManagers.GetInstance.towerConstructionManager.ConstructTower(selectedTowerID);
	}
}
