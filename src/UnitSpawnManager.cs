using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns wave entries into spawned units: each UNIT entry queues one enemy, which leaves its spawn
/// point along the map's path, one unit every SPAWN_TIME seconds.
/// </summary>
public class UnitSpawnManager
{
	private const float SPAWN_TIME = 1f;
	/// <summary>
	/// The spawn arrow of a unit wave shows this many seconds before it.
	/// </summary>
	private const float ARROW_TIME = 5f;
	private const string GROUND_UNIT_PREFAB = "Unit/GroundUnit";
	private const string AIR_UNIT_PREFAB = "Unit/AirUnit";

	private Queue<WaveProperty> createQueue = new Queue<WaveProperty>();
	private float createTime;
	private bool released;
	private int arrowWave;

	public bool isloadedEndWave { get; set; }

	public UnitSpawnManager()
	{
		UnitPool.GetInstance.Clear();
	}

	public bool isRemainQueueData
	{
		get { return createQueue.Count > 0; }
	}

	public void SetUnitQueue(WaveProperty waveProperty)
	{
		if (!released)
			createQueue.Enqueue(waveProperty);
	}

	public void UpdateUnitCreateQueue()
	{
		createTime -= Time.deltaTime;
		if (createQueue.Count == 0 || createTime > 0f)
			return;
		createTime = SPAWN_TIME;
		CreateUnit(createQueue.Dequeue());
	}

	/// <summary>
	/// Shows the spawn arrow of the coming unit wave (the endless mode's wave bar shows its own).
	/// </summary>
	public void SetArrowUI()
	{
		GameContext context = GameContext.GetInstance;
		WaveControlBase waver = GameAssetManagers.GetInstance.waveControl;
		if (context.isEndlessMode || waver.IsWaveComplete())
			return;

		WaveProperty next = waver.GetCurrentWaveProperty();
		if (next.m_Type != (int)WaveProperty.WaveType.UNIT || next.m_Index == arrowWave || next.m_Time - context.gameData.StageTime > ARROW_TIME)
			return;
		arrowWave = next.m_Index;

		SpawnNavi navi = Object.FindObjectOfType(typeof(SpawnNavi)) as SpawnNavi;
		if (navi)
			navi.StartNaviCoro(next);
	}

	/// <summary>
	/// The debug navigation lines: the paths of the current map.
	/// </summary>
	public void ShowNaviLine()
	{
		foreach (List<Vector3> path in GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().Paths)
		{
			LogPath(path);
		}
	}

	public void ShowOnlyFirstNaviLine()
	{
		LogPath(GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().Paths[0]);
	}

	/// <summary>
	/// No more units: the queue is dropped and nothing more is queued.
	/// </summary>
	public void ReleaseUnitSpawnManager()
	{
		createQueue.Clear();
		released = true;
	}

	private void CreateUnit(WaveProperty waveProperty)
	{
		GameAssetManagers gam = GameAssetManagers.GetInstance;
		CUnitTemplate template = gam.unitTemplates.GetUnitTemplateData(waveProperty.m_EnemyID);
		List<Vector3> path = gam.ingameMapManager.GetCurrenteMapTemplate().Paths[waveProperty.m_Location];
		// Flying units go straight from the spawn point to the core.
		if (template.IsAirUnit)
			path = new List<Vector3> { path[0], path[path.Count - 1] };

		GameObject unitObject = (GameObject)Object.Instantiate(Resources.Load(template.IsAirUnit ? AIR_UNIT_PREFAB : GROUND_UNIT_PREFAB), path[0], Quaternion.identity);
		UnitBase unit = unitObject.GetComponent<UnitBase>();
		unit.InitUnit(template, waveProperty.m_Index, path);
		unitObject.name = "Enemy" + waveProperty.m_EnemyID.ToString("00") + "#" + unit.id;

		GameContext.GetInstance.gameData.SetSawUnit(waveProperty.m_EnemyID);
	}

	private static void LogPath(List<Vector3> path)
	{
		Debug.Log("Navi line: " + string.Join(" > ", path.ConvertAll(point => point.ToString()).ToArray()));
	}
}
