/*
 * Wraps a Flash popup text clip that can be given text directly or by localized string number,
 * shown or hidden, moved, and finally destroyed. Before registration or after removal, each call
 * leaves the clip untouched.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_MsgText : Movie 
{
	private Value clipTextField = null;
	
	public UI_Scene_MsgText(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp){}
	
	public void OnRegisterPopupCallback(Value flashValue)
	{
		clipTextField = flashValue;
		// Registration also turns off text selection on the popup field.
		clipTextField.GetMember("popupTEXT").SetMember("selectable", false);
	}
	
	public void SetText(string str)
	{
		SetVisible(true);
		
		if(clipTextField != null)
		{
			clipTextField.GetMember("popupTEXT").SetText(str);
		}
	}
	
	public void SetText(int strNumber)
	{
		// Only string number 407 shows the warning element; any other number hides it.
		bool isWarned = (strNumber == 407 ? true :  false);
		ShowWarning(isWarned);
		
		string popupString = GameContext.GetInstance.localizedStringData.GetString(strNumber);
		SetText(popupString);
	}
	
	public void SetVisible(bool visible)
	{
		if(clipTextField != null)
		{
			SFDisplayInfo props = clipTextField.GetDisplayInfo();
			props.Visible = visible;
			clipTextField.SetDisplayInfo(props);
		}
	}

	private void ShowWarning(bool isShow)
	{
		if(clipTextField != null)
		{
			Value warnTextField = clipTextField.GetMember("warning");
			SFDisplayInfo props = warnTextField.GetDisplayInfo();
			props.Visible = isShow;
			warnTextField.SetDisplayInfo(props);
		}
	}
	
	public void SetMsgPos(float x, float y)
	{
		if(clipTextField != null)
		{
			clipTextField.position = new Vector2(x, y);
		}
	}
	
	public void RemoveMsg()
	{
		// Dropping the clip first turns later calls into no-ops once the movie is destroyed.
		clipTextField = null;
		
		sfMgr.DestroyMovie(this);
	}
}//UI_Scene_MsgText
