/*
 * Credit screen whose only behavior is leaving: the back key is bound to OneEbackBtn_Clicked,
 * which closes this movie, shows the info menu again if it exists, and plays the OK sound.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_Credit : Movie
{
	
	//CONSTRUCTOR
	public UI_Scene_Credit(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp) 
	{
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OneEbackBtn_Clicked);
	}
	
	//Memeber Function
	public void OneRegisterCreditCallback(Value flashValue)
	{
	}
	
	public void OneEbackBtn_Clicked()
	{
		//scene out
		sfMgr.DestroyMovie(this);
		UI_Scene_InfoMenu movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INFOMAION_MENU) as UI_Scene_InfoMenu;
		if(movie != null)
		{
			movie.VisibleInfoMenu(true);
		}
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);	
	}
}
