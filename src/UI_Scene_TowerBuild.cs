/*
 * Manages the in-game tower build and upgrade menus. When Flash registers the menu clip, each
 * named menu root GameObject in the scene is bound to its Flash members, hidden and stored in
 * constructionMenuList. RequestToggleTowerBuildMenu picks one menu from a build place and tower
 * id, fills the tower info panel, and keeps at most one menu visible in actived_constructionMenu.
 * TurnOff hides that menu and resets the range indicators. Each onTouch handler forwards a fixed
 * tower id to whichever menu is currently shown.
 */
using UnityEngine;
using System.Collections.Generic;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_TowerBuild : Movie 
{
	/// <summary>
	/// Names of the menu root GameObjects. RequestToggleTowerBuildMenu finds menus by these names,
	/// and it finds any upgrade menu by "Clip_Upgrade0" followed by the tower id.
	/// </summary>
	public const string Str_MenuObj_Default = "Clip_ConstructionMenu";
	public const string Str_MenuObj_Dummy = "Clip_ConstructionMenuDummy";
	public const string Str_MenuObj_Sell = "Clip_SellTowerMenu";
	public const string Str_MenuObj_Dir = "Clip_TowerDirectionMenu";
	/// <summary>
	/// For example, tower id 111 builds the name "Clip_Upgrade0111", which matches this constant.
	/// </summary>
	public const string Str_MenuObj_Up111 ="Clip_Upgrade0111";
	public const string Str_MenuObj_Up112 ="Clip_Upgrade0112";
	public const string Str_MenuObj_Up123 ="Clip_Upgrade0123";
	public const string Str_MenuObj_Up133 ="Clip_Upgrade0133";
	public const string Str_MenuObj_Up211 ="Clip_Upgrade0211";
	public const string Str_MenuObj_Up212 ="Clip_Upgrade0212";
	public const string Str_MenuObj_Up223 ="Clip_Upgrade0223";
	public const string Str_MenuObj_Up233 ="Clip_Upgrade0233";
	public const string Str_MenuObj_Up311 ="Clip_Upgrade0311";
	public const string Str_MenuObj_Up312 ="Clip_Upgrade0312";
	public const string Str_MenuObj_Up323 ="Clip_Upgrade0323";
	public const string Str_MenuObj_Up333 ="Clip_Upgrade0333";
	public const string Str_MenuObj_Up411 ="Clip_Upgrade0411";
	public const string Str_MenuObj_Up412 ="Clip_Upgrade0412";
	public const string Str_MenuObj_Up423 ="Clip_Upgrade0423";
	public const string Str_MenuObj_Up433 ="Clip_Upgrade0433";
	public const string Str_MenuObj_Up511 ="Clip_Upgrade0511";
	public const string Str_MenuObj_Up512 ="Clip_Upgrade0512";
	public const string Str_MenuObj_Up523 ="Clip_Upgrade0523";
	public const string Str_MenuObj_Up533 ="Clip_Upgrade0533";
	public const string Str_MenuObj_Up611 ="Clip_Upgrade0611";
	public const string Str_MenuObj_Up612 ="Clip_Upgrade0612";
	public const string Str_MenuObj_Up623 ="Clip_Upgrade0623";
	public const string Str_MenuObj_Up633 ="Clip_Upgrade0633";
	public const string Str_MenuObj_Up711 ="Clip_Upgrade0711";
	public const string Str_MenuObj_Up712 ="Clip_Upgrade0712";
	public const string Str_MenuObj_Up723 ="Clip_Upgrade0723";
	public const string Str_MenuObj_Up733 ="Clip_Upgrade0733";

	/// <summary>
	/// Menu last toggled by RequestToggleTowerBuildMenu; it is null after TurnOff.
	/// </summary>
	private GameObject actived_constructionMenu;  //present rendered menu.
	
	private Clip_TowerInfo towerBuildInfo;
	
	private List<GameObject> constructionMenuList = new List<GameObject>();
	
	/// <summary>
	/// Build place of the open menu. The next request compares against it so that picking the same
	/// place again closes the menu; it is -1 when closed.
	/// </summary>
	private int previousBuildPlaceIndex = -1;  //baseIndex(pos) or towerIndex
	
	//****************CONSTRUCTOR
	public UI_Scene_TowerBuild(SFManager sfmgr, SFMovieCreationParams cp) 
		: base(sfmgr, cp) 
	{
	}
	//****************DESTRUCTOR
	public override void OnRemoveMovie()
	{
		// Destroys the Clip_TowerInfo component cached by OnRegisterTower_infoCallback and clears
		// the reference.
		if(towerBuildInfo != null)
		{
			GameObject.DestroyObject(towerBuildInfo);
			towerBuildInfo = null;
		}
	}
	
	private void SetTowerObjectsFromFlashClip(Value flashValue, string rootObjName)
	{
		// GameObject.Find only sees active objects, so each root must be active in the scene when
		// this runs. The root is deactivated below, so registering the same root a second time
		// would not find it.
		GameObject menuRoot = GameObject.Find(rootObjName);
		
		Clip_TowerBuildButton[] childrenClips = menuRoot.GetComponentsInChildren<Clip_TowerBuildButton>();
		
		foreach(Clip_TowerBuildButton childClip in childrenClips)
		{
			// Each button is bound to the Flash member named by its clipNameOfFlash and then
			// hidden.
			Value clipValue = flashValue.GetMember(childClip.clipNameOfFlash);
			childClip.InitClip(clipValue);
			childClip.gameObject.active = false; 
		}
		
		menuRoot.active = false;
		// The list keeps the hidden roots, so later lookups by name do not need GameObject.Find.
		constructionMenuList.Add(menuRoot);
	}
	//Callback function
	public void OnRegisterTowerMenuCallback(Value flashValue)
	{
		// The display info is read, changed and written back to make the menu clip visible.
		SFDisplayInfo displayInfo = flashValue.GetDisplayInfo();
		displayInfo.Visible = true;
		flashValue.SetDisplayInfo(displayInfo);
		
		// All levels must be registered before any RequestToggleTowerBuildMenu call, because that
		// method takes its roots from constructionMenuList.
		Value tower_lv1 = flashValue.GetMember("tower_menu");
		
		SetTowerMenuLV1(tower_lv1);
		
		Value tower_lv2 = flashValue.GetMember("tower_menu_level2");
		SetTowerMenuLV2(tower_lv2);
		
		Value tower_lv3 = flashValue.GetMember("tower_menu_level3");
		SetTowerMenuLV3(tower_lv3);

		Value tower_lv4 = flashValue.GetMember("tower_menu_level4");
		SetTowerMenuLV4(tower_lv4);
	}
	

	//have 3 Module Objs.
	public void SetTowerMenuLV1(Value flashValue)
	{
		// The default build menu, the barricade menu and the sell menu all bind to members of the
		// same level-one clip.
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Default);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Dummy);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Sell);
	}
	
	public void SetTowerMenuLV2(Value flashValue)
	{
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up111);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up211);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up311);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up411);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up511);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up611);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up711);
	}
	
	public void SetTowerMenuLV3(Value flashValue)
	{
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up112);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up212);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up312);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up412);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up512);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up612);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up712);
	}	
	
	public void SetTowerMenuLV4(Value flashValue)
	{
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up123);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up223);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up323);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up423);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up523);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up623);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up723);
		
		// This clip also carries the second set of upgrade menus and the direction menu.
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up133);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up233);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up333);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up433);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up533);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up633);
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Up733);
		
		SetTowerObjectsFromFlashClip(flashValue, Str_MenuObj_Dir);
	}
	

	public void OnRegisterTower_infoCallback(Value flashValue)
	{
		// Scans objects tagged SF_Clip for the one named Clip_TowerInfo. If none exists,
		// towerBuildInfo stays null, and RequestToggleTowerBuildMenu needs it to be set.
		GameObject[] towerClips = GameObject.FindGameObjectsWithTag("SF_Clip");
		
		foreach(GameObject clipObj in towerClips)
		{
			if(clipObj.name == "Clip_TowerInfo")
			{
				UIClip uiClip = clipObj.GetComponent<UIClip>();
				uiClip.flashclip = flashValue;
				towerBuildInfo = clipObj.GetComponent<Clip_TowerInfo>();
				break;
			}
		}
	}
	
	public void onTouchTowerBuildMenu(int towerID)
	{
		// A UnityEngine.Object converts to false when it is null or destroyed. A touch with no
		// open menu, or with an open menu that has no TowerConstructMenu, is therefore ignored.
		if(actived_constructionMenu)
		{
			TowerConstructMenu menu = actived_constructionMenu.GetComponent(typeof(TowerConstructMenu)) as TowerConstructMenu;
			if(menu)
			{
				menu.OnTouch (towerID);
			}
		}
	}
	
	public void onTouchSword() 
	{
		// Each handler below only forwards a fixed Clip_TowerBuildButton id, and the open menu
		// decides what that id does.
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Sword_LV1);
	}
	public void onTouchSubmachine()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Submachine_LV1);
	}
	public void onTouchFlame()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Flame_LV1);
	}
	
	public void onTouchLaser()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Laser_LV1);
	}	
	
	public void onTouchBarricade()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Barricade);
	}
	
	public void onTouchAntiAir()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Antiair_LV1);
	}
	
	public void onTouchMortar()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Mortar_LV1);
	}
	
	public void onTouchSlow()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Slow_LV1);
	}
	
	public void onTouchSalvage()
	{
		// The salvage handler forwards the sell id rather than a tower id.
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Sell);
	}
	public void onTouchElectric_sword()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Sword_LV2);
	}
	public void onTouchMachine()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Submachine_LV2);
	}
	public void onTouchLong_flame()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Flame_LV2);
	}
	public void onTouchTwin_Laser()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Laser_LV2);
	}
	public void onTouchAir_missileII()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Antiair_LV2);
	}
	public void onTouchLong_mortar()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Mortar_LV2);
	}
	public void onTouchSlowII()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Slow_LV2);
	}
	public void onTouchOxtopus()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Sword_LV3A);
	}
	
	public void onTouchVulcan()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Submachine_LV3A);
	}
	public void onTouchNapalm()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Flame_LV3A);
	}
	public void onTouchLaser_beam()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Laser_LV3A);
	}
	public void onTouchQuad_airmine()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Antiair_LV3A);
	}
	
	public void onTouchGround_missile()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Mortar_LV3A);
	}
	public void onTouchDamage_boost()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Slow_LV3A);
	}
	
	public void onTouchHammer()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Sword_LV3B);
	}
	public void onTouchRailgun()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Submachine_LV3B);
	}
	
	public void onTouchFlame_mortar()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Flame_LV3B);
	}
	public void onTouchChain_shock()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Laser_LV3B);
	}
	public void onTouchAir_missileIII()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Antiair_LV3B);
	}
	public void onTouchCluster()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Mortar_LV3B);
	}
	public void onTouchSpeed_boost()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Slow_LV3B);
	}
	public void onTouchElectric_octopus()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Sword_LV4A);
	}
	public void onTouchTwinvulcan()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Submachine_LV4A);
	}
	public void onTouchDeadly_napalm()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Flame_LV4A);
	}
	public void onTouchEnergy_beam()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Laser_LV4A);
	}
	public void onTouchHexa_airmine()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Antiair_LV4A);
	}
	public void onTouchGround_missileII()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Mortar_LV4A);
	}
	public void onTouchDamage_boostII()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Slow_LV4A);
	}
	/// <summary>
	/// The rotate handler forwards the direction id, which is used with the direction menu.
	/// </summary>
	public void onTouchRotate()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_TowerDir);
	}
	public void onTouchElectric_hammer()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Sword_LV4B);
	}
	public void onTouchRailcannon()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Submachine_LV4B);
	}
	public void onBlaze_mortar()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Flame_LV4B);
	}
	public void onTouchChain_thunder()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Laser_LV4B);
	}
	public void onTouchAir_missileIV()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Antiair_LV4B);
	}
	public void onTouchMassive_cluster()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Mortar_LV4B);
	}
	public void onSpeed_boostII()
	{
		onTouchTowerBuildMenu(Clip_TowerBuildButton.ID_Slow_LV4B);
	}
	
	/// <summary>
	/// Build place of the open menu, or -1 when no menu is open.
	/// </summary>
	public int TargetBaseIndex
	{
		get { return this.previousBuildPlaceIndex; }
	}
	
	/// <summary>
	/// Returns true when a menu was shown or toggled, and false when the call only closed menus.
	/// </summary>
	public bool RequestToggleTowerBuildMenu(int buildPlaceindex, int selectTowerID = Clip_TowerBuildButton.ID_NONE)
	{
		//visibility check
		if(buildPlaceindex < 0)
		{
			// A negative build place always just closes.
			TurnOff();
			return false;
		}
		// A positive tower id while any menu is open closes that menu instead of switching, so
		// opening the new one takes a second request.
		if(selectTowerID > 0 && (actived_constructionMenu))
		{
			TurnOff();
			return false;
		}
		// For a negative tower id at a different place, the open menu is closed and the new one is
		// opened; at the same place, the request only closes it.
		if(selectTowerID < 0 && actived_constructionMenu && buildPlaceindex >= 0)
		{
			if(this.previousBuildPlaceIndex == buildPlaceindex)
			{
				TurnOff();
				return false;
			}
			TurnOff();
		}
		
		//the building construct menu visible ON.
		this.previousBuildPlaceIndex = buildPlaceindex;
		
		// The range display switched on here is switched off again by TurnOff.
		GameAssetManagers.GetInstance.ingameUI.towerRangeOn(true);
		// Tower ids whose last digit is 4 get the sell menu, except ID_Laser_LV4A, which gets the
		// direction menu. C# keeps the sign of the left operand in %, so a negative id never
		// reaches that branch.
		GameObject selectMenu = null;
		
		//find now menu 
		if(selectTowerID%10 == 4)//salvagable
		{
			if(selectTowerID == Clip_TowerBuildButton.ID_Laser_LV4A)
			{
				//direntation menu
				selectMenu = constructionMenuList.Find(delegate(GameObject obj)
				                                       {
														return obj.name == Str_MenuObj_Dir;
													});	
			}
			else
			{
				//sell menu
				selectMenu = constructionMenuList.Find(delegate(GameObject obj)
					                           	{
														return obj.name == Str_MenuObj_Sell;
													});	
			}
		}
		else if(selectTowerID == Clip_TowerBuildButton.ID_NONE)  //the construction default
		{
			selectMenu = constructionMenuList.Find(delegate(GameObject obj)
			                           	{
													return obj.name == Str_MenuObj_Default;
												});
		}
		else if(selectTowerID == Clip_TowerBuildButton.ID_Barricade) //barricate, substitute tower
		{
			selectMenu = constructionMenuList.Find(delegate(GameObject obj)
			                           	{
													return obj.name == Str_MenuObj_Dummy;
												});
		}
		else 
		{
			// Any other id names its upgrade menu directly: 111 gives "Clip_Upgrade0111". Find
			// returns null when no registered menu has that name, so the id must match one of the
			// upgrade constants.
			string menuRootName = "Clip_Upgrade0"+ selectTowerID;
			selectMenu = constructionMenuList.Find(delegate(GameObject obj)
			                           	{
														return obj.name == menuRootName;
												});
		}
		
		//fill the tower info UI
		towerBuildInfo.srcTowerId = selectTowerID;
		// towerBuildInfo must already be set by OnRegisterTower_infoCallback.
		towerBuildInfo.SetTowerInfo(selectTowerID);
		
		//active target construct menu
		selectMenu.active = !selectMenu.active;
		// This toggles rather than sets: requesting the menu already shown hides it, and
		// SetActiveRecursively then shows or hides every button under the root.
		selectMenu.SetActiveRecursively(selectMenu.active);
		
		//deactive previous
		if(actived_constructionMenu && (actived_constructionMenu != selectMenu))
		{
			// Hides the previous menu when a different one was opened, keeping at most one
			// visible. The field is reassigned even when the toggle hid the menu, which is why
			// IsShowBuildMenu checks active and not only null.
			actived_constructionMenu.active = false;
			actived_constructionMenu.SetActiveRecursively(actived_constructionMenu.active);
		}

		//update current rendered construct menu
		this.actived_constructionMenu = selectMenu;
		
		return true;
	}
	
	public void TurnOff()
	{
		//restore data of previous
		if(actived_constructionMenu)
		{
			// Hides the open menu and all its buttons before forgetting it.
			actived_constructionMenu.active = false;
			actived_constructionMenu.SetActiveRecursively(actived_constructionMenu.active);
			this.actived_constructionMenu = null;
		}
		
		//disable tower attack range indicator
		GameAssetManagers.GetInstance.ingameUI.DisableTowerInfoObj();
		GameAssetManagers.GetInstance.ingameUI.TowerRangeViewOff();	
		GameAssetManagers.GetInstance.ingameUI.TurnOffPreviousTowerAttackRangeUI();
		GameAssetManagers.GetInstance.ingameUI.towerRangeOn(false);
		
		// Reset so that the next request at any build place opens a menu instead of comparing
		// against an old place.
		this.previousBuildPlaceIndex = -1;
	}
	
	public bool IsShowBuildMenu()
	{
		// The field is null after TurnOff; after a toggle that hid the menu, it is set but
		// inactive.
		if(actived_constructionMenu == null)
		{
			return false;
		}
		return actived_constructionMenu.active;
	}
}
