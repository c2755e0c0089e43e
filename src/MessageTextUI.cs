using UnityEngine;
using System.Collections;

/// <summary>
/// The in-battle message banner of IngameUI: a localized text in the "IngameText" movie, shown for
/// SHOW_TIME seconds of game time. isIngameMsg is true while a message shows. The core laser's help
/// shows while its target is chosen.
/// </summary>
public class MessageTextUI
{
	private const float SHOW_TIME = 3f;
	private const int ETHER_HELP_TEXT = 1031;

	private bool showing;
	private CoroutineHandler hideHandler;

	public bool isIngameMsg
	{
		get { return showing; }
	}

	public void DisplayInGameText(int stringID)
	{
		UI_Scene_MsgText msgText = GetMsgText();
		msgText.SetText(stringID);

		if (hideHandler != null)
			hideHandler.Stop();
		showing = true;
		hideHandler = CoroutineHandler.Start_Coroutine(HideText(msgText));
	}

	public void ActiveEtherHelpMsg(bool active)
	{
		UI_Scene_MsgText msgText = GetMsgText();
		if (active)
		{
			if (hideHandler != null)
				hideHandler.Stop();
			showing = false;
			msgText.SetText(ETHER_HELP_TEXT);
		}
		else if (!showing)
		{
			msgText.SetVisible(false);
		}
	}

	/// <summary>
	/// The "IngameText" movie: CreateSWF_UI gives the loaded one, or loads it.
	/// </summary>
	private UI_Scene_MsgText GetMsgText()
	{
		return SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_MSGTEXT) as UI_Scene_MsgText;
	}

	private IEnumerator HideText(UI_Scene_MsgText msgText)
	{
		yield return new WaitForSeconds(SHOW_TIME);
		msgText.SetVisible(false);
		showing = false;
	}
}
