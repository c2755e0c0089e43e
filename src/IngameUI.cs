using UnityEngine;

/// <summary>
/// Battlefield input and in-battle UI controller.
/// </summary>
public class IngameUI
{
	public enum eINPUTMETHOD
	{
		DEFAULT, NULL_INPUT, TUTORIAL_INPUT, CORE_LASER, CONSTRUCT_SUBCORE
	}

	public MessageTextUI MessageTextUI;
	public Camera mainCameraObject;

	public bool enableInput { get; set; }
	public bool IsActiveModalMessage { get; set; }
	public bool IsTutorialInput { get; set; }
	public int IngameMessageState { get; set; }
	public int CurrentArrowTriIndex { get; set; }

	public void HandleInput()
	{
		throw new System.NotImplementedException();
	}

	public void ChangeInputMethod(eINPUTMETHOD inputMethod)
	{
		throw new System.NotImplementedException();
	}

	public eINPUTMETHOD GetCurrentInput()
	{
		throw new System.NotImplementedException();
	}

	public bool IsUserSubcoreBuilding()
	{
		throw new System.NotImplementedException();
	}

	public void ActiveTutorialMessage()
	{
		throw new System.NotImplementedException();
	}

	public void InActiveTutorialMessage()
	{
		throw new System.NotImplementedException();
	}

	public void ShowTowerInfoWindow(int towerID, string modelName)
	{
		throw new System.NotImplementedException();
	}

	public void DisableTowerInfoWinObj()
	{
		throw new System.NotImplementedException();
	}

	public void DisableTowerInfoObj()
	{
		throw new System.NotImplementedException();
	}

	public void towerRangeOn(bool on)
	{
		throw new System.NotImplementedException();
	}

	public void TowerRangeViewOff()
	{
		throw new System.NotImplementedException();
	}

	public void TurnOffPreviousTowerAttackRangeUI()
	{
		throw new System.NotImplementedException();
	}

	public void ResetLocalString()
	{
		throw new System.NotImplementedException();
	}
}
