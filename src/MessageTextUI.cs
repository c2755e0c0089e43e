using UnityEngine;
using System.Collections;

/// <summary>
/// The in-battle message banner of IngameUI: a localized text in the "IngameText" movie, shown for
/// SHOW_TIME seconds of game time. isIngameMsg is true while a message shows.
/// </summary>
public class MessageTextUI
{
	private const float SHOW_TIME = 3f;

	private bool showing;
	private CoroutineHandler hideHandler;

	public bool isIngameMsg
	{
		get { return showing; }
	}

	public void DisplayInGameText(int stringID)
	{
		SWF_UI_Broker broker = SWF_UI_Broker.GetInstance;
		UI_Scene_MsgText msgText = broker.GetSWFMovie(SWF_UI_Broker.SWF_MSGTEXT) as UI_Scene_MsgText;
		if (msgText == null)
			msgText = broker.CreateSWF_UI(SWF_UI_Broker.SWF_MSGTEXT) as UI_Scene_MsgText;
		msgText.SetText(stringID);

		if (hideHandler != null)
			hideHandler.Stop();
		showing = true;
		hideHandler = CoroutineHandler.Start_Coroutine(HideText(msgText));
	}

	public void ActiveEtherHelpMsg(bool active)
	{
		throw new System.NotImplementedException();
	}

	private IEnumerator HideText(UI_Scene_MsgText msgText)
	{
		yield return new WaitForSeconds(SHOW_TIME);
		msgText.SetVisible(false);
		showing = false;
	}
}
