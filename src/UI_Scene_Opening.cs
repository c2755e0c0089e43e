/*
 * Opening story movie shown before the title. The constructor loads saved options and binds the
 * back key to skipping. On registration the opening is skipped at once when a save exists unless
 * forceView is set; otherwise four scene text fields are filled and the skip, prev and next
 * buttons get their display positions written back as x and y. EndFrameOpening destroys the movie
 * and picks what follows: showing the pause menu again, returning to the info menu, or loading the
 * title scene.
 */
using System.Text;
using Scaleform;
using Scaleform.GFx;
using UnityEngine;

public class UI_Scene_Opening : Movie
{
    public static bool forceView = false;
    
	public UI_Scene_Opening(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp)
    {
        bAdvanceWhenGamePaused = true;
        SetFocus(true);

        GameContext.GetInstance.gameData.GetOptionFromSaveData();  // 세이브 파일에서 옵션 데이타 가져와서 오브젝트에 넣어줌

        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(EndFrameOpening);
	}
    
	public void OnRegisterOpeningCallback(Value flashValue) {
        // Both conditions must hold to skip: a save file exists and forceView is false.
        if(GameContext.GetInstance.gameData.IsExistSaveFile())
		if (forceView == false)
        {
			EndFrameOpening();
			return;
		}

        Value sceneText = null;
        // Index i fills textScene0(i+1), so i = 0 writes textScene01 with the text of scene 0.
        for (int i = 0; i < 4; i++)
        {
            sceneText = flashValue.GetMember("textScene0" + (i + 1));
            sceneText.SetText(GetStringOfScene(i));
            sceneText.SetMember("selectable", false);
        }        

        Value temp_Skip = flashValue.GetMember("UIcontents").GetMember("Skip");
        SFDisplayInfo skip_pos = temp_Skip.GetDisplayInfo();
        temp_Skip.SetMember("x", skip_pos.X);
        temp_Skip.SetMember("y", skip_pos.Y);

        Value temp_Prev = flashValue.GetMember("UIcontents").GetMember("Prev");
        SFDisplayInfo prev_pos = temp_Prev.GetDisplayInfo();
        temp_Prev.SetMember("x", prev_pos.X);
        temp_Prev.SetMember("y", prev_pos.Y);

        Value temp_Next = flashValue.GetMember("UIcontents").GetMember("Next");
        SFDisplayInfo next_pos = temp_Next.GetDisplayInfo();
        temp_Next.SetMember("x", next_pos.X);
        temp_Next.SetMember("y", next_pos.Y);
	}

	/// <summary>
	/// Finish Opening, andgo to next scene
	/// </summary>
	public void EndFrameOpening() {
        // Cleared so a later opening with a save file skips again unless forceView is set anew.
        forceView = false;
        sfMgr.DestroyMovie(this);

        Movie pauseUI = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
        if (pauseUI == null)
        {
            if (UI_Scene_InfoMenu.playScenario)
            {
                // The flag is consumed, so the return to the info menu happens once per request.
                UI_Scene_InfoMenu.playScenario = false;
                pauseUI = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INFOMAION_MENU);
                UI_Scene_InfoMenu infoMenu = pauseUI as UI_Scene_InfoMenu;
                GameContext.GetInstance.inputHandler.SetDelegateToBackKey(infoMenu.BackBtn_Clicked);
            }
            else
            {
                Application.LoadLevel("Title_Scaleform");
                SWF_UI_Broker.GetInstance.nextSWF = SWF_UI_Broker.SWF_TITLE;

                GameObject backGround = GameObject.Instantiate(Resources.Load("BackGround")) as GameObject;
                backGround.name = "BackGround";
                // Kept across the title scene load and handed to the scene mover.
                GameObject.DontDestroyOnLoad(backGround);

                GameContext.GetInstance.sceneMover.backGround = backGround;
            }
        }
        else
        {

            pauseUI = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
            pauseUI.SetMovieVisible(true);
        }
	}

	/// <summary>
	/// Get scene string from index
	/// </summary>
	private string GetStringOfScene(int scene)
    {
        StringBuilder sb = new StringBuilder(1000);
        LocalizedStringData lg = GameContext.GetInstance.localizedStringData;
        // Strings are joined with no separator; an index outside 0 to 3 yields an empty string.
        switch (scene)
        {
            case 0:
                sb.Append(lg.GetString(1801));
                sb.Append(lg.GetString(1802));
                break;
            case 1:
                sb.Append(lg.GetString(1803));                 
                sb.Append(lg.GetString(1804));
                sb.Append(lg.GetString(1805));
                break;
            case 2:
                sb.Append(lg.GetString(1806));                
                break;
            case 3:
                sb.Append(lg.GetString(1807));
                sb.Append(lg.GetString(1808));
                sb.Append(lg.GetString(1809));
                break;
        }

        return sb.ToString();
	}
}
