/*
 * Logo intro movie: registration adjusts the Flash intro by device language, and the last intro
 * frame unloads unused assets, loads the opening scene and destroys this movie.
 */
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_Logo : Movie
{
    public UI_Scene_Logo(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp)
    {
	}

	public void OnRegisterLogoIntroCallback(Value flashValue) {
		// Any device language other than Korean calls galrarexKorOff on the Flash side.
		if( UnityEngine.Application.systemLanguage != UnityEngine.SystemLanguage.Korean ) {
			flashValue.CallAS3("galrarexKorOff");
		}
	}

    public void EndFrameLogoIntro()
    {
        UnityEngine.Resources.UnloadUnusedAssets();
        UnityEngine.Application.LoadLevel("Opening_Scaleform");

        sfMgr.DestroyMovie(this);
    }


}
