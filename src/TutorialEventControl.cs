/*
 * Runs a stage's scripted tutorial steps and the tooltip popups during battle. At construction it
 * fills a tower-to-image table, reads whether the stage is already done, and loads the stage's
 * tutorial CSV into a queue of TuTorialEvent steps. Each frame Update waits for the stage to load
 * and for one second to pass, then QueueUpdate takes one step, or a tooltip once the steps run
 * out, and closes the proceedNextTutorial gate. The popup methods show text, glows, camera moves
 * and game pauses. NextTutoWork or the ProceedNextTutorial setter reopens the gate for the next
 * item, and completion is kept in isCurrentStageTutorialDone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

// 튜토리얼 에이전시 클래스, 게임의 모든 튜토리얼 정보는 이곳에서 처리 합니다.
public class TutorialEventControl
{
    /// <summary>
    /// Set true only by the TIP_ETHER_EXPLAIN_COMPLETE2 step in Tutorial_TipEvent, and nothing in
    /// this class sets it back.
    /// </summary>
    public bool IsTutorialCompeted = false;

    /// <summary>
    /// Set true by the step that opens a run of messages and set false by the step that closes that
    /// run. For example, TUTORIAL_START sets it and PAUSE_OPTION_EXPLAIN clears it.
    /// </summary>
    public bool uninterruptMessage = false;                    // 튜토리얼 UI 띄우는 동안 인터럽트 방지

    // 튜토리얼 카메라 컨트롤
    public bool IsTutorialCamreraEvent = false;             // 현재 카메라를 강제 제어중인지
    /// <summary>
    /// Only the IsResumTutorial property reads or writes this flag.
    /// </summary>
    private bool isResumTutorial = false;                       // 이어하기나 튜토리얼 스킵중 플래그 처리
    /// <summary>
    /// Stays -1 until a camera step in Tutorial_TipEvent gives it a fixed value. Other code can
    /// read it because the field is public.
    /// </summary>
    public int TutorialMessageState = -1;

    /// <summary>
    /// Set from saved data at construction. It also becomes true when the last queued step is
    /// dequeued or when any early-finish path runs. Once true, IsSilverEyeUsable stops locking the
    /// Silver Eye.
    /// </summary>
    private bool isCurrentStageTutorialDone = false; // 해당 스테이지의 튜토리얼을 완료했나 아닌가
    /// <summary>
    /// Set true by TIP_ENEMY_COURSE_CHANGE and false by TIP_ENEMY_COURSE_BLOCK3. It is read through
    /// IsTowerBuildTutorialOn.
    /// </summary>
    private bool isTowerBuildingTutorialOn;                        // 타워 건설 튜토리얼이 전체 진행중인지?

    /// <summary>
    /// When false, every popup method returns without showing anything.
    /// </summary>
    public bool TutorialVisual = true;                              // Setting에서 케어겠음.
    /// <summary>
    /// While true, the tip popup opens with DisplayTutorial_Tip(false). The ether steps set it, and
    /// TIP_ETHER_EXPLAIN_COMPLETE clears it.
    /// </summary>
    public bool isUIGlowingOn = false;              // 실버 아이 긴급 소환으로 UI 창 글로잉 처리

    /// <summary>
    /// Maps tower IDs to the image index that Tutorial_TipTowerDisplay passes on. Only the keys
    /// added in SetTowerinfoMatch can be looked up.
    /// </summary>
    private Dictionary<int, int> tutorialTowerImageIDMatch = new Dictionary<int, int>();

    //튜토리얼 이벤트 호출
    private Queue<TuTorialEvent> queue_TutorialEvents = new Queue<TuTorialEvent>();
    /// <summary>
    /// Tooltips queued by SetToolTip. QueueUpdate only serves them when no scripted steps remain.
    /// </summary>
    private Queue<ToolTipInfo> queue_ToolTipInfo = new Queue<ToolTipInfo>();

    // 현재 튜토리얼 매니저로 호출된 튜토리얼 목록들.
    List<TuTorialEvent> tutorialEvent_ActivatedList = new List<TuTorialEvent>();

    // 튜토리얼의 작업이 완료 될 때까지 유저 입력 못하는 문제로 인한 예외 처리
    bool proceedNextTutorial = true;

    // 튜토리얼 카메라가 몹을 따라 가도록 지시	
    public Vector3 CameraMovePos = Vector3.zero;

    //Default Constructor
    public TutorialEventControl()
    {
        // Loads everything before the first Update. The order inside SetTutorialData matters
        // because the loader reads the done flag.
        SetTutorialData();
    }

    /// <summary>
    /// Meant to be called once per frame by the owner. Nothing here runs until the stage reports
    /// loadComplete.
    /// </summary>
    public void Update()
    {
        // 스테이지 로드 처리 끝나고 튜토리얼 처리 할 것.
        if (!GameContext.GetInstance.stage.loadComplete)
        {
            return;
        }

        //Wait 1 second for UI animation
        if (Tutorialappeartime < 1.0f)
        {
            // The timer is only reset when a new instance is created, so this one-second delay
            // happens once, before the first popup.
            Tutorialappeartime += Time.deltaTime;
            return;
        }
        
        QueueUpdate();
    }

    /// <summary>
    /// Handles at most one item per call. Scripted steps always go before tooltips, and
    /// proceedNextTutorial must be true for anything to happen.
    /// </summary>
    void QueueUpdate()
    {
        if (!proceedNextTutorial) { return; }

        if (queue_TutorialEvents.Count > 0)
        {
            // The dequeued step is kept in currentTutorialEvent, which IsSilverEyeUsable compares
            // against enum thresholds.
            currentTutorialEvent = queue_TutorialEvents.Dequeue();

            // The split depends on enum order. Members declared before TIP_CORE_DEFENCE are the
            // basic HUD walkthrough; that member and every later one are tip steps.
            if (currentTutorialEvent < TuTorialEvent.TIP_CORE_DEFENCE)
            {
                TutorialEvent(currentTutorialEvent);
            }

            else
            {
                Tutorial_TipEvent(currentTutorialEvent);
            }

            // Closes the gate so only one step shows at a time. It reopens after NextTutoWork's
            // delay or when the ProceedNextTutorial setter is given true.
            proceedNextTutorial = false;

            // 해당 스테이지의 튜토리얼을 끝냈다고 체크
            if (queue_TutorialEvents.Count == 0)
            {
                // Emptying the queue marks the stage done as soon as its last step starts, not
                // when that step ends.
                isCurrentStageTutorialDone = true;
            }
        }

        else if (queue_ToolTipInfo.Count > 0)
        {
            var value = queue_ToolTipInfo.Dequeue();

            // ENEMY tooltips use the enemy display, and every other type uses the tower display.
            if (value.ToolTipType == TOOL_TIP_TYPE.ENEMY)
            {
                Tutorial_TipEnemyDisplay(value.ToolTipNumber);
            }
            else
            {
                Tutorial_TipTowerDisplay(value.ToolTipNumber);
            }
            // A tooltip closes the gate the same way a scripted step does, so the next item waits
            // until it is released.
            proceedNextTutorial = false;
        }
    }

    // 특정상황일때 튜토리얼 메시지 호출
    // 베이스로 유지 
    public void TutorialEvent(TuTorialEvent eventNum)
    {
        // Shows one step of the HUD walkthrough. Each step glows one HUD element and sets the
        // title and body text from a pair of localized string IDs.
        GameContext gameContext = GameContext.GetInstance;

        // No popup appears when visuals are off, when GenieSummoned is set, or in endless mode.
        // QueueUpdate still closes the gate in these cases.
        if (TutorialVisual && !gameContext.GenieSummoned && !gameContext.isEndlessMode)
        {
            UI_Scene_BattleField suiBattlefield = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
            UI_InGameMessage ui_tutorial = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TUTORIAL) as UI_InGameMessage;

            // 튜토리얼 진행중에는 모달 UI 처리
            GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;

            ui_tutorial.DisplayTutorial();

            switch (eventNum)
            {
                case TuTorialEvent.TUTORIAL_START:
                    // The pause button stays hidden for the whole walkthrough.
                    // PAUSE_OPTION_EXPLAIN shows it again.
                    suiBattlefield.VisiblePauseBtn(false);
                    ui_tutorial.SetTextTutorial(gameContext.localizedStringData.GetString(1301), gameContext.localizedStringData.GetString(1401));
                    uninterruptMessage = true;
                    break;

                case TuTorialEvent.COREHP_EXPLAIN:
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_COREHP);
                    ui_tutorial.SetTextTutorial(gameContext.localizedStringData.GetString(1302), gameContext.localizedStringData.GetString(1402));
                    break;

                case TuTorialEvent.RESOURCES_EXPLAIN:
                    // Each later step first turns off the previous glow, so only one HUD element
                    // glows at a time.
                    suiBattlefield.DisableLatestGlowOnUI();
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_RESOURCE);
                    ui_tutorial.SetTextTutorial(gameContext.localizedStringData.GetString(1303), gameContext.localizedStringData.GetString(1403));
                    break;

                case TuTorialEvent.WAVEBAR_EXPLAIN:
                    suiBattlefield.DisableLatestGlowOnUI();
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_WAVE);
                    ui_tutorial.SetTextTutorial(gameContext.localizedStringData.GetString(1304), gameContext.localizedStringData.GetString(1404));
                    break;

                case TuTorialEvent.WEATHER_EXPLAIN:
                    suiBattlefield.DisableLatestGlowOnUI();
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_WHEATHER);
                    ui_tutorial.SetTextTutorial(gameContext.localizedStringData.GetString(1305), gameContext.localizedStringData.GetString(1405));
                    break;

                case TuTorialEvent.GAMESPEED_EXPLAIN:
                    suiBattlefield.DisableLatestGlowOnUI();
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_PLAYSPEED);
                    ui_tutorial.SetTextTutorial(gameContext.localizedStringData.GetString(1306), gameContext.localizedStringData.GetString(1406));
                    break;

                case TuTorialEvent.PAUSE_OPTION_EXPLAIN:
                    suiBattlefield.VisiblePauseBtn(true);
                    suiBattlefield.DisableLatestGlowOnUI();
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_OPTION);
                    ui_tutorial.SetTextTutorial(gameContext.localizedStringData.GetString(1307), gameContext.localizedStringData.GetString(1407));
                    // This is the last walkthrough step, so it clears the interrupt lock that
                    // TUTORIAL_START set.
                    uninterruptMessage = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Shows one tip step. Steps with a popup set an image index and localized text. Camera steps
    /// instead move the field camera and switch to tutorial input, with no popup. The common tail
    /// then shows the popup and pauses the game, but only when the step is not a camera step.
    /// </summary>
    public void Tutorial_TipEvent(TuTorialEvent eventNum)
    {
        GameContext gameContext = GameContext.GetInstance;

        if (TutorialVisual && !gameContext.GenieSummoned && !gameContext.isEndlessMode)
        {
            // 튜토리얼 진행중에는 모달 UI 처리
            GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;

            UI_InGameMessage ui_tutorial = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TUTORIAL) as UI_InGameMessage;
            UI_Scene_BattleField suiBattlefield = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;

            // Every step handled here is recorded, including any step with no matching case.
            // IsTutorialPopupAlreadyPlayed reads this list.
            tutorialEvent_ActivatedList.Add(eventNum);

            switch (eventNum)
            {
                // 용사의 본진 방어 실패 시..
                case TuTorialEvent.TIP_CORE_DEFENCE:
                    suiBattlefield.VisiblePauseBtn(false);
                    // Clears any glow left over from the walkthrough before the tip sequence
                    // starts.
                    suiBattlefield.DisableGlow();
                    uninterruptMessage = true;

                    ui_tutorial.Settutorial_TipImage(1);                                
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1308), gameContext.localizedStringData.GetString(1408));
                    break;

                case TuTorialEvent.TIP_TOWER_CONSTRUCT:
                    ui_tutorial.Settutorial_TipImage(2);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1309), gameContext.localizedStringData.GetString(1409));
                    break;

                // 타워 건설 튜토리얼! 1. 처음에는 에티르 안내로부터 시작
                case TuTorialEvent.TIP_TOWER_CONSTRUCT2:
                    // This is a camera step. It aims the camera at the triangle with that index,
                    // locks input to tutorial mode, and sets IsTutorialCamreraEvent, so the common
                    // tail neither shows a popup nor pauses. NextTutoWork clears the flag later.
                    TutorialMessageState = 1410;
                    MoveBattleFieldCamera(20);
                    GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TUTORIAL_INPUT);
                    IsTutorialCamreraEvent = true;
                    uninterruptMessage = false;
                    break;

                case TuTorialEvent.TIP_WAVE_ALARM:
                    ui_tutorial.Settutorial_TipImage(3);
                    uninterruptMessage = true;
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1311), gameContext.localizedStringData.GetString(1411));
                    break;

                case TuTorialEvent.TIP_STRATEGY_INFO:
                    ui_tutorial.Settutorial_TipImage(4);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1312), gameContext.localizedStringData.GetString(1412));
                    uninterruptMessage = false;
                    suiBattlefield.VisiblePauseBtn(true);
                    break;

                case TuTorialEvent.TIP_ADD_RESOURCE:
                    ui_tutorial.Settutorial_TipImage(5);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1313), gameContext.localizedStringData.GetString(1413));
                    break;

                case TuTorialEvent.TIP_SILVER_EYE:
                    uninterruptMessage = true;
                    ui_tutorial.Settutorial_TipImage(6);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1314), gameContext.localizedStringData.GetString(1414));
                    break;
                case TuTorialEvent.TIP_SILVER_EYE2:
                    ui_tutorial.Settutorial_TipImage(6);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1315), gameContext.localizedStringData.GetString(1415));
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_EYE);
                    break;
                case TuTorialEvent.TIP_SILVER_EYE3:
                    ui_tutorial.Settutorial_TipImage(6);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1316), gameContext.localizedStringData.GetString(1416));
                    break;
                case TuTorialEvent.TIP_SILVER_EYE4:
                    ui_tutorial.Settutorial_TipImage(6);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1317), gameContext.localizedStringData.GetString(1417));
                    suiBattlefield.DisableGlow();
                    break;
                case TuTorialEvent.TIP_SILVER_EYEUSE:
                    uninterruptMessage = false;
                    IsTutorialCamreraEvent = true;
                    TutorialMessageState = 1419;
                    // Unlike the other camera steps, the Silver Eye use steps do not move the
                    // camera. They hand control to ActiveTutorialMessage instead.
                    GameAssetManagers.GetInstance.ingameUI.ActiveTutorialMessage();

                    break;
                case TuTorialEvent.TIP_ENEMY_COURSE_CHANGE:
                    uninterruptMessage = true;
                    isTowerBuildingTutorialOn = true;

                    ui_tutorial.Settutorial_TipImage(9);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1319), gameContext.localizedStringData.GetString(1420));
                    break;

                case TuTorialEvent.TIP_ENEMY_COURSE_CHANGE2:
                    IsTutorialCamreraEvent = true;
                    TutorialMessageState = 1421;
                    MoveBattleFieldCamera(207);
                    GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TUTORIAL_INPUT);
                    // Together, CHANGE2, CHANGE3 and BLOCK3 give the player 25 + 25 + 100 = 150
                    // money over the course-change sequence.
                    GameContext.GetInstance.gameData.Money += 25;
                    break;

                case TuTorialEvent.TIP_ENEMY_COURSE_CHANGE3:
                    IsTutorialCamreraEvent = true;
                    TutorialMessageState = 1421;
                    MoveBattleFieldCamera(99);
                    GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TUTORIAL_INPUT);
                    GameContext.GetInstance.gameData.Money += 25;
                    uninterruptMessage = false;

                    break;

                case TuTorialEvent.TIP_ENEMY_COURSE_BLOCK:
                    uninterruptMessage = true;

                    ui_tutorial.Settutorial_TipImage(10);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1322), gameContext.localizedStringData.GetString(1422));
                    break;

                case TuTorialEvent.TIP_ENEMY_COURSE_BLOCK2:
                    IsTutorialCamreraEvent = true;
                    ui_tutorial.Settutorial_TipImage(10);
                    GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TUTORIAL_INPUT);
                    TutorialMessageState = 1423;
                    MoveBattleFieldCamera(73);
                    break;

                case TuTorialEvent.TIP_ENEMY_COURSE_BLOCK3:
                    ui_tutorial.Settutorial_TipImage(10);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1324), gameContext.localizedStringData.GetString(1424));
                    GameContext.GetInstance.gameData.Money += 100;
                    uninterruptMessage = false;

                    // Ends the tower-building phase that TIP_ENEMY_COURSE_CHANGE began. Game time
                    // is resumed here directly, and the common tail may pause it again because
                    // this step is not a camera step.
                    isTowerBuildingTutorialOn = false;
                    gameContext.gameData.ResumeGameTime();
                    break;

                case TuTorialEvent.TIP_SILVER_EYE5:
                    uninterruptMessage = true;
                    ui_tutorial.Settutorial_TipImage(6);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1314), gameContext.localizedStringData.GetString(1425));
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_EYE);
                    break;

                case TuTorialEvent.TIP_SILVER_EYEUSE2:
                    IsTutorialCamreraEvent = true;
                    TutorialMessageState = 1419;
                    GameAssetManagers.GetInstance.ingameUI.ActiveTutorialMessage();
                    uninterruptMessage = false;
                    suiBattlefield.DisableGlow();
                    break;

                // 에티르 설명
                case TuTorialEvent.TIP_ETHER__EXPLAIN:
                    uninterruptMessage = true;

                    ui_tutorial.Settutorial_TipImage(13);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1326), gameContext.localizedStringData.GetString(1427));
                    break;

                case TuTorialEvent.TIP_ETHER_BOMB_EXPLAIN:
                    // From here on, each ether step glows a HUD control and sets isUIGlowingOn, so
                    // the tail opens the tip with DisplayTutorial_Tip(false).
                    isUIGlowingOn = true;

                    ui_tutorial.Settutorial_TipImage(14);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1327), gameContext.localizedStringData.GetString(1428));
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_ETHER_ATTACK);

                    break;
                case TuTorialEvent.TIP_ETHER_REPAIR_EXPLAIN:
                    // TIP_ETHER_REPAIR_EXPLAIN does not set isUIGlowingOn; it keeps the true value
                    // left by the bomb step.
                    suiBattlefield.DisableLatestGlowOnUI();

                    ui_tutorial.Settutorial_TipImage(15);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1328), gameContext.localizedStringData.GetString(1429));
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_ETHER_REPAIR);
                    break;

                case TuTorialEvent.TIP_ETHER_SUBCORE_CONSTRUCTION_EXPLAIN:
                    isUIGlowingOn = true;

                    suiBattlefield.DisableLatestGlowOnUI();

                    ui_tutorial.Settutorial_TipImage(16);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1330), gameContext.localizedStringData.GetString(1432));
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_SUBCORE_CONSTRUCTION);
                    break;

                case TuTorialEvent.TIP_ETHER_TIMESTOP_EXPLAIN:
                    isUIGlowingOn = true;
                    suiBattlefield.DisableLatestGlowOnUI();

                    ui_tutorial.Settutorial_TipImage(17);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1331), gameContext.localizedStringData.GetString(1433));
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_TIMESTOP);

                    break;

                case TuTorialEvent.TIP_ETHER_BOOST_MODE_EXPLAN:
                    isUIGlowingOn = true;
                    suiBattlefield.DisableLatestGlowOnUI();

                    ui_tutorial.Settutorial_TipImage(18);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1332), gameContext.localizedStringData.GetString(1434));
                    suiBattlefield.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_TOWERBOOST);
                    break;

                case TuTorialEvent.TIP_ETHER_EXPLAIN_COMPLETE:
                    // Clears the glow mode so that the final ether tips open with
                    // DisplayTutorial_Tip(true).
                    isUIGlowingOn = false;
                    suiBattlefield.DisableGlow();
                    ui_tutorial.Settutorial_TipImage(13);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1329), gameContext.localizedStringData.GetString(1430));

                    break;
                case TuTorialEvent.TIP_ETHER_EXPLAIN_COMPLETE2:

                    suiBattlefield.DisableGlow();
                    ui_tutorial.Settutorial_TipImage(19);
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1329), gameContext.localizedStringData.GetString(1431));
                    uninterruptMessage = false;

                    // This is the last ether step of the script, and it marks the whole tutorial
                    // as completed.
                    IsTutorialCompeted = true;
                    break;

                // 타워 업그레이드
                case TuTorialEvent.TIP_TOWER_UPGRADE:
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1572), gameContext.localizedStringData.GetString(1672));                   
                    break;

                // 맵 변경
                case TuTorialEvent.TIP_MAP_CHANGE:
                    ui_tutorial.SetTextTutorial_Tip(gameContext.localizedStringData.GetString(1325), gameContext.localizedStringData.GetString(1426));                    
                    break;
            }

            // 타워 선택시 컷씬 일 경우 팝업을 숨김..
            if (!IsTutorialCamreraEvent)
            {
                // Camera steps skip this block. Any other step shows the popup and pauses only
                // once the game has started, so tips before the start leave time running.
                ui_tutorial.DisplayTutorial_Tip(!isUIGlowingOn);

                if (GameContext.GetInstance.gameData.isGameStart)
                {
                    GameContext.GetInstance.gameData.PauseGameTime();
                }
            }
        }
    }

    //============================
    //          Utilities
    //============================

    // 실버 아이의 사용 구간을 정해서, 기능 사용 막기
    public bool IsSilverEyeUsable
    {
        // Example: on stage 3, while currentTutorialEvent is a member declared before
        // TIP_SILVER_EYEUSE2, this returns false. Once the stage is marked done, it returns true
        // on any stage.
        get
        {
            // Once the stage script is finished or skipped, the Silver Eye is always allowed.
            // Before that, stages 2 to 4 lock it until the current step reaches the enum
            // member given on each line, so these thresholds depend on the enum ordering.
            if (isCurrentStageTutorialDone)
            {
                return true;
            }

            var context = GameContext.GetInstance;

            if (context.StageNum == 2 && currentTutorialEvent < TuTorialEvent.TIP_SILVER_EYEUSE) return false;
            if (context.StageNum == 3 && currentTutorialEvent < TuTorialEvent.TIP_SILVER_EYEUSE2) return false;
            if (context.StageNum == 4 && currentTutorialEvent < TuTorialEvent.TIP_ETHER_EXPLAIN_COMPLETE2) return false;

            // Stages other than 2, 3 and 4 never lock the Silver Eye.
            return true;
        }
    }

    /// <summary>
    /// Queues a tooltip for an enemy or a tower ID. Repeated calls with the same ID queue that
    /// tooltip more than once.
    /// </summary>
    public void SetToolTip(TOOL_TIP_TYPE type, int id)
    {
        queue_ToolTipInfo.Enqueue(new ToolTipInfo(type, id));
        // Setting the flag lets a tooltip show on the next Update. While scripted steps are left,
        // they set it themselves and go first, so the tooltip waits for them.
        if (queue_TutorialEvents.Count == 0)
            proceedNextTutorial = true;
    }

    //툴팁 호출

    // To not spoil game play, Don't pause gaming.
    public void Tutorial_TipEnemyDisplay(int unitid)
    {
        // Shows an enemy tooltip and pauses game time whether or not the game has started, unlike
        // the tip tail.
        GameContext gameContext = GameContext.GetInstance;

        if (TutorialVisual && !gameContext.GenieSummoned && !gameContext.isEndlessMode)
        {
            var localizedStringData = gameContext.localizedStringData;

            // 튜토리얼 진행중에는 모달 UI 처리
            GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;


            UI_InGameMessage ui_tutorial = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TUTORIAL) as UI_InGameMessage;

            ui_tutorial.DisplayTutorial_Tip(true);

            // The title and text lookups use the full unitid, before it is shortened below.
            ui_tutorial.SetTextTutorial_Tip(
                localizedStringData.GetString(localizedStringData.UnitInfoTitleStrMatch[unitid]),
                localizedStringData.GetString(localizedStringData.UnitInfoTutorialStrMatch[unitid]));

            if (unitid > 1000)
            {
                // IDs above 1000 keep only their last two digits for the image. For example, 1023
                // becomes the string "1023", Substring(2, 2) gives "23", and unitid becomes 23. An
                // ID of exactly 1000 stays unchanged.
                int.TryParse(unitid.ToString().Substring(unitid.ToString().Length - 2, 2), out unitid);
            }

            ui_tutorial.Settutorial_EnemyImage(unitid);

            GameContext.GetInstance.gameData.PauseGameTime();
        }
    }

    /// <summary>
    /// Shows a tower tooltip. towerid must be a key in tutorialTowerImageIDMatch, or the dictionary
    /// indexer throws KeyNotFoundException before any text is set.
    /// </summary>
    public void Tutorial_TipTowerDisplay(int towerid)
    {

        GameContext gameContext = GameContext.GetInstance;

        if (TutorialVisual && !gameContext.GenieSummoned && !gameContext.isEndlessMode)
        {
            LocalizedStringData localizedStringData = gameContext.localizedStringData;

            // 튜토리얼 진행중에는 모달 UI 처리
            GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;

            UI_InGameMessage ui_tutorial = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TUTORIAL) as UI_InGameMessage;

            ui_tutorial.DisplayTutorial_Tip(true);
            ui_tutorial.SetTutorial_TowerImage(tutorialTowerImageIDMatch[towerid]);

            ui_tutorial.SetTextTutorial_Tip(
                localizedStringData.GetString(localizedStringData.TowerInfoTitleMatch[towerid]),
                localizedStringData.GetString(localizedStringData.TowerInfoTutorialStrMatch[towerid]));

            // The game stays paused until NextTutoWork resumes it.
            GameContext.GetInstance.gameData.PauseGameTime();
        }
    }

    //튜토리얼 처리후에 호출됨
    public void NextTutoWork()
    {
        // Called after the player finishes with a popup or camera step. It resumes play at once
        // and reopens the step queue 2.8 seconds later.
        GameContext gameContext = GameContext.GetInstance;

        // 튜토리얼 진행중에는 모달 UI 처리
        GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;

        // Clearing this lets the next tip step show its popup and pause again.
        IsTutorialCamreraEvent = false;

        gameContext.gameData.ResumeGameTime();
        CoroutineHandler.Start_Coroutine(NextTutorialTipEventCall(2.8f));
    }

    /// <summary>
    /// Runs after the delay through CoroutineHandler. It releases the modal and tutorial-input
    /// locks, then reopens the gate so the next Update's QueueUpdate takes the next item.
    /// </summary>
    IEnumerator NextTutorialTipEventCall(float sec)
    {
        yield return new WaitForSeconds(sec);

        GameAssetManagers AssatManager = GameAssetManagers.GetInstance;

        if (AssatManager.ingameUI.IsActiveModalMessage)
        {
            AssatManager.ingameUI.IsActiveModalMessage = false;
        }
        AssatManager.ingameUI.IsTutorialInput = false;

        // Setting the field here, not the property, means nothing is dispatched in this call; the
        // next Update does it.
        proceedNextTutorial = true;

        yield return null;
    }

    //값이 들어온 삼각형의 위치로 카메라를 이동시킨다.
    private void MoveBattleFieldCamera(int triNum)
    {
        // triNum must be a valid index into the current map's MapTriangle list, and the same index
        // is stored as the arrow target.
        GameAssetManagers.GetInstance.ingameUI.CurrentArrowTriIndex = triNum;

        Camera tmpCamera = GameAssetManagers.GetInstance.ingameUI.mainCameraObject;
        List<CMapTemplate> tmpCMapTemplate = GameAssetManagers.GetInstance.ingameMapManager.m_NaviMapTemplate;

        // Forces a fixed 50-degree field of view so the framing is the same whatever zoom the
        // player had.
        tmpCamera.fov = 50.0f;      //필드 카메라의 시야각을 강제로 설정

        Vector3 tmpCenterPos = tmpCMapTemplate[GameAssetManagers.GetInstance.ingameMapManager.m_MapIndex].MapTriangle[triNum].GetCenterTri();

        // The follow point sits 2 units above the triangle's center.
        CameraMovePos = tmpCenterPos;
        CameraMovePos.y += 2.0f;

        tmpCenterPos.x -= 0.3f;
        // The camera is placed 10 units behind the slightly shifted center along its current
        // forward direction. For example, a center of (5,0,8) with forward (0,-0.7,0.7) gives
        // (4.7,0,8) + (0,7,-7) = (4.7,7,1).
        Vector3 cameraPoint = tmpCenterPos + tmpCamera.transform.forward * -10.0f;

        tmpCamera.GetComponent<BattleFieldCamera>().MoveCameraPoint(cameraPoint);
    }

    // 강제 인벤트 스테이지에서 타워 건설 메뉴가 폴더해제 되었을 경우 강제로 닫아주는 처리
    private void InVisibleTowerConstMenu()
    {
        // Right-Click Cancel.
        bool result = GameAssetManagers.GetInstance.towerConstructionManager.BuildTowerUpgrade(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

        // When BuildTowerUpgrade reports false at the mouse position, the tower build menu is
        // turned off if it exists, and input goes back to the default mode.
        if (!result)
        {
            UI_Scene_TowerBuild towerSwf = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
            if (towerSwf != null)
            {
                towerSwf.TurnOff();
                GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.DEFAULT);
            }
        }
    }

    //============================
    //          Tutorial
    //============================
    //튜토리얼 설정
    private void SetTutorialData()
    {
        // The tower table is filled first. The done flag must be read before LoadTutorialInfo,
        // because the loader returns early when that flag is set.
        SetTowerinfoMatch();
        CheckCurrentStageTutorialDone();
        LoadTutorialInfo();
    }

    /// <summary>
    /// Only tip steps passed to Tutorial_TipEvent are recorded, so walkthrough steps and tooltips
    /// always return false here.
    /// </summary>
    public bool IsTutorialPopupAlreadyPlayed(TuTorialEvent eventType)
    {
        return tutorialEvent_ActivatedList.Contains(eventType);
    }

    private string[] LoadFile()
    {
        // The stage number is padded to two digits, so stage 3 searches for "Stage03".
        string stageName = "Stage" + GameContext.GetInstance.StageNum.ToString("00");
        return CFileManager.GetFileListInDirectory(FileConstants.TutorialPath, stageName, FileConstants.TutorialExt);
    }

    // 이전 튜토리얼 버전의 값을 체크하여 진행 하였으면 skip 처리
    // 이전 스타일과 지금 버전의 플래그가 변경되었기 때문에 테이터 값 보정 차원 처리
    private bool CheckTutorialStateFromPreviousVersion()
    {
        // Returns true when the saved trigger number is above a fixed limit for the current stage.
        // For example, on stage 2 a saved value of 24 is above 23, so the stage's tutorial is
        // finished without playing.
        int currentTutorialTriggerNum = GameContext.GetInstance.gameData.GetTutorialStateNum();

        switch (GameContext.GetInstance.StageNum)
        {
            case 1:
                if (currentTutorialTriggerNum > 12)
                {
                    return true;
                }
                break;
            case 2:
                if (currentTutorialTriggerNum > 23)
                {
                    return true;
                }
                break;
            case 3:
                if (currentTutorialTriggerNum > 25)
                {
                    return true;
                }
                break;
            case 4:
                if (currentTutorialTriggerNum > 30)
                {
                    return true;
                }
                break;
            // Stages other than 1 to 4 never match here.
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// The checks run in order: the saved trigger number, the saved done flag, then the file search
    /// and clear mode. Any of them can end the tutorial before the CSV is read.
    /// </summary>
    private void LoadTutorialInfo()
    {
        // 이전 버전의 튜토리얼 값이라면 튜토리얼 끝
        if (CheckTutorialStateFromPreviousVersion())
        {
            // This path records completion through SetTutorialDone, unlike the done-flag path just
            // below.
            SetTutorialDone();
            return;
        }

        // 이미 진행한 스테이지라면 튜토리얼 끝
        if (isCurrentStageTutorialDone)
        {
            // The stage was already recorded as done, so the gate closes and the queue stays
            // empty. Nothing is written back to gameData.
            proceedNextTutorial = false;
            GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;

            return;
        }

        // 튜토리얼 파일 검색
        string[] tutorialFiles = LoadFile();
        
        // 001 같은 튜토리얼 파일이 없다면 튜토리얼 끝
        if (tutorialFiles == null || tutorialFiles.Length == 0 || GameContext.GetInstance.gameData.GetClearMode(GameContext.GetInstance.StageNum) > 0)
        {
            // A stage with no matching file, or one already cleared in any mode, finishes its
            // tutorial at once.
            SetTutorialDone();
            return;
        }

        // 파일을 읽어 큐에 넣기
        //튜토리얼 파일이 존재 할 경우...
        var builder = new StringBuilder(FileConstants.TutorialPath);
        // When the search returns more than one file, the second one is used; otherwise the first
        // is used.
        builder.Append(tutorialFiles.Length > 1 ? tutorialFiles[1] : tutorialFiles[0]);
        builder.Append(FileConstants.TutorialExt);

        CSVLoader loader = new CSVLoader(builder.ToString(), null);

        for (uint i = 0; i < loader.LineMaxNum; i++)
        {
            // Each CSV line holds one integer, which is cast straight to a TuTorialEvent. A value
            // with no matching case is still queued and then shows nothing.
            TuTorialEvent eventType = (TuTorialEvent)loader.GetInt();

            //이미 실버 타워 효과를 사용한 상태면 플래그없이 큐에넣고 넘겨준다
            if (TacticsAnalysis.IsEyeUsable() && GameContext.GetInstance.gameData.IsSilverEyeUsed() && eventType.ToString().Contains("SILVER"))
            {
                // When the Silver Eye is usable and has already been used, every step whose enum
                // name contains "SILVER" is dropped.
                loader.NextLine();
            }
            else
            {
                queue_TutorialEvents.Enqueue(eventType);
                loader.NextLine();                
            }
        }
        
        // 튜토리얼이 성공적으로 큐에 들어가지 않았다면 튜토리얼 끝
        if (queue_TutorialEvents.Count == 0)
        {
            // If every line was dropped, or the file had no lines, the tutorial finishes at once.
            SetTutorialDone();
            return;
        }
    }

    /// <summary>
    /// Marks the stage done, closes the gate, releases the modal lock and records completion
    /// through gameData. Any steps left in the queue stay there but are never served, because the
    /// gate stays closed.
    /// </summary>
    private void SetTutorialDone()
    {
        isCurrentStageTutorialDone = true;
        proceedNextTutorial = false;

        GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;
        GameContext.GetInstance.gameData.SetTutorialFinishedInStage(1);
    }

    //해당스테이지 튜토리얼을 했는지 체크
    private void CheckCurrentStageTutorialDone()
    {
        // Fills the done flag from saved data for the current stage.
        isCurrentStageTutorialDone = GameContext.GetInstance.gameData.IsTutorialFinishedInStage(GameContext.GetInstance.StageNum);
    }

    //타워ID와 이미지ID호출 딕셔너리 처리.
    private void SetTowerinfoMatch()
    {
        // Every key is added once at construction. Adding a key twice would make Dictionary.Add
        // throw.
        tutorialTowerImageIDMatch.Add(111, 07);
        tutorialTowerImageIDMatch.Add(112, 08);
        tutorialTowerImageIDMatch.Add(123, 09);
        tutorialTowerImageIDMatch.Add(124, 10);
        tutorialTowerImageIDMatch.Add(133, 11);
        tutorialTowerImageIDMatch.Add(134, 12);

        tutorialTowerImageIDMatch.Add(211, 01);
        tutorialTowerImageIDMatch.Add(212, 02);
        tutorialTowerImageIDMatch.Add(223, 03);
        tutorialTowerImageIDMatch.Add(224, 04);
        tutorialTowerImageIDMatch.Add(233, 05);
        tutorialTowerImageIDMatch.Add(234, 06);

        tutorialTowerImageIDMatch.Add(311, 13);
        tutorialTowerImageIDMatch.Add(312, 14);
        tutorialTowerImageIDMatch.Add(323, 15);
        tutorialTowerImageIDMatch.Add(324, 16);
        tutorialTowerImageIDMatch.Add(333, 17);
        tutorialTowerImageIDMatch.Add(334, 18);

        tutorialTowerImageIDMatch.Add(411, 31);
        tutorialTowerImageIDMatch.Add(412, 32);
        tutorialTowerImageIDMatch.Add(423, 33);
        tutorialTowerImageIDMatch.Add(424, 34);
        tutorialTowerImageIDMatch.Add(433, 35);
        tutorialTowerImageIDMatch.Add(434, 36);

        tutorialTowerImageIDMatch.Add(511, 25);
        tutorialTowerImageIDMatch.Add(512, 26);
        tutorialTowerImageIDMatch.Add(523, 27);
        tutorialTowerImageIDMatch.Add(524, 28);
        tutorialTowerImageIDMatch.Add(533, 29);
        tutorialTowerImageIDMatch.Add(534, 30);

        tutorialTowerImageIDMatch.Add(611, 19);
        tutorialTowerImageIDMatch.Add(612, 20);
        tutorialTowerImageIDMatch.Add(623, 21);
        tutorialTowerImageIDMatch.Add(624, 22);
        tutorialTowerImageIDMatch.Add(633, 23);
        tutorialTowerImageIDMatch.Add(634, 24);

        tutorialTowerImageIDMatch.Add(711, 37);
        tutorialTowerImageIDMatch.Add(712, 38);
        tutorialTowerImageIDMatch.Add(723, 39);
        tutorialTowerImageIDMatch.Add(724, 40);
        tutorialTowerImageIDMatch.Add(733, 41);
        tutorialTowerImageIDMatch.Add(734, 42);

        tutorialTowerImageIDMatch.Add(811, 43);
    }

    public bool IsResumTutorial
    {
        get { return isResumTutorial; }
        set
        {
            // Setting true ends the tutorial the same way as SetTutorialDone and also empties the
            // step queue. Setting false only stores the flag and does not restart anything.
            if (value)
            {
                isCurrentStageTutorialDone = true;
                proceedNextTutorial = false;
                GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;
                GameContext.GetInstance.gameData.SetTutorialFinishedInStage(1);

                queue_TutorialEvents.Clear();
            }

            isResumTutorial = value;
        }
    }

    public bool IsCurrentStageTutorialDone
    {
        get
        {
            // Endless mode always reports the stage as done. IsSilverEyeUsable reads the raw field
            // and does not get this override.
            if(GameContext.GetInstance.isEndlessMode)
            {
                return true;
            }

            return isCurrentStageTutorialDone;
        }
    }

    public bool IsTowerBuildTutorialOn
    {
        get { return isTowerBuildingTutorialOn; }
    }

    /// <summary>
    /// Setting this also runs QueueUpdate at once. Giving it true dispatches the next item in the
    /// same call, without the load check and delay in Update. Giving it false makes QueueUpdate
    /// return immediately.
    /// </summary>
    public bool ProceedNextTutorial
    {
        get { return proceedNextTutorial; }
        set
        {
            proceedNextTutorial = value;
            QueueUpdate();
        }
    }

    /// <summary>
    /// Holds the enum's default value until the first step is dequeued, and keeps the last dequeued
    /// step after the queue empties.
    /// </summary>
    private TuTorialEvent currentTutorialEvent;
    public TuTorialEvent CurrentTutorialEvent
    {
        get { return currentTutorialEvent; }
    }

    /// <summary>
    /// Seconds counted by Update toward the one-second delay before the first popup.
    /// </summary>
    float Tutorialappeartime = 0.0f;
}

/// <summary>
/// Pairs a tooltip kind with the ID passed to the enemy or tower display.
/// </summary>
public struct ToolTipInfo
{
    public TOOL_TIP_TYPE ToolTipType;
    public int ToolTipNumber;

    public ToolTipInfo(TOOL_TIP_TYPE type, int id)
    {
        ToolTipType = type;
        ToolTipNumber = id;
    }
}
