using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The stage's navigation maps and tower bases.
/// </summary>
public class IngameMapManager
{
	public List<CMapTemplate> m_NaviMapTemplate;
	public int m_MapIndex;

	public bool IsMapChanged
	{
		get { throw new System.NotImplementedException(); }
	}

	public CMapTemplate GetCurrenteMapTemplate()
	{
		throw new System.NotImplementedException();
	}

	public void UpdateMap()
	{
		throw new System.NotImplementedException();
	}

	public void setMapChange()
	{
		throw new System.NotImplementedException();
	}

	public int GetBaseTowerIndex(Vector3 screenPos)
	{
		throw new System.NotImplementedException();
	}

	public void ToggleBase(int triIndex, bool enable)
	{
		throw new System.NotImplementedException();
	}

	public int GetSubcoreBaseIndex(int coreID)
	{
		throw new System.NotImplementedException();
	}

	public void RemoveSubCoreTowerBaseIndex(int coreID)
	{
		throw new System.NotImplementedException();
	}
}
