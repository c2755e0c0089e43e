/*
 * Drives the Scaleform popup that asks the player to spend crystals to unlock a special-upgrade
 * slot. When Flash registers the window, the cost is taken from the scene's selected slot, and the
 * crystal figures and localized texts are filled in. Yes compares the cost with the crystal
 * balance. It either lets the scene proceed and destroys the movie, or plays a cancel sound and
 * shows a shortage message, which Update reverts after two seconds. The static activating flag is
 * set on registration and cleared when either button closes the popup.
 */
using UnityEngine;
using Scaleform;

public class UI_Scene_SlotBuyPopup : Scaleform.GFx.Movie
{
    private GameContext gc;
    private Scaleform.GFx.Value contentsText;
    private int unlockCost;
    private float lackTextTime;
    
    public UI_Scene_SlotBuyPopup ( SFManager sfmgr, SFMovieCreationParams cp ) : base ( sfmgr, cp )
    {
        // Lets the popup keep advancing while the game is paused.
        bAdvanceWhenGamePaused = true;
    }

    public static bool activating = false;


    public override void OnRemoveMovie()
    {
        contentsText = null;
    }

    #region SWF CallBack
    public void OnCancel_eyeClicked()
    {
        UI_Scene_SpecialUpgrade scene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
        if (scene == null)
            return;
        scene.OnCancel_SlotUnlockPopup();
        // activating is cleared only when the scene was found, because a missing scene returns
        // early.
        activating = false;
        sfMgr.DestroyMovie(this);
    }

    public void OnYes_eyeClicked()
    {
        UI_Scene_SpecialUpgrade scene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
        if (scene == null)
            return;

        // A cost equal to the balance counts as affordable.
        if (unlockCost <= GameContext.GetInstance.gameData.GetUserCrystal )
        {
            scene.OnOk_SlotUnlockPopup();
            sfMgr.DestroyMovie(this);
            activating = false;
        }
        else
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
            SetContentsText(1026);
            // Starts the countdown that Update uses to restore the default message.
            lackTextTime = 2.0f;
        }


    }

    public void OnRegisterPurchaseWindowCallback(Scaleform.GFx.Value flashValue)
    {
        activating = true;
        UI_Scene_SpecialUpgrade scene =SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
        // The cost is kept in a field so that OnYes can check it against the balance later.
        unlockCost = GetUnlockCost(scene.GetSelectUnlockSlot());

        if (flashValue != null)
        {
            // gc is assigned only here, and SetContentsText reads it, so registration has to
            // happen before any Yes click.
            gc = GameContext.GetInstance;
            LocalizedStringData strData = gc.localizedStringData;
            int ownCrystal = gc.gameData.GetUserCrystal;
         
            flashValue.GetMember("crystal_amount").SetText(ownCrystal.ToString());
            flashValue.GetMember("crystal_cost").SetText(unlockCost.ToString());

            flashValue.GetMember("titleTEXT").SetText(string.Empty);
            

            contentsText = flashValue.GetMember("inputTEXT");
            SetContentsText(3052);


            flashValue.GetMember("yes_02").GetMember("yes_TXT").SetText(strData.GetString(1022));
            flashValue.GetMember("no_02").GetMember("no_TXT").SetText(strData.GetString(1023));
        }

    }
    #endregion

    public static int GetUnlockCost(int slotNum)
    {
        // The index is slotNum minus 3, so slot 3 costs 0, slot 5 costs 50 and slot 8 costs 200.
        // Slots outside 3 to 8 throw IndexOutOfRangeException.
        int[] crCost = { 0, 20, 50, 80, 150, 200 }; //3 번째부터
        return crCost[slotNum - 3];
    }



    private void SetContentsText(int strNum)
    {
        LocalizedStringData strData = gc.localizedStringData;
        contentsText.SetText(strData.GetString(strNum));        
    }

    //지속적인 체크..
    public override void Update()
    {
        // A timer of zero means no shortage message is showing.
        if(!Mathf.Approximately(lackTextTime , 0.0f))
        {
            lackTextTime -= Time.deltaTime;
            if(lackTextTime < 0.0f)
            {
                // Clamping to zero stops the countdown before message 3052 is put back.
                lackTextTime = 0.0f;
                SetContentsText(3052);
            }
        }
    }
}
