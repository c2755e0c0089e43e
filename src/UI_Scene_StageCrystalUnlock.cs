/*
 * Drives the crystal purchase popup that unlocks a crystal-locked stage from the stage-select
 * screen. The Flash registration callback fills in the balance, the cost for the stage stored in
 * UI_Scene_StageSelect.selectCrystalUnlock and the labels, and raises the static activating flag.
 * Both yes and cancel clear that flag, restore the stage-select screen and destroy this movie.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_StageCrystalUnlock : Movie
{
	public UI_Scene_StageSelect stageSelect;
	
	//number of crystal to unlock stage 1~28
	private int[] unlockCost = new int[]{0,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,10};
	/// <summary>
	/// Assigned only in OnRegisterPurchaseWindowCallback, so OnYes_eyeClicked relies on that
	/// callback having run with a non-null value.
	/// </summary>
	private GameContext gc; 
	
	public UI_Scene_StageCrystalUnlock(SFManager sfmgr, SFMovieCreationParams cp) :
        base(sfmgr, cp)
    {
		// The back key cancels this popup until FrontBlackScreenOff returns it to the stage-select
		// screen.
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OnCancel_eyeClicked);
	}

    /// <summary>
    /// UI_Scene_StageSelect.crystal_lock_Clicked reads this flag and ignores lock clicks while the
    /// popup is up.
    /// </summary>
    public static bool activating = false;
    public override void OnRemoveMovie()
	{
		stageSelect = null;
	}
	
	public void OnCancel_eyeClicked()
	{
		UI_Scene_StageSelect stageSelectScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGESELECT) as UI_Scene_StageSelect;
		stageSelectScene.FrontBlackScreenOff();

        UI_Scene_StageCrystalUnlock.activating = false;
	    sfMgr.DestroyMovie(this);
	}
	
	public void OnYes_eyeClicked()
	{
		UI_Scene_StageSelect stageSelectScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGESELECT) as UI_Scene_StageSelect;
		if(stageSelectScene != null) {
			int cost = unlockCost[stageSelectScene.selectCrystalUnlock];
            if (cost <= gc.gameData.GetUserCrystal)
            {
                // The current balance is read for this log entry before CrystalTransaction is
                // called with -cost. The next entry adds the stage number to 50000, so unlocking
                // stage 7 logs 50007.
                gc.gameData.GMS_AddData(110, 20001, gc.gameData.GetUserCrystal, -cost);
				gc.gameData.CrystalTransaction(TRANSACTION_TYPE.CRYSTAL_STAGE_UNLOCK, -cost);
                gc.gameData.GMS_AddData(110, 50000 + stageSelectScene.selectCrystalUnlock, 0, 1);
				// Saves the unlock and hides the lock clip for the chosen stage on the
				// stage-select screen.
				stageSelectScene.Unlock_CrystalLockedStage();
				stageSelectScene.FrontBlackScreenOff();
				sfMgr.DestroyMovie(this);
				UI_Scene_StageCrystalUnlock.activating = false;
            }
            else
            {
				sfMgr.DestroyMovie(this);
				UI_Scene_StageCrystalUnlock.activating = false;
				CrystalShop_Helper.SetPreviousShopForCrystalShop(PREVIOUS_SCENE_BEFORE_CRYSTALSHOP.STAGE_SELECT_STAGE);
				// When crystals are short, this popup closes first and then the shortage popup
				// opens, receiving FrontBlackScreenOff to hand back the stage-select screen.
				CoroutineHandler.Start_Coroutine(UI_Scene_CheckButton.OpenCrystalLackPopup(null, stageSelectScene.FrontBlackScreenOff));
			}
		}
	}
	
	public void OnRegisterPurchaseWindowCallback(Value flashValue)
	{
        UI_Scene_StageCrystalUnlock.activating = true;
		int stageNum = 0;
		UI_Scene_StageSelect stageSelectScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGESELECT) as UI_Scene_StageSelect;
		if(stageSelectScene != null) {
			stageNum = stageSelectScene.selectCrystalUnlock;
		}
		
		if(flashValue != null) {	
			gc = GameContext.GetInstance;
			LocalizedStringData lang = gc.localizedStringData;
			
			int usercrystal = gc.gameData.GetUserCrystal;
			
			flashValue.GetMember("crystal_amount").SetText(usercrystal.ToString());
			flashValue.GetMember("crystal_cost").SetText(unlockCost[stageNum].ToString());
			flashValue.GetMember("titleTEXT").SetText(string.Empty);
			flashValue.GetMember("inputTEXT").SetText(lang.GetString((int)LOCAL_FILE.CRYSTAL_STAGE_BUY));
			flashValue.GetMember("yes_02").GetMember("yes_TXT").SetText(lang.GetString((int)LOCAL_FILE.MESSAGE_1022));
			flashValue.GetMember("no_02").GetMember("no_TXT").SetText(lang.GetString((int)LOCAL_FILE.MESSAGE_1023));
		}
	}
}
