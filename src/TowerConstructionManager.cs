using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds, upgrades and sells the towers on the stage's bases for money, and holds the tower
/// templates and the equipped tower cards' effects.
/// </summary>
public class TowerConstructionManager
{
	/// <summary>
	/// The base whose build menu was opened last.
	/// </summary>
	public int targetBuildTowerIndex = -1;

	private static Dictionary<int, CTowerTemplate> towerTemplates;

	private TowerAttributeModifier attributeModifier;

	public TowerConstructionManager()
	{
		TowerPool.GetInstance.Clear();
		attributeModifier = new TowerAttributeModifier(GameContext.GetInstance.gameData.GetPocket.GetCardSlot, this);
	}

	/// <summary>
	/// The template of a tower id from tower/Tower.tpd, or null for an id that it does not hold.
	/// </summary>
	public static CTowerTemplate GetTowerInformation(int towerID)
	{
		if (towerTemplates == null)
		{
			towerTemplates = new Dictionary<int, CTowerTemplate>();
			CSVLoader loader = new CSVLoader("tower/Tower.tpd");
			for (int i = 0; i < loader.LineMaxNum; i++)
			{
				CTowerTemplate template = new CTowerTemplate(loader);
				towerTemplates[template.m_ModelID] = template;
				loader.NextLine();
			}
		}

		CTowerTemplate found;
		towerTemplates.TryGetValue(towerID, out found);
		return found;
	}

	/// <summary>
	/// The template as the table gives it, before the equipped cards change it.
	/// </summary>
	public CTowerTemplate GetDefaultTowerInfoReference(int towerID)
	{
		return GetTowerInformation(towerID);
	}

	/// <summary>
	/// What the equipped cards do to a tower, or null when no card is for its kind.
	/// </summary>
	public TowerAttributeModifier.ModifyingData GetModifyingData(int towerID)
	{
		return attributeModifier.GetTowerModifyingData(towerID);
	}

	/// <summary>
	/// The money that building a tower takes, after the construction-cost card.
	/// </summary>
	public int GetBuildCost(int towerID)
	{
		TowerAttributeModifier.ModifyingData data = GetModifyingData(towerID);
		int cost = GetTowerInformation(towerID).m_BuyValue;
		return data ? Mathf.RoundToInt(cost * data.buildCostModifyValue) : cost;
	}

	/// <summary>
	/// A tap on the field: on a base it opens (or closes) the base's build menu, with the upgrades
	/// of the tower that stands there. False when the tap is on no base or closes the menu.
	/// </summary>
	public bool BuildTowerUpgrade(Vector3 screenPos)
	{
		int baseIndex = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerIndex(screenPos);
		if (baseIndex < 0)
			return false;

		TowerBase tower = TowerPool.GetInstance[baseIndex];
		int towerID = tower != null ? tower.TowerID : Clip_TowerBuildButton.ID_NONE;
		targetBuildTowerIndex = baseIndex;
		GameContext.GetInstance.uiController.SellTowerId = towerID;

		UI_Scene_TowerBuild towerBuild = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
		return towerBuild.RequestToggleTowerBuildMenu(baseIndex, towerID);
	}

	/// <summary>
	/// What a build menu button does on the target base: sell (0), turn the laser tower (100),
	/// or build or upgrade to the tower; the energy beam asks for its facing first.
	/// </summary>
	public void ConstructTower(int towerID)
	{
		if (towerID == Clip_TowerBuildButton.ID_Sell)
		{
			SellTower(targetBuildTowerIndex);
		}
		else if (towerID == Clip_TowerBuildButton.ID_TowerDir || towerID == Clip_TowerBuildButton.ID_Laser_LV4A)
		{
			AngleSetter angleSetter = AngleSetter.CreateAngleSetter();
			angleSetter.transform.position = GetBasePosition(targetBuildTowerIndex);
			SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_TOWERANGLE);
			GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.NULL_INPUT);
		}
		else
		{
			BuildTower(targetBuildTowerIndex, towerID, 0f);
		}
	}

	/// <summary>
	/// The energy beam tower with the facing marker's facing: built on the base, or only turned
	/// when it stands there already.
	/// </summary>
	public void BuildLaserBeamTower(int baseIndex)
	{
		float angle = AngleSetter.CreateAngleSetter().Angle;
		TowerBase tower = TowerPool.GetInstance[baseIndex];
		if (tower != null && tower.TowerID == Clip_TowerBuildButton.ID_Laser_LV4A)
			tower.transform.rotation = Quaternion.Euler(0f, angle, 0f);
		else
			BuildTower(baseIndex, Clip_TowerBuildButton.ID_Laser_LV4A, angle);
	}

	/// <summary>
	/// Builds a tower on a base for its cost, in place of the tower that stands there (an upgrade).
	/// Null when the money is short.
	/// </summary>
	public TowerBase BuildTower(int baseIndex, int towerID, float angle)
	{
		CTowerTemplate template = GetTowerInformation(towerID);
		GameData gameData = GameContext.GetInstance.gameData;
		if (template == null || gameData.Money < GetBuildCost(towerID))
			return null;

		gameData.Money -= GetBuildCost(towerID);
		RemoveTower(baseIndex);

		GameObject towerObject = new GameObject("Tower" + towerID);
		towerObject.transform.position = GetBasePosition(baseIndex);
		towerObject.transform.rotation = Quaternion.Euler(0f, angle, 0f);
		towerObject.AddComponent<SphereCollider>();
		TowerBase tower = towerObject.AddComponent<TowerBase>();
		tower.Init(baseIndex, template, GetModifyingData(towerID));
		TowerPool.GetInstance.Add(tower);

		gameData.SetTowerBuilt(towerID);
		return tower;
	}

	/// <summary>
	/// Sells the tower on a base for its sell value.
	/// </summary>
	public void SellTower(int baseIndex)
	{
		TowerBase tower = TowerPool.GetInstance[baseIndex];
		if (tower == null)
			return;

		GameContext.GetInstance.gameData.Money += tower.Template.m_SellValue;
		RemoveTower(baseIndex);
	}

	private void RemoveTower(int baseIndex)
	{
		TowerBase tower = TowerPool.GetInstance[baseIndex];
		if (tower != null)
		{
			TowerPool.GetInstance.Remove(tower);
			GameObject.Destroy(tower.gameObject);
		}
	}

	private Vector3 GetBasePosition(int baseIndex)
	{
		return GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().BaseTower[baseIndex]._v3PositionCenter;
	}
}
