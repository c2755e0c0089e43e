using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The stage's navigation maps (the first one in play, the next one after a map change) and their
/// tower bases.
/// </summary>
public class IngameMapManager
{
	/// <summary>
	/// How near a tap must be to a base's centre on the screen, in pixels.
	/// </summary>
	private const float BASE_TOUCH_RADIUS = 40f;

	public List<CMapTemplate> m_NaviMapTemplate = new List<CMapTemplate>();
	public int m_MapIndex;

	private bool mapChangeRequested;
	private List<int> closedBaseTris = new List<int>();
	private Dictionary<int, int> subCoreBaseIndex = new Dictionary<int, int>();

	/// <summary>
	/// Reads the maps of the stage: map/StageNN.pdt, then the later ones (map/StageNN_2.pdt ...).
	/// </summary>
	public IngameMapManager(string stageName)
	{
		foreach (string mapName in CFileManager.GetFileListInDirectory(FileConstants.MapDirectory, stageName, FileConstants.CSVfileExt))
		{
			m_NaviMapTemplate.Add(CMapTemplate.Load(mapName));
		}
	}

	public bool IsMapChanged
	{
		get { return m_MapIndex > 0; }
	}

	public CMapTemplate GetCurrenteMapTemplate()
	{
		return m_NaviMapTemplate[m_MapIndex];
	}

	/// <summary>
	/// Puts a requested map change into play: the next map, if the stage has one.
	/// </summary>
	public void UpdateMap()
	{
		if (!mapChangeRequested)
			return;
		mapChangeRequested = false;
		if (m_MapIndex + 1 < m_NaviMapTemplate.Count)
			m_MapIndex++;
	}

	public void setMapChange()
	{
		mapChangeRequested = true;
	}

	/// <summary>
	/// The open base of the current map whose centre is nearest the screen point, within the touch
	/// radius; -1 if none.
	/// </summary>
	public int GetBaseTowerIndex(Vector3 screenPos)
	{
		Camera camera = GameAssetManagers.GetInstance.ingameUI.mainCameraObject;
		List<CBASE__> bases = GetCurrenteMapTemplate().BaseTower;
		int found = -1;
		float nearest = BASE_TOUCH_RADIUS;
		for (int i = 0; i < bases.Count; i++)
		{
			if (closedBaseTris.Contains(bases[i]._listIdxTris[0]))
				continue;
			Vector3 point = camera.WorldToScreenPoint(bases[i]._v3PositionCenter);
			float distance = Vector3.Distance(new Vector3(point.x, point.y, 0f), new Vector3(screenPos.x, screenPos.y, 0f));
			if (point.z > 0f && distance <= nearest)
			{
				nearest = distance;
				found = i;
			}
		}
		return found;
	}

	/// <summary>
	/// The base of the current map that covers the navmesh triangle; -1 if none.
	/// </summary>
	public int GetBaseIndexOfTri(int triIndex)
	{
		return GetCurrenteMapTemplate().BaseTower.FindIndex(towerBase => towerBase._listIdxTris.Contains(triIndex));
	}

	/// <summary>
	/// Opens or closes the base on the navmesh triangle for building.
	/// </summary>
	public void ToggleBase(int triIndex, bool enable)
	{
		closedBaseTris.Remove(triIndex);
		if (!enable)
			closedBaseTris.Add(triIndex);
	}

	/// <summary>
	/// The base that an added sub core stands on; -1 if none.
	/// </summary>
	public int GetSubcoreBaseIndex(int coreID)
	{
		int baseIndex;
		return subCoreBaseIndex.TryGetValue(coreID, out baseIndex) ? baseIndex : -1;
	}

	/// <summary>
	/// An added sub core stands on the base: the base is closed for building until it is gone.
	/// </summary>
	public void AddSubCoreTowerBaseIndex(int coreID, int baseIndex)
	{
		subCoreBaseIndex[coreID] = baseIndex;
		ToggleBase(GetCurrenteMapTemplate().BaseTower[baseIndex]._listIdxTris[0], false);
	}

	public void RemoveSubCoreTowerBaseIndex(int coreID)
	{
		subCoreBaseIndex.Remove(coreID);
	}
}
