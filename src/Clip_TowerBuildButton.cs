/*
 * A tower build menu button backed by a Flash clip whose current frame is its state. Frame numbers
 * equal BUTTON_STATE values, so SetButtonState jumps to a frame and GetButtonState reads it back.
 * InitClip sets the price and the locked or unlocked state from the tower template and the stage's
 * tower limits. OnEnable and a 0.75 second poll in Update flip between UNLOCK and LACKMONEY as
 * money changes. OnTouch runs a two-tap flow: the first tap selects the button and shows tower
 * info and an attack range preview, and the second builds by invoking a named method and closes
 * the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class Clip_TowerBuildButton : UIClip
{
	/// <summary>
	/// Values start at 1 because they are passed directly as Flash timeline frame numbers, which
	/// begin at 1.
	/// </summary>
	public enum BUTTON_STATE
	{
		UNLOCK = 1,
		SELECT,
		LACKMONEY,
		LOCK,
		INVISIBLE,
		NOT_READY,
	}

	public const int ID_NONE = -1;
	public const int ID_Sell = 0;
	public const int ID_Sword_LV1 = 111;
	public const int ID_Submachine_LV1 = 211;
	public const int ID_Flame_LV1 = 311;
	public const int ID_Mortar_LV1 = 411;
	public const int ID_Antiair_LV1 = 511;
	public const int ID_Laser_LV1 = 611;          
	public const int ID_Slow_LV1 = 711;
	public const int ID_Barricade = 811;

	public const int ID_Sword_LV2 = 112;
	public const int ID_Submachine_LV2 = 212;
	public const int ID_Flame_LV2 = 312;
	public const int ID_Mortar_LV2 = 412;
	public const int ID_Antiair_LV2 = 512;
	public const int ID_Laser_LV2 = 612;          
	public const int ID_Slow_LV2 = 712;

	public const int ID_Sword_LV3A = 123;
	public const int ID_Submachine_LV3A = 223;
	public const int ID_Flame_LV3A = 323;
	public const int ID_Mortar_LV3A = 423;
	public const int ID_Antiair_LV3A = 523;
	public const int ID_Laser_LV3A = 623;          
	public const int ID_Slow_LV3A = 723;

	public const int ID_Sword_LV3B = 133;
	public const int ID_Submachine_LV3B = 233;
	public const int ID_Flame_LV3B = 333;
	public const int ID_Mortar_LV3B = 433;
	public const int ID_Antiair_LV3B = 533;
	public const int ID_Laser_LV3B = 633;          
	public const int ID_Slow_LV3B = 733;

	public const int ID_Sword_LV4A = 124;
	public const int ID_Submachine_LV4A = 224;
	public const int ID_Flame_LV4A = 324;
	public const int ID_Mortar_LV4A = 424;
	public const int ID_Antiair_LV4A = 524;
	public const int ID_Laser_LV4A = 624;
	public const int ID_Slow_LV4A = 724;

	public const int ID_Sword_LV4B = 134;
	public const int ID_Submachine_LV4B = 234;
	public const int ID_Flame_LV4B = 334;
	public const int ID_Mortar_LV4B = 434;
	public const int ID_Antiair_LV4B = 534;
	public const int ID_Laser_LV4B = 634;
	public const int ID_Slow_LV4B = 734;

	public const int ID_TowerDir = 100;
	
	public int TowerID;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public string clipNameOfFlash = string.Empty;
	public bool defaultSelectBtn;
	public GameObject towerInfoObj; 
	GameContext gc; 
	CStageBase stage;
	/// <summary>
	/// Cost of this button's tower, read from its template in InitClip. It stays 0 for the sell
	/// button, so money checks pass for it whenever money is zero or more.
	/// </summary>
	private int price;
	/// <summary>
	/// Whether the button may be used at all; OnEnable shows LOCK whenever this is false.
	/// </summary>
	private bool isUnLock;
		
	void Start () 
	{
		gc = GameContext.GetInstance;
		stage = gc.stage;
	}
	
	public override void InitClip (Scaleform.GFx.Value clip)
	{
		base.InitClip (clip);

		// The sell button starts unlocked with a cost label of 0; its real sell value is written
		// by SetTowerSellPrice on enable.
		if(TowerID == ID_Sell)
		{
			SetButtonState(BUTTON_STATE.UNLOCK);
			isUnLock = true;

			Scaleform.GFx.Value cost = clip.GetMember("cost");
			if(cost != null)
			{
				cost.SetText("0");
			}
		}
		else
		{
			if(TowerID == ID_TowerDir)
			{
				SetButtonState(BUTTON_STATE.INVISIBLE);
			}
			
			// Each SetButtonState below jumps the clip again, so the last call wins. The stage
			// limit check runs last and can lock a button that was just unlocked.
			if(stage)
			{
				CTowerTemplate towerInfo = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(TowerID);
				
				if(towerInfo != null)
				{
					price = towerInfo.m_BuyValue;
					
					Scaleform.GFx.Value cost = clip.GetMember("cost");
					if(cost != null)
					{
						cost.SetText(towerInfo.m_BuyValue.ToString());
					}
				}
				
				int level = 1;
				if(level == 0 || level == 2)
				{
					SetButtonState(BUTTON_STATE.LOCK);
					isUnLock = false;
				}
				else
				{
					SetButtonState(BUTTON_STATE.UNLOCK);
					isUnLock = true;
				}
				
				SortedDictionary<int, bool> stageTowerLimit = stage.StageTowerLimit;
				// The dictionary indexer needs every TowerID other than ID_TowerDir to be a key in
				// StageTowerLimit; a false entry locks the button.
				if(TowerID != ID_TowerDir && stageTowerLimit[TowerID] == false)
				{
					SetButtonState(BUTTON_STATE.LOCK);
					isUnLock = false;
				}
			}
		}
	}

	private float UpdateCycle;

	protected override void OnEnable ()
	{		
		base.OnEnable ();
		
		// Re-evaluated on every enable because money may have changed while the menu was hidden.
		// For example, a price of 300 with 250 money shows LACKMONEY.
		if(isUnLock)
		{
			if(gc.gameData.Money >= price)
			{
				SetButtonState(BUTTON_STATE.UNLOCK);
				
				SetTowerSellPrice();
			}
			else
			{
				SetButtonState(BUTTON_STATE.LACKMONEY);
			}
		}
		else
		{
			SetButtonState(BUTTON_STATE.LOCK);
		}
	}


	protected override void OnDisable ()
	{
		base.OnDisable ();
		
		// Requires a ConstructHelper on the same GameObject; hides any attack range preview left
		// by a selected button.
		ConstructHelper attackRange = gameObject.GetComponent<ConstructHelper>();
		attackRange.AttackRangeOff();
	}
	// 버튼 상태 변경
	public void SetButtonState(BUTTON_STATE state)
	{
		if(flashclip == null)
		{
			return;
		}

		flashclip.GotoAndStop((int)state);
	}

	/// <summary>
	/// Kept as a field and filled by reference in GetButtonState instead of creating a new Value on
	/// each poll.
	/// </summary>
	private Scaleform.GFx.Value currFrame = new Scaleform.GFx.Value();
	
	public BUTTON_STATE GetButtonState()
	{
		if(flashclip == null)
		{
			// Returned while no clip is attached, so callers can tell an unready button from a
			// real frame.
			return BUTTON_STATE.NOT_READY;
		}
		
		flashclip.GetMember("currentFrame", ref currFrame);

		return (BUTTON_STATE)currFrame.GetInt();
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();

		currFrame = null;
	}
	
	void Update () 
	{		
		if(flashclip == null)
		{ return; }
		
		UpdateCycle += Time.deltaTime;
		if(UpdateCycle > 0.75f)
		{
			UpdateCycle = 0;

			// Only UNLOCK and LACKMONEY are toggled; SELECT and LOCK are left alone, so a selected
			// button keeps its highlight even if money drops. For example, at price 300, money 250
			// shows LACKMONEY, and the first poll after money reaches 300 restores UNLOCK.
			BUTTON_STATE state = GetButtonState();
			if(state == BUTTON_STATE.UNLOCK)
			{
	
				if(gc.gameData.Money < price)
				{
					SetButtonState(BUTTON_STATE.LACKMONEY);
				}
			}
			else if(state == BUTTON_STATE.LACKMONEY)
			{
				if(gc.gameData.Money >= price)
				{
					SetButtonState(BUTTON_STATE.UNLOCK);
				}
			}
		}
	}
	
	public void RunInvoke()
	{
		// Refuses to build when money has fallen below the price since the button was selected.
		if(gc.gameData.Money < price)
		{
			{	return;	}
		}

		if(scriptWithMethodToInvoke)
		{
			gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ON, true);
			
			// Calls the target method by name on scriptWithMethodToInvoke through Unity's Invoke
			// with no delay, so methodToInvoke must name a method on that script.
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);

			SetButtonState(BUTTON_STATE.UNLOCK);
			
			gameObject.GetComponent<ConstructHelper>().AttackRangeUI.gameObject.active = false;
		}
	}

	public void OnTouch()
	{
		int currentFrame = flashclip.GetMember("currentFrame").GetInt();
			
		// The frame is read straight from the clip, so the branch follows what is on screen rather
		// than a cached state.
		if(currentFrame == (int)BUTTON_STATE.LOCK)
		{
			gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
			return;
		}
		else if(currentFrame == (int)BUTTON_STATE.LACKMONEY)
		{
			gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
		}
		else if(currentFrame == (int)BUTTON_STATE.SELECT)
		{
			// Second tap on a selected button: build, close the info window and the tower build
			// UI, then deactivate the whole parent menu.
			RunInvoke();
			
			if(towerInfoObj != null)
			{
				Clip_TowerInfo towerInfoClip = towerInfoObj.GetComponent<Clip_TowerInfo>();
				towerInfoClip.DisableTowerInfoWIndow();
				
				UI_Scene_TowerBuild TowerBuild = SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
				
				if(TowerBuild != null)
				{
					TowerBuild.TurnOff();
				}
			}
			
			transform.parent.gameObject.SetActiveRecursively(false); 
		}
		else
		{
			// First tap on any other frame, such as UNLOCK or INVISIBLE, selects the button. It
			// then shows its tower info and an attack range for the tower build UI's
			// TargetBaseIndex.
			flashclip.GotoAndStop((int)BUTTON_STATE.SELECT);
			
			if(towerInfoObj != null)
			{
				towerInfoObj.active = true;
				
				Clip_TowerInfo towerInfoClip = towerInfoObj.GetComponent<Clip_TowerInfo>();
				towerInfoClip.SetTowerInfo(TowerID);
				
				
				ConstructHelper attackRange = gameObject.GetComponent<ConstructHelper>();
				
				UI_Scene_TowerBuild TowerBuild = SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
				
				if(TowerBuild != null)
				{
					attackRange.AttackRange(TowerID, TowerBuild.TargetBaseIndex);
				}
				
			}
		}
	}
	
	private void SetTowerSellPrice()
	{
		if(TowerID == ID_Sell)
		{
				// The sell value comes from the tower chosen for selling in uiController, not from
				// this button's TowerID.
				int towerId = GameContext.GetInstance.uiController.SellTowerId;
				CTowerTemplate towerInfo = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(towerId);

				Scaleform.GFx.Value cost = flashclip.GetMember("cost");
				if(cost != null)
				{
					cost.SetText(towerInfo.m_SellValue.ToString());
				}
		}
	}
}
