using UnityEngine;

/// <summary>
/// The in-battle message banner of IngameUI.
/// </summary>
public class MessageTextUI
{
	public bool isIngameMsg
	{
		get { throw new System.NotImplementedException(); }
	}

	public void DisplayInGameText(int stringID)
	{
		throw new System.NotImplementedException();
	}

	public void ActiveEtherHelpMsg(bool active)
	{
		throw new System.NotImplementedException();
	}
}
