/// <summary>
/// Holds the managers of the current battle; Init sets them up for a stage. Outside a battle they are null.
/// </summary>
public class GameAssetManagers
{
	public IngameUI ingameUI;
	public UnitSpawnManager unitSpawnManager;
	public IngameMapManager ingameMapManager;
	public TutorialEventControl EventTutorial;
	public SubMissionEventCollector subMissionEventCollector;
	public WaveControlBase waveControl;
	public CruiserControl cruiserControl;
	public TowerConstructionManager towerConstructionManager;
	public TowerInfoUIHelper towerInfoUIHelper;
	public CUnitTemplateDatas unitTemplates;

	private GameAssetManagers() { }

	public static GameAssetManagers GetInstance
	{
		get { return Singleton<GameAssetManagers>.GetInstance; }
	}

	/// <summary>
	/// The managers of a new battle on the stage's map and wave script (the endless mode makes its
	/// waves as it goes), and the stage's starting money. The stages have no cruiser.
	/// </summary>
	public void Init(string stageName, bool isEndless)
	{
		ingameUI = new IngameUI();
		ingameMapManager = new IngameMapManager(stageName);
		unitTemplates = new CUnitTemplateDatas("Enemy");
		waveControl = isEndless ? new WaveRuntimeBuilder(unitTemplates.UnitIDs) : new WaveControlBase(stageName);
		unitSpawnManager = new UnitSpawnManager();
		subMissionEventCollector = new SubMissionEventCollector();
		towerConstructionManager = new TowerConstructionManager();
		towerInfoUIHelper = new TowerInfoUIHelper();
		EventTutorial = new TutorialEventControl();

		GameContext.GetInstance.gameData.Money = ingameMapManager.GetCurrenteMapTemplate().StartMoney;
	}
}
