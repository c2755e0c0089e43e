/*
 * Loading screen movie that shows a random localized tip and applies the background visibility set
 * earlier through SetBGVisible, which must run before registration.
 */
using UnityEngine;
using System;
using Scaleform.GFx;


public class UI_Scene_Loading : Movie {
    private bool bVisible;
    public UI_Scene_Loading(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr,cp){
	}

    public void OnRegisterLoadingScene(Value flashValue)
    {
        Value tipText = flashValue.GetMember("LoadingMenu").GetMember("Tip_text");
        // The int overload excludes the upper bound, so IDs run 2701 to 2751.
        int tipStringId = UnityEngine.Random.Range(2701, 2752);
        tipText.SetText(GameContext.GetInstance.localizedStringData.GetString(tipStringId));

        flashValue.GetMember("LoadingMenu").GetMember("LoadingBG").visible = bVisible;
    }

    public void SetBGVisible(bool visible)
    {
        bVisible = visible;
    }
}
