/*
 * Runs the in-game purchase window for the silver eye. A static holder keeps the pending
 * transaction type and a stage-based price. The scene movie builds a window object for that type,
 * and the window fills its Flash clip, blocks game input and then either charges crystals or
 * cancels. The transaction type must be set in the static holder before the scene is constructed,
 * because the constructor reads it to pick the window. On success or cancel, the window removes
 * its movie, restores the saved input method, resumes game time and resets the type to NONE. The
 * scene then checks that type to decide whether to hand the back key to the battlefield HUD.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public static class UI_PURCHASEWINDOW_STATUS
{
#region Variables
	
	/// <summary>
	/// Read by the scene constructor to choose a window, and reset to NONE when a purchase
	/// completes or is cancelled; a purchase without enough crystals leaves it unchanged.
	/// </summary>
	public static TRANSACTION_TYPE PURCHASETYPE = TRANSACTION_TYPE.NONE;
	/// <summary>
	/// Holds 20 until the stage-based overload runs; OnPurchase compares the user's crystals
	/// against this value and charges its negative.
	/// </summary>
	public static int PURCHASEPRICE = 20;
	public static int UIPURCHASEPRICE = 0;
	public static string PURCHASE_PRICE_STRING = string.Empty;
	
#endregion
	public static void SetPurchasePrice()
	{
		// Prices step up by stage: below 4 costs 0, 4 to 6 costs 20, 7 to 11 costs 25, 12 to 16
		// costs 30 and 17 upward costs 35; for example, stage 9 fails the first two tests and sets
		// 25.
		int stageNum = GameContext.GetInstance.StageNum;
		
		if(stageNum < 4)
		{
			SetPurchasePrice(0, 0);	
		}
		else if(stageNum < 7)
		{
			SetPurchasePrice(20, 20);
		}
		else if(stageNum < 12)
		{
			SetPurchasePrice(25, 25);
		}
		else if(stageNum < 17)
		{
			SetPurchasePrice(30, 30);	
		}
		else
		{
			SetPurchasePrice(35, 35);	
		}
	}
	
	public static void SetPurchasePrice(int price, int uiprice)
	{
		PURCHASEPRICE = price;
		UIPURCHASEPRICE = uiprice;
		// The string is what OnSetup writes into crystal_cost, so the displayed cost follows the
		// charged price, not the UI price.
		PURCHASE_PRICE_STRING = price.ToString();	
	}
}//UI_PURCHASEWINDOW_STATUS

public abstract class IPurchaseWindow
{
	protected Movie controllerInstance = null;
	
	protected Value windowClip = null;

	protected Value titleText = null;
	protected Value inputText = null;
	protected Value price = null;
	protected Value yesText = null;
	protected Value noText = null;

	public abstract void OnPurchase();
	public abstract void OnCancel();
	public abstract void OnSetup(Movie controller, Value flashValue);
	public abstract void Unload();
	
	public static IPurchaseWindow CreatePurchaseWindow(TRANSACTION_TYPE type)
	{
		return null;
	}
	
	/// <summary>
	/// Returns the named child so callers can keep it for later text changes; it yields null when
	/// the parent is null or lacks the member, and then nothing is written.
	/// </summary>
	protected static Value SetTextOnValue(Value value, string elemName, string txtToAssign)
	{
		Value element = null;
		
		if(value != null)
		{
			element = value.GetMember(elemName);
			
			if(element != null)
			{
				element.SetText(txtToAssign);
			}
		}
			
		return element;
	}
}

public class SilverEyePurchaseWindow : IPurchaseWindow
{
	/// <summary>
	/// Saved in OnSetup before input is blocked, and restored by OnCancel and SuccessOnPurchase.
	/// </summary>
	private IngameUI.eINPUTMETHOD previousInput =  IngameUI.eINPUTMETHOD.NULL_INPUT;
	
	public SilverEyePurchaseWindow(){}

	/// <summary>
	/// Nulling controllerInstance here also makes a later Unload skip its removal.
	/// </summary>
	private void Clear()
	{
		windowClip = null;
		titleText = null;
		inputText = null;
		price = null;
		yesText = null;
		noText = null;
		controllerInstance = null;
	}
	
	public override void OnSetup(Movie controller, Value flashValue)
	{
		// Both arguments are required; if either is missing, the method throws instead of leaving
		// a half-built window.
		if(flashValue != null && controller != null)
		{
			GameContext context = GameContext.GetInstance;
			LocalizedStringData localizedData = context.localizedStringData;
			
			controllerInstance = controller;
			windowClip = flashValue;
			
			// price stays null if the clip has no crystal_cost member, since SetTextOnValue
			// returns what it found.
			price = SetTextOnValue(flashValue, "crystal_cost", UI_PURCHASEWINDOW_STATUS.PURCHASE_PRICE_STRING);
			
			int amount = context.gameData.GetUserCrystal;
			SetTextOnValue(flashValue, "crystal_amount", amount.ToString());
			
			Value yesButtonClip = flashValue.GetMember("yes_02");
			yesText = SetTextOnValue(yesButtonClip, "yes_TXT", localizedData.GetString(1022));
			
			Value noButtonClip = flashValue.GetMember("no_02");
			noText = SetTextOnValue(noButtonClip, "no_TXT", localizedData.GetString(1023));
			
			titleText = SetTextOnValue(flashValue, "titleTEXT", localizedData.GetString(2853));
			inputText = SetTextOnValue(flashValue, "inputTEXT", localizedData.GetString(1030));
			
			//! Block Input As Null
			previousInput = GameAssetManagers.GetInstance.ingameUI.GetCurrentInput();
			// Input stays blocked until one of the exit paths restores previousInput.
			GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.NULL_INPUT);
		}
		else
		{
			throw new System.NullReferenceException("Flash Instance is null");			
		}
	}
	
	public override void OnCancel()
	{
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(controllerInstance);
		GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(previousInput);
		GameContext.GetInstance.gameData.ResumeGameTime();
		UI_PURCHASEWINDOW_STATUS.PURCHASETYPE = TRANSACTION_TYPE.NONE;
		UI_Scene_BattleField.ClipEye_GotoAndPlay(3);
		Clear();
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
	}
	
	public override void OnPurchase()
	{
		GameContext context = GameContext.GetInstance;
		
		// With too few crystals, the window stays open: only the prompt text changes and a cancel
		// sound plays, so PURCHASETYPE is not reset.
		if(context.gameData.GetUserCrystal < UI_PURCHASEWINDOW_STATUS.PURCHASEPRICE)
		{
			LocalizedStringData localizedData = context.localizedStringData;
			inputText.SetText(localizedData.GetString(1026));
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
		}
		else
		{
			// This record is added before the transaction is attempted, so it is written whether
			// or not the charge goes through.
			context.gameData.GMS_AddData(104, 20001, context.gameData.GetUserCrystal, -UI_PURCHASEWINDOW_STATUS.PURCHASEPRICE);
			
			// The purchase counts as done when the charge succeeds, or on stages below 4 whose
			// tutorial is not finished; otherwise nothing more happens and the window stays open.
			if(context.gameData.CrystalTransaction(UI_PURCHASEWINDOW_STATUS.PURCHASETYPE, -UI_PURCHASEWINDOW_STATUS.PURCHASEPRICE)
				|| (context.StageNum < 4 && !context.gameData.IsTutorialFinishedInStage(context.StageNum)))
			{
				SuccessOnPurchase();
				context.gameData.GMS_AddData(104, 11000, 0, 1);
				
				//! 게임 UI 삭제
				GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;
				GameAssetManagers.GetInstance.ingameUI.InActiveTutorialMessage();
				
				//! Log Event
				FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_SILVER_EYE, new string[0]);
				
				TutorialEventControl tutoControl = GameAssetManagers.GetInstance.EventTutorial;
				
				// The tutorial advances only while a camera tutorial event is active and neither
				// the saved stage flag nor the controller marks this stage's tutorial done.
				if(tutoControl.IsTutorialCamreraEvent
					&& !context.gameData.IsTutorialFinishedInStage(context.StageNum)
						&& !tutoControl.IsCurrentStageTutorialDone)
				{
					tutoControl.NextTutoWork();
				}
			}
		}
	}
	
	public override void Unload()
	{
		// After OnCancel or a successful purchase, Clear has already nulled controllerInstance, so
		// the movie is not removed twice.
		if(controllerInstance != null)
		{
			SWF_UI_Broker.GetInstance.RemoveSWF_UI(controllerInstance);
			Clear();
		}
	}
	
	private void SuccessOnPurchase()
	{
		//! 게임 정보 세팅
		GameContext.GetInstance.gameData.SetSilverEyeUsed();
		// Saving right after marking the eye used persists that flag before the UI is torn down.
		GameContext.GetInstance.gameData.Save();
		
		//! 전술 분석 업데이트
		TacticsAnalysis.StartTacticsAnalysis(GameAssetManagers.GetInstance.ingameMapManager.IsMapChanged);
		
		//! UI 복귀
		GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(previousInput);
		// Input is restored before the window movie is removed; PURCHASETYPE is then reset so
		// OnYes_eyeClicked sees that the window closed.
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(controllerInstance);//! 구매창 삭제
		GameContext.GetInstance.gameData.ResumeGameTime();
		UI_PURCHASEWINDOW_STATUS.PURCHASETYPE = TRANSACTION_TYPE.NONE;
		
		//! UI 수정눈 보여지지 않게
        UI_Scene_BattleField battleField = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		// The eye is hidden only when the HUD movie is found.
		if(battleField != null)
			battleField.SetEyeVisible(false);
		
		Clear();
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}
}

public class UI_Scene_IngameEye : Movie 
{
	private IPurchaseWindow purchaseWindow = null;
	
	public UI_Scene_IngameEye(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		// PURCHASETYPE is read once here, so changing it afterwards does not replace this window.
		SetupPurchaseWindow(UI_PURCHASEWINDOW_STATUS.PURCHASETYPE);
		RegisterBackKeyEvent();
	}
	
	public void SetupPurchaseWindow(TRANSACTION_TYPE type)
	{
		// Only SILVER_EYE builds a window; every other type leaves purchaseWindow null.
		purchaseWindow = null;
		
		switch(type)
		{
		case TRANSACTION_TYPE.SILVER_EYE:
			purchaseWindow = new SilverEyePurchaseWindow();
			break;
		case TRANSACTION_TYPE.CRYSTAL_PURCHASE:
			break;
		case TRANSACTION_TYPE.CORE_RESURRECTION:
			break;
		default:
			break;
		}
	}
	
	//! 날 취소 이벤 클릭!
	public void OnCancel_eyeClicked()
	{
		purchaseWindow.OnCancel();///!< 구매 창 닫음
		
		//레이더나 수정눈 윈도우 종료 이후에 View_Mode정보 다시 설정.
        UI_Scene_BattleField battleField = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		
		if(battleField != null)
			battleField.SetBackKeyEvent();
	}
	
	public void OnYes_eyeClicked()
	{
		purchaseWindow.OnPurchase();
		
		//레이더나 수정눈 윈도우 종료 이후에 View_Mode정보 다시 설정.
        UI_Scene_BattleField battleField = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		
		// A purchase that failed leaves the window open, and the back key still cancels it.
		if(battleField != null && UI_PURCHASEWINDOW_STATUS.PURCHASETYPE == TRANSACTION_TYPE.NONE)
			battleField.SetBackKeyEvent();
	}
	
	public void OnRegisterPurchaseWindowCallback(Value flashValue)
	{
		// Passes this movie as the controller so the window can later remove it through the
		// broker.
		purchaseWindow.OnSetup(this, flashValue);
	}
	
	public void Unload()
	{
		if(purchaseWindow != null)
		{
			purchaseWindow.Unload();
			purchaseWindow = null;	
		}
	}
	
	void RegisterBackKeyEvent()
	{
		//! Back Key Delegate
		GameContext context = GameContext.GetInstance;
		// The back key cancels the window until the HUD takes it back after closing.
		context.inputHandler.SetDelegateToBackKey(OnCancel_eyeClicked);
	}
}//UI_Scene_IngameEye
