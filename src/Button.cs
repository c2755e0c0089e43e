/*
 * Display, called in an IMGUI pass, only records a click; Update later fires the stored callback,
 * so the action runs outside the GUI event pass.
 */
using UnityEngine;

public class Button {
	
	private string 				drawText = string.Empty;
	private Rect				drawRect;
	private bool				isClicked;
	private OnGUIButtonAction		buttonEventFunc;
	
	public Button() {
		
	}
	
	public void Init(string text, Rect rectToDraw, OnGUIButtonAction func) {
		this.drawRect 		= rectToDraw;
		this.drawText 		= text;
				
		this.buttonEventFunc = func;
		
	}	
		
	public void Display() {
		
		if(GUI.Button(this.drawRect, this.drawText)){
			isClicked = true;
		}
	}
	
	public void Update() {
		// The flag is cleared before the call, so each click fires the callback once.
		if(isClicked) {
			isClicked = false;
			if(buttonEventFunc != null)
				buttonEventFunc();
		}
	}
	
	public void ShowDebugLog() {
		Debug.Log(string.Concat("drawText : ", this.drawText, "\ndrawRect : ", this.drawRect.ToString())); 
	}
}
