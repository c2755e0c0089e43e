using UnityEngine;

/// <summary>
/// A tower construction menu of the build screen.
/// </summary>
public class TowerConstructMenu : MonoBehaviour
{
	public void OnTouch(int towerID)
	{
		throw new System.NotImplementedException();
	}
}
