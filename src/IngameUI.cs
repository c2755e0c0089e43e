using UnityEngine;

/// <summary>
/// Battlefield input and in-battle UI controller: the input mode, the taps on the field, the
/// message banner and the in-battle message state.
/// </summary>
public class IngameUI
{
	public enum eINPUTMETHOD
	{
		DEFAULT, NULL_INPUT, TUTORIAL_INPUT, CORE_LASER, CONSTRUCT_SUBCORE
	}

	/// <summary>
	/// The tutorial's message that asks for the Silver Eye (TutorialEventControl's TIP_SILVER_EYEUSE steps).
	/// </summary>
	private const int SILVER_EYE_MESSAGE = 1419;

	public MessageTextUI MessageTextUI = new MessageTextUI();
	public Camera mainCameraObject;

	public bool enableInput { get; set; }
	public bool IsActiveModalMessage { get; set; }
	public bool IsTutorialInput { get; set; }
	public int IngameMessageState { get; set; }
	public int CurrentArrowTriIndex { get; set; }

	private eINPUTMETHOD inputMethod = eINPUTMETHOD.DEFAULT;
	private Transform attackRange;
	private Clip_TowerInfo towerInfo;
	private bool tutorialMessageOn;

	public IngameUI()
	{
		mainCameraObject = Camera.main;
		enableInput = true;
	}

	/// <summary>
	/// A tap on the field. In the default mode a tap on a base goes to the tower construction (build
	/// or upgrade there), a tap elsewhere closes an open build menu; in the tutorial's mode only the base that
	/// the tutorial points at takes a tap. While the core laser aims, the point of the field under the tap is its
	/// target; while a sub-core is placed, a tap on an open base with no tower builds it there for one ether (a
	/// tap elsewhere gives up).
	/// </summary>
	public void HandleInput()
	{
		if (inputMethod == eINPUTMETHOD.TUTORIAL_INPUT)
			UpdateTutorialInput();

		if (!enableInput || Input.touchCount == 0 || Input.touches[0].phase != TouchPhase.Began)
			return;

		Vector3 screenPos = Input.touches[0].position;
		GameAssetManagers gam = GameAssetManagers.GetInstance;
		switch (inputMethod)
		{
		case eINPUTMETHOD.DEFAULT:
			if (gam.ingameMapManager.GetBaseTowerIndex(screenPos) >= 0)
			{
				gam.towerConstructionManager.BuildTowerUpgrade(screenPos);
			}
			else
			{
				UI_Scene_TowerBuild towerBuild = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
				if (towerBuild != null && towerBuild.IsShowBuildMenu())
					towerBuild.RequestToggleTowerBuildMenu(-1);
			}
			break;
		case eINPUTMETHOD.TUTORIAL_INPUT:
			// Only the base that the tutorial points at opens its build menu.
			int baseIndex = gam.ingameMapManager.GetBaseTowerIndex(screenPos);
			if (baseIndex >= 0 && baseIndex == gam.ingameMapManager.GetBaseIndexOfTri(CurrentArrowTriIndex))
				gam.towerConstructionManager.BuildTowerUpgrade(screenPos);
			break;
		case eINPUTMETHOD.CORE_LASER:
			Ray ray = mainCameraObject.ScreenPointToRay(screenPos);
			float distance;
			if (new Plane(Vector3.up, Vector3.zero).Raycast(ray, out distance))
			{
				CoreBase core = CorePool.GetInstance.GetMainCoreList()[0];
				core.AttackHitPoint = ray.GetPoint(distance);
				core.EtherMode = ETHER_TYPE.CORE_BEAM;
				gam.subMissionEventCollector.EthersUsed.Add(ETHER_TYPE.CORE_BEAM);
				GetBattleField().CreateCoreAtkPos(core.AttackHitPoint);
				inputMethod = eINPUTMETHOD.DEFAULT;
			}
			break;
		case eINPUTMETHOD.CONSTRUCT_SUBCORE:
			int subCoreBaseIndex = gam.ingameMapManager.GetBaseTowerIndex(screenPos);
			if (subCoreBaseIndex >= 0 && TowerPool.GetInstance[subCoreBaseIndex] == null)
			{
				CorePool.GetInstance.AddSubCore(subCoreBaseIndex);
				GetBattleField().SetCoreEtherCnt(--CorePool.GetInstance.CurrentEtherCount);
			}
			inputMethod = eINPUTMETHOD.DEFAULT;
			break;
		}
	}

	/// <summary>
	/// A tutorial step that asks for a tower on the base that it points at: its message shows from the step's
	/// first frame, and the step goes on once a tower stands there.
	/// </summary>
	private void UpdateTutorialInput()
	{
		GameAssetManagers gam = GameAssetManagers.GetInstance;
		if (!tutorialMessageOn)
			ActiveTutorialMessage();

		int baseIndex = gam.ingameMapManager.GetBaseIndexOfTri(CurrentArrowTriIndex);
		if (baseIndex < 0 || TowerPool.GetInstance[baseIndex] == null)
			return;
		ChangeInputMethod(eINPUTMETHOD.DEFAULT);
		InActiveTutorialMessage();
		gam.EventTutorial.NextTutoWork();
	}

	private static UI_Scene_BattleField GetBattleField()
	{
		return SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
	}

	public void ChangeInputMethod(eINPUTMETHOD inputMethod)
	{
		this.inputMethod = inputMethod;
	}

	public eINPUTMETHOD GetCurrentInput()
	{
		return inputMethod;
	}

	public bool IsUserSubcoreBuilding()
	{
		return inputMethod == eINPUTMETHOD.CONSTRUCT_SUBCORE;
	}

	/// <summary>
	/// Shows the message of the tutorial step that waits on the player (EventTutorial.TutorialMessageState) in the
	/// "IngameText" movie until InActiveTutorialMessage; the Silver Eye's step also points the HUD's arrow at it.
	/// </summary>
	public void ActiveTutorialMessage()
	{
		int message = GameAssetManagers.GetInstance.EventTutorial.TutorialMessageState;
		UI_Scene_MsgText msgText = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_MSGTEXT) as UI_Scene_MsgText;
		msgText.SetText(message);
		GetBattleField().TurnSilverEyeTutorialArrwoOn(message == SILVER_EYE_MESSAGE);
		tutorialMessageOn = true;
	}

	public void InActiveTutorialMessage()
	{
		UI_Scene_MsgText msgText = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MSGTEXT) as UI_Scene_MsgText;
		if (msgText != null)
			msgText.SetVisible(false);
		GetBattleField().TurnSilverEyeTutorialArrwoOn(false);
		tutorialMessageOn = false;
	}

	public void ShowTowerInfoWindow(int towerID, string modelName)
	{
		throw new System.NotImplementedException();
	}

	public void DisableTowerInfoWinObj()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Hides the build menu's tower info panel.
	/// </summary>
	public void DisableTowerInfoObj()
	{
		GetTowerInfo().DisableTowerInfoWIndow();
	}

	/// <summary>
	/// Shows (true) or hides the attack range rings ("AttackRange") that the build menu's buttons
	/// place on the base.
	/// </summary>
	public void towerRangeOn(bool on)
	{
		GetAttackRange().gameObject.active = on;
	}

	/// <summary>
	/// Hides the plain range ring.
	/// </summary>
	public void TowerRangeViewOff()
	{
		GetAttackRange().FindChild("AttackRangeUI").gameObject.active = false;
	}

	/// <summary>
	/// Hides the ring of a tower with a minimum range, which a button may have shown last.
	/// </summary>
	public void TurnOffPreviousTowerAttackRangeUI()
	{
		GetAttackRange().FindChild("AttackRangeUI2").gameObject.active = false;
	}

	private Transform GetAttackRange()
	{
		if (attackRange == null)
			attackRange = GameObject.Find("AttackRange").transform;
		return attackRange;
	}

	private Clip_TowerInfo GetTowerInfo()
	{
		if (towerInfo == null)
			towerInfo = GameObject.Find("Clip_TowerInfo").GetComponent<Clip_TowerInfo>();
		return towerInfo;
	}

	/// <summary>
	/// The language has changed: the tower info panel takes the new texts.
	/// </summary>
	public void ResetLocalString()
	{
		GetTowerInfo().ResetLocalString();
	}
}
