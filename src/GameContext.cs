using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's single context: its services (save data, scene moves, back key, strings, sounds) and
/// the state of the stage being played. Made on first use; its players live on one object that
/// survives scene loads.
/// </summary>
public class GameContext
{
	private static GameContext instance;

	public static GameContext GetInstance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameContext();
				instance.Init();
			}
			return instance;
		}
	}

	public GameData gameData;
	public SceneMover sceneMover;
	public InputHandler inputHandler;
	public LocalizedStringData localizedStringData;
	public EffectSoundPlayer uiSoundPlayer;
	public SoundManager soundManager;
	public BGMPlayer bgmPlayer;
	public VoicePlayer voicePlayer;
	public GameInput _input;
	public UIController uiController;

	// The stage being played.
	public CStageBase stage;
	public BattleFieldMain battleFieldMain;
	public TowerLimitTemplate limitTowerTemplate;
	public int StageNum { get; set; }
	public int StageMapNum { get; set; }
	/// <summary>
	/// The map number of each stage, by stage number - 1.
	/// </summary>
	public int[] StageNumData;
	public int lastSelectedStage = 1;
	public bool isEndlessMode;
	public string ErrorMSG = string.Empty;

	public bool ShowDebugInfo { get; set; }
	public bool GenieSummoned { get; set; }
	public bool DamageLogMode;
	public readonly List<string> DamageLog = new List<string>();

	private GameContext()
	{
		GameObject players = new GameObject("GameContext");
		inputHandler = players.AddComponent<InputHandler>();
		bgmPlayer = players.AddComponent<BGMPlayer>();
		uiSoundPlayer = players.AddComponent<EffectSoundPlayer>();
		voicePlayer = players.AddComponent<VoicePlayer>();
		UnityEngine.Object.DontDestroyOnLoad(players);

		soundManager = new SoundManager();
		_input = new GameInput();
		uiController = new UIController();
		localizedStringData = new LocalizedStringData();
		sceneMover = new SceneMover();
		limitTowerTemplate = new TowerLimitTemplate();
		gameData = new GameData();

		CSVLoader loader = new CSVLoader(FileConstants.StageNumDataPath);
		StageNumData = new int[loader.LineMaxNum];
		for (int i = 0; i < StageNumData.Length; i++)
		{
			StageNumData[i] = loader.GetInt();
			loader.NextLine();
		}
	}

	/// <summary>
	/// Reads the saves: the device settings (applied) and the last player's progress.
	/// </summary>
	private void Init()
	{
		gameData.GetOptionFromSaveData();
		gameData.Load();
	}

	/// <summary>
	/// Resets the state of a stage in play, before a stage starts and after the player changes.
	/// </summary>
	public void InitIngame()
	{
		gameData.InitIngameData();
		ErrorMSG = string.Empty;
	}

	/// <summary>
	/// Ends the analytics event of the stage in play ("Mission Clear", "Mission Failed", "Restart Stage").
	/// </summary>
	public void EndEvent(string eventName)
	{
		FlurryManager.GetInstance.EndTimedEvent(eventName);
	}

	/// <summary>
	/// Keeps one hit on the main core (the attacker's wave, hp and shield) in DamageLog, for the debug panel.
	/// </summary>
	public void AddDamageLog(int birthDay, float attackerHP, float attackerShield)
	{
		DamageLog.Add("Wave " + birthDay + ": " + attackerShield + " / " + attackerHP);
	}
}
