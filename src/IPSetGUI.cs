/*
 * Shows a developer panel for editing the server address and two ports held in CFileManager's
 * static fields, saved in PlayerPrefs as one semicolon-joined string. Start waits for
 * SWF_UI_Broker to report ready, then loads the saved values or placeholder labels. OnGUI draws
 * the panel only when ComponentSwitch.openSecretChamber is set. Update maps a per-platform gesture
 * to OnMenuBtn, which toggles a pause shared by all instances.
 */
using UnityEngine;
using System.Collections;
using System;

public class IPSetGUI : MonoBehaviour {
	
	const string filename = "./data/dataserver.txt";
	const string connkey = "connInfo";
	/// <summary>
	/// Static, so every instance shares one pause state, and it outlives this object.
	/// </summary>
	static bool pausing = false;
	
	
	bool isClosed = false;
	
	bool isDeveloperModeOpen = false;
	public int ip_field_x = 20;public int ip_field_y = 70;
	public int port_field_x = 20;public int port_field_y = 140;
	public int port2_field_x = 20;public int port2_field_y = 210;
	public int save_btn_x = 160;public int save_btn_y = 96;
	static int touchcount = 0;
	
	
    IEnumerator Start() {
		
		// Polls once per frame until the broker is ready, so the server fields are filled only
		// after that point.
		while (SWF_UI_Broker.GetInstance.IsReady() == false){
			yield return new WaitForEndOfFrame();			
		}
		LoadServerInfo();
	}
	
	
	public void OnGUI() {
		
		if (ComponentSwitch.openSecretChamber && !isClosed) {
			
			if (GUI.Button(new Rect(  0, 20, 200, 40 ) , "Toggle\nDeveloperOption")) {
				isDeveloperModeOpen = ( isDeveloperModeOpen ? false : true );
			}
			
			if ( isDeveloperModeOpen ) {
				// Each field is capped at 15 characters and writes straight back to CFileManager
				// on every GUI pass, so edits apply before SAVE is pressed.
				CFileManager.serverIP 		= GUI.TextField( new Rect(ip_field_x,  ip_field_y, 120, 60), CFileManager.serverIP , 15);
				CFileManager.serverPort 	= GUI.TextField( new Rect(port_field_x,  port_field_y, 120, 60), CFileManager.serverPort, 15);
				CFileManager.serverPort_2 	= GUI.TextField( new Rect(port2_field_x,  port2_field_y, 120, 60), CFileManager.serverPort_2, 15);
				
				if ( GUI.Button(new Rect( save_btn_x,  save_btn_y, 50, 40) , "SAVE") ) {
					SaveFile();
				}
				
				CFileManager.isTCP_load = GUI.Toggle(new Rect( 20, 280, 200, 50) , CFileManager.isTCP_load,  "Data Tcp Load");
				CFileManager.isTCP_logger_use = GUI.Toggle(new Rect(20, 340, 200, 50) , CFileManager.isTCP_logger_use, "Log Tcp Send");
				
				if (GameContext.GetInstance.GenieSummoned == false) {
					if ( GUI.Button(new Rect(10, Screen.height - 100, 200, 50) , "Summon Genie") ) {
						GameContext.GetInstance.GenieSummoned = true;
					}
				}
				
			}
			
			// The panel is destroyed only if a TempLogoControl is found; CFileManager.Reset runs
			// either way.
			if ( GUI.Button(new Rect( Screen.width * 0.9f, Screen.height * 0.9f,  Screen.width*0.1f, Screen.height*0.1f) , "Close") )
			{
				TempLogoControl logoControl = FindObjectOfType(typeof(TempLogoControl)) as TempLogoControl;
				if( logoControl ) {
					logoControl.ProceedGamePlay = true;
					Destroy(gameObject);
				}
				CFileManager.GetInstance.Reset();
				
			}
		}
	}
	
	
	
	public void Update() {
		
		switch (Application.platform) {
			
		case RuntimePlatform.Android:
			if( Input.GetKeyUp (KeyCode.Menu) ) {
				OnMenuBtn();	
			}
			break;
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
			if( Input.GetMouseButtonUp(1)) {
				OnMenuBtn();	
			}
			break;
			
		case RuntimePlatform.IPhonePlayer:
			// Fires when exactly three fingers are down and the first of them lifts.
			if( Input.touchCount == 3 && Input.touches[0].phase == TouchPhase.Ended) {
				OnMenuBtn();
			}
			break;
			
		}
	}
	
	private void SaveFile() {
		string contents = CFileManager.serverIP + ";" + CFileManager.serverPort +";" + CFileManager.serverPort_2; 
		PlayerPrefs.SetString(connkey, contents);
		
		PlayerPrefs.Save();
	}
	
	private void LoadServerInfo(){
		if(PlayerPrefs.HasKey(connkey)){
			string contents = PlayerPrefs.GetString(connkey, string.Empty);
			char[] splitter = { ';' };
			string[] values = contents.Split( splitter );
			if ( values.Length >= 3 ) {		// Formal Contents
				CFileManager.serverIP = values[0];		
				CFileManager.serverPort =values[1];
				CFileManager.serverPort_2 = values[2];
			} else {						
				CFileManager.serverIP = "My IP";
				CFileManager.serverPort = "Data Port";
				CFileManager.serverPort_2 = "Log Port";
			}
		}else{
			CFileManager.serverIP = "My IP";
			CFileManager.serverPort = "Data Port";
			CFileManager.serverPort_2 = "Log Port";
		}
	}
	
	private void OnMenuBtn() {
		touchcount++;
		// The first press freezes time by setting the scale to 0; the next press restores it to 1
		// and resets CFileManager.
		pausing = !pausing;
		if( pausing )
			Time.timeScale = 0.0f;
		else {
			Time.timeScale = 1.0f;
			CFileManager.GetInstance.Reset();
		}
	}
}
