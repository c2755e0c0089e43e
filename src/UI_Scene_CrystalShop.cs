/*
 * Drives the crystal purchase screen. The Flash callback caches display members in
 * valueDictionary, builds the goods plate, starts the in-app store and attaches a scroll bar.
 * Tapping a card starts a purchase with success, failure and cancel callbacks, and buyProcessing,
 * which is set together with the loading circle, blocks further taps and the back key. Success and
 * failure only raise flags, which Update turns into one popup whose OK button unlocks the screen.
 * Leaving either runs the registered exit callback once or returns to the scene named by
 * PreviousSceneBeforeCrystalShop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_CrystalShop : Movie
{
	
	public delegate void CrystalShop_ExitCallBack();
	/// <summary>
	/// Runs on the next back press and is then cleared, so later presses fall through to
	/// ReturnPreScene.
	/// </summary>
	private CrystalShop_ExitCallBack exitCallback;
	
	public CrystalShop_ExitCallBack RegisterExitCallback { set { Debug.Log(value.ToString()); exitCallback = value; } }

	private PREVIOUS_SCENE_BEFORE_CRYSTALSHOP preSceneBeforeCrystalShop = PREVIOUS_SCENE_BEFORE_CRYSTALSHOP.NONE;
	/// <summary>
	/// Defaults to NONE, for which ReturnPreScene does nothing; CrystalShop_Helper sets it once the
	/// movie exists.
	/// </summary>
	public PREVIOUS_SCENE_BEFORE_CRYSTALSHOP PreviousSceneBeforeCrystalShop { get { return preSceneBeforeCrystalShop;} set{ preSceneBeforeCrystalShop= value; } }
		
	private CrystalShopBasePlate crystalShopBase;
	
	/// <summary>
	/// Goods id of the purchase in flight, read by ModifyCurrentCrystal to find the product; -1
	/// when there is none.
	/// </summary>
	private int selectedGoodsId = -1;
	
	/// <summary>
	/// Set by the store callbacks and consumed by Update, which shows the result popup and then
	/// clears them.
	/// </summary>
	bool iapSuccess = false;
	bool buyProcessing = false;
	bool iapFail = false;
	
	//####################################################//
	//Member Function
	//####################################################//	
	private const string ROOT 			= "Root";
	private const string EMPTYPOINT		= "emptypoint";
	private const string TITLE			= "Title";
	private const string INFORMATION	= "Information";
	private const string TOTAL_CRYSTAL 	= "TotalCrystal";
	private const string LOADING_CIRCLE = "LoadingCircle";
	
	public const string SCROLL_BAR = "ScrollBar";
	SU_ScrollBar scrollBar;
	
	// CONSTRUCTOR
	public UI_Scene_CrystalShop(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp) 
	{
		valueDictionary = new Dictionary<string, Value>(10);
		
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OneEbackBtn_Clicked);
	}

	public void OnRegisterCrystalShopCallback(Value flashValue)
	{

		// Each key is added only once, so a second call of this callback would throw on the
		// duplicate key.
		valueDictionary.Add(ROOT, flashValue);
		valueDictionary.Add(EMPTYPOINT, flashValue.GetMember("backgruond_mc").GetMember(EMPTYPOINT));
		valueDictionary.Add(TITLE, flashValue.GetMember("Title_layout").GetMember("title1").GetMember("CrystalShop_txt"));
		valueDictionary.Add(INFORMATION, flashValue.GetMember("information_txt"));
		valueDictionary.Add(TOTAL_CRYSTAL, flashValue.GetMember("TR").GetMember("totoalcrystal").GetMember("TotalCrystal_txt"));
		valueDictionary.Add(LOADING_CIRCLE, flashValue.GetMember("loadingscreen"));
		valueDictionary.Add(SCROLL_BAR, flashValue.GetMember("slider"));
		
		SetCrystalShopText();				
		
		GameObject basePlateObject;
		basePlateObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("CrystalShopBasePlate"));
		crystalShopBase = basePlateObject.GetComponent<CrystalShopBasePlate>();
		// Init loads the goods and spawns the cards; the scroll bar is created and handed to the
		// plate afterwards.
		crystalShopBase.Init();
		
		GalrarexWrapper.SpendAllTapjoyPoint();
		GalrarexWrapper.InAppStoreStart();
			
		// An open special upgrade screen is destroyed on entry, and ReturnPreScene reloads it
		// additively when it was the previous scene.
		Movie specialUpgrade = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);
		if(specialUpgrade != null)
		{
			UI_Scene_SpecialUpgrade compo_SpecialUpgrade = specialUpgrade as UI_Scene_SpecialUpgrade;
			compo_SpecialUpgrade.DestroySpecialUpgrade();
		}
		
		scrollBar = new SU_ScrollBar( this );
		crystalShopBase.scrollBar = scrollBar;
	}
	
	public void OneEbackBtn_Clicked()
	{
		Debug.Log("Clicked");
		
		// The back key is ignored while a purchase is running.
		if(buyProcessing) 
		{ 
			return; 
		}
		Debug.Log((exitCallback == null ? "Null" : "Exist" ));
		if(exitCallback != null)
		{
			Debug.Log("ExitCallBack");
			exitCallback();
			exitCallback = null;
		}		
		else
		{
			ReturnPreScene();
		}	
		
	}
	
	public void OnClickedCrystalGoods(int id)
	{
		if(buyProcessing)
		{
			return;
		}
			
		// Taps that end a drag are ignored. Because of integer division, a 1280-pixel-wide screen
		// gives val = 12, so a drag offset above 12 px cancels the tap.
		int val = Screen.width / 100;
		if(crystalShopBase.deltaPosX > val)
		{
			return;
		}
		// This id opens the offer wall instead of a store purchase and does not lock the screen.
		if(id == 9876)
		{
			GalrarexWrapper.TapjoyShowOffers();
			return;
		}
		selectedGoodsId = id;
		// The goods id is cast straight to a PID_LIST product. On success ModifyCurrentCrystal
		// runs, on failure BuyQuestionFail, and on cancel BuyQuestionCancel.
		GalrarexWrapper.InAppBuyItem((GalrarexWrapper.PID_LIST)id,new GalrarexWrapper.CallbackFunction(ModifyCurrentCrystal),new GalrarexWrapper.CallbackFunction(BuyQuestionFail),new GalrarexWrapper.CallbackFunction(BuyQuestionCancel));	
		
		crystalShopBase.dragable = false;
		// This also sets buyProcessing and shows the black screen, locking the shop until a
		// callback or the result popup unlocks it.
		ShowLoadingCircle(true);
		
	}
	
	private void BuyQuestionFail()
	{
		// Dragging and the loading circle stay locked until the OK button of Update's popup
		// restores them.
		buyProcessing = false;
		iapFail = true;
	}
	private void BuyQuestionCancel()
	{
		// Cancel unlocks immediately and shows no popup.
		crystalShopBase.dragable = true;
		ShowLoadingCircle(false);
	}
	
	private void ModifyCurrentCrystal()
	{
		FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_ATTAIN_CRYSTAL, new string[0]);
		// The amount comes from the product looked up by selectedGoodsId, so that field must still
		// hold this purchase's id at this point.
		int addCrystal = GalrarexWrapper.GetCrystalAmount(GalrarexWrapper.GetProduct(selectedGoodsId));
		GameContext.GetInstance.gameData.GMS_AddData(101, 20001, GameContext.GetInstance.gameData.GetUserCrystal, addCrystal);
		GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CRYSTAL_PURCHASE, addCrystal);
		SetTotalCrystalPointTxt();

		// After the first purchase, the first-purchase state is sent and that card is removed from
		// the plate.
		if(selectedGoodsId == 8)
		{
			GameContext.GetInstance.gameData.GMS_SendFirstPurchase();
			crystalShopBase.RemoveFirstPurchaseCard();
		}
		
		selectedGoodsId = -1;
		iapSuccess = true;
	}
	
	//============================================================Scaleform Setting=============
	private void SetCrystalShopText()
	{
		LocalizedStringData _strData = GameContext.GetInstance.localizedStringData;
		valueDictionary[TITLE].SetText( _strData.GetString( (int)STR_TABLE.CRYSTAL_SHOP ));
		valueDictionary[INFORMATION].SetText( _strData.GetString( (int)STR_TABLE.CRYSTAL_SHOP ));
		
		SetTotalCrystalPointTxt();
	}
	
	private void SetTotalCrystalPointTxt()
	{
		int userCrystal = GameContext.GetInstance.gameData.GetUserCrystal;	
		valueDictionary[TOTAL_CRYSTAL].SetText( userCrystal.ToString() );
	}
	

	//=========================================[Scene Dynamics]========================//
	//scene out
	public void DestroyCrystalShop()
	{
		GameObject.DestroyObject(crystalShopBase.gameObject);
		sfMgr.DestroyMovie(this);
		// Removes the base plate object first, then the movie, and then forces a garbage
		// collection.
		System.GC.Collect();
	}
	
	//----------------------------------------
	public override void Update()
	{
		// Both flags are cleared right away, so one result produces one popup; the failure text is
		// used if both flags are set.
		if(iapSuccess || iapFail )
		{
			UI_Scene_CheckButton qPopup = (UI_Scene_CheckButton)SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, true);
			qPopup.titleNum = (int)STR_TABLE.CRYSTAL_SHOP;
			int contentStr = (int)STR_TABLE.CRYSTAL_SHOP_IAP_SUCCESS;
			if(iapFail)
			{
				contentStr = (int)STR_TABLE.CRYSTAL_SHOP_IAP_FAIL;
			}			
			qPopup.SetPopupMsgFromNum(contentStr,true, false);
			
			iapSuccess = false;
			iapFail = false;
			
			ShowBlackScreen(true);
			
			// OK undoes the purchase lock (dragging, loading circle, buyProcessing and black
			// screen) and then closes the popup.
			qPopup.OnOK = delegate()
			{
				crystalShopBase.dragable = true;
				ShowLoadingCircle(false);		
				ShowBlackScreen(false);
				sfMgr.DestroyMovie(qPopup);
			};
		}
	}
	
	//----------------------------------------	
	public override void OnRemoveMovie()
	{
		// Drops the scroll bar and releases the cached Flash values when the movie is removed.
		scrollBar = null;
		Debug.Log(this.GetType().ToString());
		base.ReleaseValueDictionary();
	}	
	
	private void ShowLoadingCircle(bool isShow)
	{
		if(isShow)
		{
			// Frame 2 starts the spinner animation; frame 1 stops it.
			valueDictionary[LOADING_CIRCLE].GotoAndPlay(2);
		}
		else
		{
			valueDictionary[LOADING_CIRCLE].GotoAndStop(1);
		}
		valueDictionary[LOADING_CIRCLE].visible = isShow;
		
		// buyProcessing follows the spinner, so showing or hiding the circle also locks or unlocks
		// purchase taps and the back key.
		buyProcessing = isShow;
		
		ShowBlackScreen(isShow);
	}
	private void ShowBlackScreen(bool isShow)
	{
		valueDictionary[ROOT].GetMember("BlackBackgruond").visible= isShow;
	}
	
	private void ReturnPreScene()
	{
		// If the target screen is not found, the shop stays open. The special upgrade case loads
		// that scene additively without destroying the shop here, and NONE does nothing.
		switch(preSceneBeforeCrystalShop)
		{
		case PREVIOUS_SCENE_BEFORE_CRYSTALSHOP.THEME_SELECT_STAGE:
			{
				Movie theme = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_THEMESELECT);
				if(theme !=null)
				{
					UI_Scene_ThemeSelect compo_ThemeSelect = theme as UI_Scene_ThemeSelect;
					compo_ThemeSelect.VisibleBlackScreen(false);
					compo_ThemeSelect.SetBackKeyEvent();
					
					DestroyCrystalShop();
				}				
			}break;
		case PREVIOUS_SCENE_BEFORE_CRYSTALSHOP.STAGE_SELECT_STAGE:
			{
				Movie stageSelect = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGESELECT);
				if(stageSelect !=null)
				{
					UI_Scene_StageSelect compo_StageSelect = stageSelect as UI_Scene_StageSelect;
					compo_StageSelect.FrontBlackScreenOff();

					DestroyCrystalShop();
				}				
			}break;
		case PREVIOUS_SCENE_BEFORE_CRYSTALSHOP.SPECIAL_UPGRADE_STAGE:
			{
				Application.LoadLevelAdditive("SpecialUpgrade_Scaleform");
			}break;
		}
	}
}
