using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does what the Unity player and the game's scenes do: the scenes by name with the objects they
/// hold, the prefabs by name, the first scene, the frames, and the typed commands
/// (call MOVIE METHOD [ARGS], key NAME, tap X Y, drag X1 Y1 X2 Y2, wait SECONDS, hub join|login NAME PASSWORD,
/// movies, objects NAME, quit).
/// </summary>
public class GameHost
{
	public const string FIRST_SCENE = "Start";
	public const float FRAME_TIME = 1f / 30f;
	/// <summary>
	/// Game seconds run after each tap, drag or key, so that what it starts has happened.
	/// </summary>
	public const float SETTLE_TIME = 1f;

	private readonly Action<string> output;

	public GameHost(Action<string> output)
	{
		this.output = output;
	}

	/// <summary>
	/// Registers the scene and prefab tables with a fresh engine and loads the first scene.
	/// </summary>
	public void Start()
	{
		PlayerLoop.Reset();
		Scaleform.SFLog.Clear();
		Scaleform.SFLog.Listener = output;
		PlayerLoop.RegisterSoundFolder("BGM");
		PlayerLoop.RegisterSoundFolder("Sound");
		RegisterScenes();
		RegisterPrefabs();
		RegisterCardPrefabs();
		RegisterBattlePrefabs();
		RegisterFirstFrames();
		PlayerLoop.LoadFirstScene(FIRST_SCENE);
		PlayerLoop.Run(SETTLE_TIME, FRAME_TIME);
	}

	/// <summary>
	/// Runs one command line; false once the game has quit.
	/// </summary>
	public bool Execute(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;

		switch (words[0])
		{
		case "call":
			if (words.Length < 3)
			{
				output("usage: call MOVIE METHOD [ARGS...]");
				break;
			}
			string[] args = new string[words.Length - 3];
			Array.Copy(words, 3, args, 0, args.Length);
			Scaleform.SFManager manager = GetSFManager();
			if (manager == null)
				output("no Scaleform camera");
			else
				manager.CallFromFlash(words[1], words[2], args);
			PlayerLoop.Run(SETTLE_TIME, FRAME_TIME);
			break;
		case "key":
			KeyCode key;
			if (words.Length < 2 || !Enum.TryParse(words[1], true, out key))
			{
				output("usage: key NAME (e.g. key Escape)");
				break;
			}
			PlayerLoop.PressKey(key);
			PlayerLoop.Run(SETTLE_TIME, FRAME_TIME);
			break;
		case "tap":
			// A finger on the screen (pixels from the bottom left), as Input reports it to the battle.
			float x, y;
			if (words.Length < 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				|| !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			{
				output("usage: tap X Y");
				break;
			}
			PlayerLoop.Touch(x, y, TouchPhase.Began);
			PlayerLoop.Run(SETTLE_TIME, FRAME_TIME);
			break;
		case "drag":
			// A finger put on the screen at X1,Y1, moved to X2,Y2 and lifted there, a frame each.
			float x2, y2;
			if (words.Length < 5 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				|| !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
				|| !float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out x2)
				|| !float.TryParse(words[4], NumberStyles.Float, CultureInfo.InvariantCulture, out y2))
			{
				output("usage: drag X1 Y1 X2 Y2");
				break;
			}
			PlayerLoop.Touch(x, y, TouchPhase.Began);
			PlayerLoop.Frame(FRAME_TIME);
			PlayerLoop.Touch(x2, y2, TouchPhase.Moved);
			PlayerLoop.Frame(FRAME_TIME);
			PlayerLoop.Touch(x2, y2, TouchPhase.Ended);
			PlayerLoop.Run(SETTLE_TIME, FRAME_TIME);
			break;
		case "wait":
			float seconds;
			if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			{
				output("usage: wait SECONDS");
				break;
			}
			PlayerLoop.Run(seconds, FRAME_TIME);
			break;
		case "hub":
			// What the player types into the sign-in hub's own dashboard (not the game's screen).
			if (words.Length < 4 || (words[1] != "join" && words[1] != "login"))
			{
				output("usage: hub join|login NAME PASSWORD");
				break;
			}
			if (words[1] == "join")
				output("hub account " + words[2] + ": uid " + RenvoDex.C2SHub.AddAccount(words[2], words[3]));
			else if (!RenvoDex.C2SHub.DashboardLogin(words[2], words[3]))
				output("hub login refused");
			PlayerLoop.Run(SETTLE_TIME, FRAME_TIME);
			break;
		case "movies":
			Scaleform.SFManager sfManager = GetSFManager();
			if (sfManager != null)
			{
				foreach (Scaleform.GFx.Movie movie in sfManager.SFMovieList)
					output("movie " + movie.MovieName);
			}
			break;
		case "objects":
			// The live objects whose name holds the text, with their position in the 3-D field.
			string part = words.Length > 1 ? words[1] : string.Empty;
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			{
				if (go.name.Contains(part))
					output("object " + go.name + " " + go.transform.position);
			}
			break;
		case "quit":
			return false;
		default:
			output("unknown command: " + words[0]);
			break;
		}
		return !PlayerLoop.QuitRequested;
	}

	public static Scaleform.SFManager GetSFManager()
	{
		GameObject cameraObject = GameObject.FindWithTag("ScaleFormCamera");
		if (cameraObject == null)
			return null;
		return cameraObject.GetComponent<SFCamera>().GetSFManager();
	}

	/// <summary>
	/// The scenes src loads by name, each with the objects that it holds.
	/// </summary>
	private void RegisterScenes()
	{
		RegisterScene(FIRST_SCENE, () =>
		{
			GameObject camera = new GameObject("ScaleformCamera");
			camera.tag = "ScaleFormCamera";
			camera.AddComponent<ScaleformCamera>();
			new GameObject("galrarexWorker").AddComponent<GalrarexWrapper>();
			new GameObject("IPSetGUI").AddComponent<IPSetGUI>();
			AddSWFCreator("LogoIntro");
		});
		RegisterSWFScene("Opening_Scaleform", "Opening");
		RegisterSWFScene("Title_Scaleform", "Title");
		RegisterSWFScene("SpecialUpgrade_Scaleform", "SpecialUpgrade");
		RegisterSWFScene("Option_SF", "Option");
		RegisterSWFScene("InfoMenu_SF", "InfomationMenu");
		RegisterSWFScene("TowerInfo_SF", "TowerInfo");
		RegisterSWFScene("EnemyInfo_SF", "EnemyInfo");
		RegisterSWFScene("CrystalShop_SF", "CrystalShop");
		RegisterSWFScene("PauseMenu_SF", "PauseMenu");
		RegisterScene("PurchaseWindow_SF", () => new GameObject("PurchaseWindowCreator").AddComponent<PurchaseWindowCreator>());
		RegisterScene(SceneMover.EMPTY_SWF_SCENE, () => new GameObject("Nothing").AddComponent<UI_Scene_Nothing>());
		RegisterScene(SceneMover.EMPTY_SCENE, () => new GameObject("Empty").AddComponent<Empty>());
		RegisterScene("TowerFactory", () => new GameObject("TowerFactory").AddComponent<CTowerFactory>());
		RegisterScene("UnitFactory", () => new GameObject("UnitFactory").AddComponent<CUnitFactory>());
		RegisterScene("EffectFactory", () => new GameObject("EffectFactory").AddComponent<CEffectFactory>());
		// The battle scenes of the 28 stages ("Stage01".."Stage28", SceneMover.GotoBattlefieldStage).
		for (int stage = 1; stage <= 28; stage++)
			RegisterBattleScene("Stage" + stage.ToString("00"));
	}

	/// <summary>
	/// A battle scene ("StageNN", SceneMover.GotoBattlefieldStage): the battle's main object, the battle camera
	/// looking down the field, the spawn navigator, the map's tower bases and spawn points where its map data
	/// places them, the HUD's clip objects, the roots of the build menus, and the movies that the scene opens.
	/// </summary>
	private void RegisterBattleScene(string sceneName)
	{
		RegisterScene(sceneName, () =>
		{
			new GameObject("BattleFieldMain").AddComponent<BattleFieldMain>();
			GameObject camera = new GameObject("BattleCamera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<BattleFieldCamera>();
			camera.transform.position = new Vector3(0f, 40f, -12f);
			camera.transform.LookAt(new Vector3(0f, 0f, 16f));
			new GameObject("SpawnNavi").AddComponent<SpawnNavi>();

			CMapTemplate map = CMapTemplate.Load(sceneName);
			for (int i = 0; i < map.BaseTower.Count; i++)
				new GameObject("Base" + i.ToString("00")).transform.position = map.BaseTower[i]._v3PositionCenter;
			for (int i = 0; i < map.SpawnPoints.Count; i++)
				new GameObject("SpawnPoint" + i).transform.position = map.SpawnPoints[i];

			AddClipObject("Clip_CoreHPState").AddComponent<Clip_CoreHPState>();
			GameObject weather = AddClipObject("Clip_WeatherInfo");
			weather.AddComponent<UIClip>();
			weather.AddComponent<Clip_WeatherInfo>();
			AddClipObject("Clip_WaveInfo").AddComponent<Clip_WaveInfo>().icons = Array.ConvertAll(WAVE_ICONS,
				icon => (Clip_WaveInfoUnitIcon)Resources.Load("UI/WaveClip_" + icon, typeof(Clip_WaveInfoUnitIcon)));
			AddTowerBuildMenus();

			AddSWFCreator(SWF_UI_Broker.SWF_INGAMEHUD_UI);
			AddSWFCreator(SWF_UI_Broker.SWF_TOWERBUILD_UI);
			AddSWFCreator(SWF_UI_Broker.SWF_MSGTEXT);
			AddSWFCreator(SWF_UI_Broker.SWF_TUTORIAL);
		});
	}

	/// <summary>
	/// The wave bar's enemy icons (Clip_WaveInfo.UnitAttribute), prefab "UI/WaveClip_NAME" and Flash symbol "WaveClip_NAME".
	/// </summary>
	private static readonly string[] WAVE_ICONS = { "bio_light", "bio_heavy", "mechanic_light", "mechanic_heavy", "air_light", "air_heavy", "boss", "mapchange" };

	private static GameObject AddClipObject(string name)
	{
		GameObject clip = new GameObject(name);
		clip.tag = "SF_Clip";
		return clip;
	}

	/// <summary>
	/// The prefabs src loads by name, with their fields as the Inspector sets them.
	/// </summary>
	private static void RegisterPrefabs()
	{
		// The crystal shop's goods row hangs from the movie's "emptypoint" and each goods card is
		// attached under it as a "CrystalGoods" symbol.
		PlayerLoop.RegisterPrefab("CrystalShopBasePlate", prefab =>
		{
			CrystalShopBasePlate plate = prefab.AddComponent<CrystalShopBasePlate>();
			plate.flashFileName = SWF_UI_Broker.SWF_CRYSTAL_SHOP;
			plate.flashClipName = "emptypoint";
			plate.defaultShow = true;
			plate.cardGap = 220;
			plate.viewCardCnt = 4;
			plate.dragable = true;
		});
		PlayerLoop.RegisterPrefab("CrystalShopGoodsCard", prefab =>
		{
			CrystalShopGoodsCard card = prefab.AddComponent<CrystalShopGoodsCard>();
			card.flashFileName = SWF_UI_Broker.SWF_CRYSTAL_SHOP;
			card.parentClipName = "emptypoint";
			card.flashClipName = "CrystalGoods";
			card.attachClip = true;
			card.defaultShow = true;
			card.m_cardBase = (CardBase)Activator.CreateInstance(typeof(CardBase), true);
		});
	}

	/// <summary>
	/// The card screen's prefabs: its viewers, its plates, each on its clip of the movie, and its card clips,
	/// attached under the clip that the code or the prefab names.
	/// </summary>
	private static void RegisterCardPrefabs()
	{
		PlayerLoop.RegisterPrefab("CardResultViewer", prefab => prefab.AddComponent<CardResultViewer>());
		PlayerLoop.RegisterPrefab("CardEquipSlotViewer", prefab => prefab.AddComponent<CardEquipSlotViewer>());
		PlayerLoop.RegisterPrefab("CardCompoundViewer", prefab => prefab.AddComponent<CardCompViewer>());
		RegisterCardPlate<Clip_ShopCardBasePlate>("CardClip_ShopBasePlate", "EmptyBase", true);
		RegisterCardPlate<Clip_BuyCardBasePlate>("CardClip_BuyBasePlate", "EmptyBuyBase", false);
		RegisterCardPlate<Clip_InvenCardBasePlate>("CardClip_InvenBaseEquipPlate", "EmptyInvenEquipBase", true);
		RegisterCardPlate<Clip_InvenCardBasePlate>("CardClip_InvenBaseCompPlate", "EmptyInvenCompBase", true);
		RegisterCardPlate<Clip_InvenCardBasePlate>("CardClip_InvenBaseSellPlate", "EmptyInvenSellBase", true);
		RegisterCardClip<Clip_BackfaceCard>("CardClip_BackfaceCard", "BackfaceCard", "EmptyBuyBase");
		RegisterCardClip<Clip_FrontfaceCard>("CardClip_FrontfaceCard", "FrontfaceCard", string.Empty);
		RegisterCardClip<Clip_FrontfaceCard>("CardClip_ViewSlotCard", "ViewSlotCard", string.Empty);
	}

	private static void RegisterCardPlate<T>(string name, string clipName, bool defaultShow) where T : Clip_CardBasePlate
	{
		PlayerLoop.RegisterPrefab(name, prefab =>
		{
			T plate = prefab.AddComponent<T>();
			plate.flashFileName = SWF_UI_Broker.SWF_SPECIALUPGRADE;
			plate.flashClipName = clipName;
			plate.defaultShow = defaultShow;
			plate.cardGap = 160;
			plate.viewCardCnt = 4;
			plate.dragable = true;
		});
	}

	private static void RegisterCardClip<T>(string name, string symbol, string parentClipName) where T : Clip_Card
	{
		PlayerLoop.RegisterPrefab(name, prefab =>
		{
			T card = prefab.AddComponent<T>();
			card.flashFileName = SWF_UI_Broker.SWF_SPECIALUPGRADE;
			card.flashClipName = symbol;
			card.parentClipName = parentClipName;
			card.attachClip = true;
			card.defaultShow = true;
		});
	}

	/// <summary>
	/// The battle's prefabs: the cores (a main core's head spins, it breaks into its broken model), the units (a
	/// range trigger under each), the units' shot, the core laser's shot and target marker, the wave bar's icons
	/// and the spawn marker with its arrow.
	/// Effects and art are blank placeholders.
	/// </summary>
	private static void RegisterBattlePrefabs()
	{
		PlayerLoop.RegisterPrefab("Core/MainCore", prefab =>
		{
			CoreBase core = AddCore(prefab, 1.5f);
			prefab.AddComponent<SphereCollider>().radius = 1.5f;
			GameObject head = new GameObject("Head");
			head.transform.parent = prefab.transform;
			head.AddComponent<Renderer>();
			Rotation rotation = head.AddComponent<Rotation>();
			rotation.RotSpeed = 30f;
			rotation.RotSpeedToChange = 90f;
			core.brokenModel = (GameObject)Resources.Load("Core/MainCoreBroken");
		});
		PlayerLoop.RegisterPrefab("Core/SubCore", prefab => AddCore(prefab, 1f));
		PlayerLoop.RegisterPrefab("Core/PortalCore", prefab =>
		{
			AddCore(prefab, 1.5f);
			prefab.AddComponent<SphereCollider>().radius = 1.5f;
			prefab.AddComponent<Animation>();
		});
		PlayerLoop.RegisterPrefab("Unit/GroundUnit", prefab => AddUnit(prefab.AddComponent<UnitWalking>()));
		PlayerLoop.RegisterPrefab("Unit/AirUnit", prefab => AddUnit(prefab.AddComponent<UnitBase>()));
		PlayerLoop.RegisterPrefab("Bullet/BulletUnitGun", prefab => prefab.AddComponent<BulletUnitGun>());
		PlayerLoop.RegisterPrefab("BulletEther", prefab => prefab.AddComponent<BulletEtherAttack>());
		PlayerLoop.RegisterPrefab("EtherAtkTargetPos", prefab =>
		{
			AddHUDClip(prefab, "EtherAtkTargetPos");
			prefab.AddComponent<EtherAtkTargetPos>();
		});
		// The mortar's guided shell, with its flight animation and its fire and trail effects.
		PlayerLoop.RegisterPrefab("Bullet/BulletMortarLead", prefab =>
		{
			prefab.AddComponent<Animation>();
			prefab.AddComponent<BulletMortarLead>();
			GameObject fire = new GameObject("fx_cannon_02_fire_cir");
			fire.transform.parent = prefab.transform;
			fire.AddComponent<ParticleEmitter>();
			new GameObject("fx_trail_line_Guided").transform.parent = prefab.transform;
		});
		foreach (string icon in WAVE_ICONS)
		{
			string symbol = "WaveClip_" + icon;
			PlayerLoop.RegisterPrefab("UI/" + symbol, prefab =>
			{
				Clip_WaveInfoUnitIcon unitIcon = prefab.AddComponent<Clip_WaveInfoUnitIcon>();
				unitIcon.icon_clipName = symbol;
				unitIcon.defaultShow = true;
			});
		}
		PlayerLoop.RegisterPrefab("UI/SpawnBody", prefab =>
		{
			AddHUDClip(prefab, "SpawnBody");
			prefab.AddComponent<SpawnBody_SF>();
			GameObject arrow = new GameObject("SpawnArrow");
			arrow.transform.parent = prefab.transform;
			AddHUDClip(arrow, "SpawnArrow");
			arrow.AddComponent<SpawnArrow_SF>();
		});
	}

	private static CoreBase AddCore(GameObject prefab, float size)
	{
		CoreBase core = prefab.AddComponent<CoreBase>();
		prefab.AddComponent<BoxCollider>().size = new Vector3(size * 2f, size * 2f, size * 2f);
		prefab.AddComponent<EffectSoundPlayer>();
		return core;
	}

	private static void AddUnit(UnitBase unit)
	{
		unit.gameObject.layer = LayerMask.NameToLayer("UnitNavi");
		unit.gameObject.AddComponent<SphereCollider>();
		GameObject range = new GameObject("Range");
		range.transform.parent = unit.transform;
		range.AddComponent<SphereCollider>().isTrigger = true;
		range.AddComponent<UnitRange>();
	}

	/// <summary>
	/// A clip of the symbol attached under the HUD's root.
	/// </summary>
	private static void AddHUDClip(GameObject clipObject, string symbol)
	{
		UIClip clip = clipObject.AddComponent<UIClip>();
		clip.flashFileName = SWF_UI_Broker.SWF_INGAMEHUD_UI;
		clip.parentClipName = "root";
		clip.flashClipName = symbol;
		clip.attachClip = true;
		clip.defaultShow = true;
	}

	/// <summary>
	/// What the movies' first frames hide (their popups, the battle's message), the HUD's first frame, which hands
	/// over its layout (the tutorial glows' clips) before the clips that use it, and the other calls they make.
	/// </summary>
	private static void RegisterFirstFrames()
	{
		Scaleform.SFManager.CalledFirstAtFirstFrame.Clear();
		Scaleform.SFManager.CalledFirstAtFirstFrame.Add("InGameHUD/OnRegisterTutorialGlowCallback");
		Scaleform.SFManager.HiddenAtFirstFrame.Clear();
		Scaleform.SFManager.HiddenAtFirstFrame.Add("IngameText/OnRegisterPopupCallback(flashValue)");
		Scaleform.SFManager.HiddenAtFirstFrame.Add("Tutorial/OnRegisterTutorialCallback(flashValue)");
		Scaleform.SFManager.HiddenAtFirstFrame.Add("Tutorial/OnRegisterTutorial_TipCallback(flashValue)");
		Scaleform.SFManager.HiddenAtFirstFrame.Add("Tutorial/OnRegisterTutorial_SUCallback(flashValue)");
		Scaleform.SFManager.HiddenAtFirstFrame.Add("MainMenu/OnRegisterWarningCallback(movClip)");
		Scaleform.SFManager.HiddenAtFirstFrame.Add("Option/flashValue.Save_PopUP");
		Scaleform.SFManager.HiddenAtFirstFrame.Add("CrystalShop/flashValue.loadingscreen");
		Scaleform.SFManager.HiddenAtFirstFrame.Add("CrystalShop/flashValue.BlackBackgruond");
		Scaleform.SFManager.HiddenAtFirstFrame.Add("SpecialUpgrade/flashValue.card_shop1.popup_factory");
		Scaleform.SFManager.HiddenAtFirstFrame.Add("SpecialUpgrade/flashValue.card_equip1.equipInfor_pop");
		// The card screen's first frame also hands over its shop and buy card bases and the package price field.
		Scaleform.SFManager.CalledAtFirstFrame.Clear();
		Scaleform.SFManager.CalledAtFirstFrame.Add("SpecialUpgrade blank_mcCallback flashValue.card_shop1.backgruond_mc.emptypoint_shopbase flashValue.card_shop1.backgruond_mc.emptypoint_buybase");
		Scaleform.SFManager.CalledAtFirstFrame.Add("SpecialUpgrade crystalprice_tCallback flashValue.card_shop1.popup_factory.crystalprice_t");
	}

	/// <summary>
	/// A battle scene's tower build menus: each menu of UI_Scene_TowerBuild, its root a
	/// TowerConstructMenu, with its buttons (the tower that each builds; 0 sells, 100 turns the laser),
	/// the tower info panel that they fill and the range rings "AttackRange" that they show.
	/// </summary>
	private static void AddTowerBuildMenus()
	{
		GameObject range = new GameObject("AttackRange");
		new GameObject("AttackRangeUI").transform.parent = range.transform;
		GameObject donut = new GameObject("AttackRangeUI2");
		donut.transform.parent = range.transform;
		donut.AddComponent<AttackRangeMinValue>();
		GameObject info = AddClipObject("Clip_TowerInfo");
		info.AddComponent<UIClip>();
		info.AddComponent<Clip_TowerInfo>();

		AddTowerBuildMenu(UI_Scene_TowerBuild.Str_MenuObj_Default, info, 111, 211, 311, 411, 511, 611, 711, 811);
		AddTowerBuildMenu(UI_Scene_TowerBuild.Str_MenuObj_Dummy, info, 0);
		AddTowerBuildMenu(UI_Scene_TowerBuild.Str_MenuObj_Sell, info, 0);
		AddTowerBuildMenu(UI_Scene_TowerBuild.Str_MenuObj_Dir, info, 100, 0);
		// Each kind's upgrade tree: x11, x12, then x23 and x33, then x24 and x34.
		for (int kind = 100; kind <= 600; kind += 100)
		{
			AddTowerBuildMenu("Clip_Upgrade0" + (kind + 11), info, kind + 12, 0);
			AddTowerBuildMenu("Clip_Upgrade0" + (kind + 12), info, kind + 23, kind + 33, 0);
			AddTowerBuildMenu("Clip_Upgrade0" + (kind + 23), info, kind + 24, 0);
			AddTowerBuildMenu("Clip_Upgrade0" + (kind + 33), info, kind + 34, 0);
		}
		// The support towers (7xx) have no upgrades in the tower table: their menus only sell.
		foreach (string level in new string[] { "11", "12", "23", "33" })
			AddTowerBuildMenu("Clip_Upgrade07" + level, info, 0);
	}

	/// <summary>
	/// A build menu's root and buttons; a button's Flash clip is "tower" and its tower id, or
	/// "salvage" and the menu's name for the sell button.
	/// </summary>
	private static void AddTowerBuildMenu(string menuName, GameObject towerInfo, params int[] towerIDs)
	{
		GameObject menu = new GameObject(menuName);
		TowerConstructMenu constructMenu = menu.AddComponent<TowerConstructMenu>();
		foreach (int towerID in towerIDs)
		{
			string clipName = towerID == Clip_TowerBuildButton.ID_Sell ? "salvage" + menuName.Substring(5) : "tower" + towerID;
			GameObject buttonObject = new GameObject(clipName);
			buttonObject.transform.parent = menu.transform;
			Clip_TowerBuildButton button = buttonObject.AddComponent<Clip_TowerBuildButton>();
			button.TowerID = towerID;
			button.clipNameOfFlash = clipName;
			button.scriptWithMethodToInvoke = constructMenu;
			button.methodToInvoke = "ConstructTower";
			button.towerInfoObj = towerInfo;
			buttonObject.AddComponent<ConstructHelper>();
		}
	}

	private void RegisterSWFScene(string sceneName, string movieName)
	{
		RegisterScene(sceneName, () => AddSWFCreator(movieName));
	}

	/// <summary>
	/// A scene of the table; its load is printed before its objects are made.
	/// </summary>
	private void RegisterScene(string sceneName, Action build)
	{
		PlayerLoop.RegisterScene(sceneName, () =>
		{
			output("scene " + sceneName);
			build();
		});
	}

	private static void AddSWFCreator(string movieName)
	{
		new GameObject("SWFCreator").AddComponent<SWFCreator>().SWF_FileName = movieName;
	}
}
