using UnityEngine;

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

	public void Init(string stageName, bool isEndless)
	{
		throw new System.NotImplementedException();
	}
}
