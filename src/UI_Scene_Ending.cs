/*
 * Two-page ending text movie. Flash first calls OnRegisterEndingCallback, which removes the
 * loading UI, caches the text field and shows page one; Next and Prev swap between the two pages,
 * and a second Next ends the sequence and returns to the title scene.
 */
using System;
using Scaleform;
using Scaleform.GFx;
using System.Text;

public class UI_Scene_Ending : Movie
{
    private const int ENDSTR1 = 1851;
    private const int ENDSTR2 = 1852;
    private const int ENDSTR3 = 1853;
    private const int ENDSTR4 = 1854;
    private Value textField;
    private int sceneNumber = 1;

    public UI_Scene_Ending(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr,cp)
    {
        bAdvanceWhenGamePaused = true;
    }

	public override void OnRemoveMovie() {
		textField = null;
		ReleaseValueDictionary();
	}

	public void OnRegisterEndingCallback(Value flashValue) {
        SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_LOADING);
        textField = flashValue.GetMember("Text_Ani").GetMember("Text").GetMember("textEnding");
        textField.SetMember("selectable",false);
        textField.SetText(CompoundStr(ENDSTR1, ENDSTR2));
	}

	/// <summary>
	/// sceneNumber starts at 1: the first Next makes it 2 and shows page two, the second makes it 3
	/// and ends.
	/// </summary>
	public void OnRegisterNext_EndingCallback() {
        sceneNumber++;
        if (sceneNumber == 3)
        {
            OnRegisterEnd_EndingCallback();
            return;
        }

        textField.SetText(CompoundStr(ENDSTR3, ENDSTR4));
    }

	public void OnRegisterPrev_EndingCallback() {

        if(sceneNumber>1)
        {
            sceneNumber--;
        }       

        textField.SetText(CompoundStr(ENDSTR1, ENDSTR2));
	}

	public void OnRegisterEnd_EndingCallback() {
		System.GC.Collect();
        sfMgr.DestroyMovie(this);
        GameContext.GetInstance.sceneMover.GotoTitleScene();
	}

    /// <summary>
    /// AppendLine puts each string on its own line, including a trailing line break after the last
    /// one.
    /// </summary>
    private string CompoundStr(params int[] arguments)
    {
        StringBuilder sb = new StringBuilder(256);
        LocalizedStringData lg = GameContext.GetInstance.localizedStringData;
        for(int i=0;i<arguments.Length;i++)
        {
            sb.AppendLine(lg.GetString(arguments[i]));
        }

        return sb.ToString();
    }

}
