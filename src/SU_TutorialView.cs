/*
 * Tracks which of four special-upgrade tutorial popups have been seen, as bit flags in a static
 * mask shared by every instance. The first time a screen asks for its tutorial, the popup's
 * Scaleform texts are filled, the BACK button is hidden and the back key is pointed at the scene's
 * OK handler. Tutorial_okBTN adds the seen bit and restores BACK. ResetTutorial clears the mask
 * and pushes the cleared state to the Flash side.
 */
using UnityEngine;
using Scaleform.GFx;

public class SU_TutorialView
{
    const int Tutor_Shop = 1;
    const int Tutor_Equip = 2;
    const int Tutor_Comp = 4;
    const int Tutor_Sell = 8;
    /// <summary>
    /// 15 is 1|2|4|8, so the mask equals this value only once all four tutorials have been seen.
    /// </summary>
    const int Tutor_AllSee = 15;
    UI_Scene_SpecialUpgrade su;
    public SU_TutorialView(UI_Scene_SpecialUpgrade ui_su) { su = ui_su; }

    /// <summary>
    /// Being static, the mask outlives any one view and is shared by every instance.
    /// </summary>
    public static int sawTutor = 0;
    public void SetTutorialContents(int titleStrNum, int msgStrNum)
    {
        if (sawTutor == Tutor_AllSee) return;

        bool checkAlreadyshowed = false;
        // Title ids other than the four cases leave the flag false, so their popup is filled on
        // every call.
        switch (titleStrNum)
        {
            case UI_Scene_SpecialUpgrade.CARDSHOP:
                checkAlreadyshowed = AlreadyShowTutorCheck(Tutor_Shop);
                break;
            case UI_Scene_SpecialUpgrade.CARDEQUIP:
                checkAlreadyshowed = AlreadyShowTutorCheck(Tutor_Equip);
                break;
            case UI_Scene_SpecialUpgrade.CARDCOMP:
                checkAlreadyshowed = AlreadyShowTutorCheck(Tutor_Comp);
                break;
            case UI_Scene_SpecialUpgrade.CARDSELL:
                checkAlreadyshowed = AlreadyShowTutorCheck(Tutor_Sell);
                break;
        }
        if (checkAlreadyshowed) return;

        Value tutorialValue = su.valueDictionary["root"].GetMember("popup_Tutorial");
        if (tutorialValue != null)
        {
            GameContext context = GameContext.GetInstance;
            tutorialValue.GetMember("Tutorial_tite").SetText(context.localizedStringData.GetString(titleStrNum));
            tutorialValue.GetMember("Tutorial_msg").SetText(context.localizedStringData.GetString(msgStrNum));
            tutorialValue.GetMember("Tutorial_BTN").GetMember("OK_t").SetText(context.localizedStringData.GetString(2608));

            su.valueDictionary["BACK"].visible = false;
            GameContext.GetInstance.inputHandler.SetDelegateToBackKey(su.Tutorial_okBTN);
        }
    }

    bool AlreadyShowTutorCheck(int tutorNum)
    {
        // With sawTutor 5 (shop and comp), tutorNum 4 gives 4&5=4, so true, and tutorNum 2 gives
        // 0, so false.
        return (tutorNum & sawTutor) > 0;
    }

    public bool I_Saw_Tutorial()
    {
        su.valueDictionary["BACK"].visible = true;

        // The Flash root learns the tutorials are done only once the mask reaches 15.
        if (sawTutor == Tutor_AllSee)
        {
            su.valueDictionary["root"].SetMember("alreadyShowTutor", true);
            return true;
        }
        return false;
    }
    public void Tutorial_okBTN(int tutorType)
    {
        // OR makes repeats harmless: with a mask of 3, adding 2 leaves it at 3.
        sawTutor |= tutorType;
        I_Saw_Tutorial();
    }

    public void Unload()
    {
        su = null;
    }


    public void swfTutorialInit()
    {
        // Sends the current mask to the side menu so the SWF can reflect which tutorials were
        // seen.
        su.valueDictionary["SideMenu_Btn"].SetMember("seeTutorType", sawTutor);
    }

    public void ResetTutorial()
    {
        sawTutor = 0;
        su.valueDictionary["SideMenu_Btn"].SetMember("seeTutorType",sawTutor);
        su.valueDictionary["root"].SetMember("alreadyShowTutor", false);
    }
}
