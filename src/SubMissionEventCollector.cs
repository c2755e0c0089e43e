using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Checks the stage's sub-missions (SubMissionStrMgr's table). Update follows the battle (the main
/// cores' lowest hp, the game speed, the money); the tower and sub-core counts and the ethers used
/// are raised by the code that builds, sells, upgrades and uses them. At the clear,
/// Validate_Submissions judges the three missions and saves the cleared ones.
/// </summary>
public class SubMissionEventCollector
{
	public int TowersBuilt;
	public int TowersSold;
	public int TowersUpgraded;
	public int SubCoresBuilt;
	public int SubCoresLost;
	public List<ETHER_TYPE> EthersUsed = new List<ETHER_TYPE>();

	private int clearedBefore;
	private int cleared;
	private float lowestCoreHP = 1f;
	private bool alwaysFast = true;

	public SubMissionEventCollector()
	{
		clearedBefore = GameContext.GetInstance.gameData.GetSubMissionValue(GameContext.GetInstance.StageNum);
	}

	public void Update()
	{
		GameData gameData = GameContext.GetInstance.gameData;
		if (!gameData.isGameStart)
			return;

		lowestCoreHP = Mathf.Min(lowestCoreHP, CorePool.GetInstance.GetMainCoreHPPercentage());
		if (gameData.GameSpeed < 2)
			alwaysFast = false;
		if (gameData.Money < 1000)
			gameData.resourceUnder1000 = true;
	}

	/// <summary>
	/// Judges the stage's sub-missions at its clear and adds the cleared ones to the saved ones.
	/// </summary>
	public void Validate_Submissions()
	{
		GameContext context = GameContext.GetInstance;
		SubMissionStrMgr missions = new SubMissionStrMgr();
		cleared = 0;
		for (int i = 0; i < 3; i++)
		{
			if (IsMissionDone(missions.GetSubMissionID(context.StageNum, i + 1)))
				cleared |= 1 << i;
		}
		context.gameData.SetSubMissionValue(context.StageNum, clearedBefore | cleared);
	}

	/// <summary>
	/// Whether the sub-mission (0 to 2) was cleared in this battle.
	/// </summary>
	public bool SubmissionCleared(int index)
	{
		return (cleared & (1 << index)) != 0;
	}

	/// <summary>
	/// Whether the sub-mission (0 to 2) had been cleared before this battle.
	/// </summary>
	public bool IsClearedBefore(int index)
	{
		return (clearedBefore & (1 << index)) != 0;
	}

	/// <summary>
	/// Whether a sub-mission with a card reward (SubMissionStrMgr's mission keys) was cleared for
	/// the first time in this battle.
	/// </summary>
	public bool CanCardRewardBeGiven()
	{
		for (int i = 0; i < 3; i++)
		{
			if (IsCardRewardEarned(i))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Whether the sub-mission (0 to 2) has a card reward (SubMissionStrMgr's mission keys) and was
	/// cleared for the first time in this battle.
	/// </summary>
	public bool IsCardRewardEarned(int index)
	{
		int key = GameContext.GetInstance.StageNum * 10 + index + 1;
		return SubmissionCleared(index) && !IsClearedBefore(index) && SubMissionStrMgr.GetmissionKeyList().Contains(key);
	}

	private bool IsMissionDone(int missionID)
	{
		GameData gameData = GameContext.GetInstance.gameData;
		switch ((LOCAL_FILE)missionID)
		{
		case LOCAL_FILE.SMS_US1: return lowestCoreHP > 0.5f;
		case LOCAL_FILE.SMS_US2: return CorePool.GetInstance.GetMainCoreHPPercentage() >= 1f;
		case LOCAL_FILE.SMS_US3: return TowersBuilt >= 5;
		case LOCAL_FILE.SMS_US4: return TowersSold == 0;
		case LOCAL_FILE.SMS_US5: return TowersUpgraded >= 1;
		case LOCAL_FILE.SMS_US6: return EthersUsed.Count == 0;
		case LOCAL_FILE.SMS_US7: return gameData.Money >= 500;
		case LOCAL_FILE.SMS_US8: return gameData.CurrentAStarFactor > 1;
		case LOCAL_FILE.SMS_US9: return EthersUsed.Contains(ETHER_TYPE.HEAL);
		case LOCAL_FILE.SMS_US10: return TowersBuilt <= 10;
		case LOCAL_FILE.SMS_US11: return gameData.Money >= 1000;
		case LOCAL_FILE.SMS_US13: return SubCoresBuilt >= 1;
		case LOCAL_FILE.SMS_US14: return EthersUsed.Contains(ETHER_TYPE.TIME_STOP);
		case LOCAL_FILE.SMS_US15: return EthersUsed.Contains(ETHER_TYPE.BOOST_TOWER);
		case LOCAL_FILE.SMS_US16: return lowestCoreHP > 0.8f;
		case LOCAL_FILE.SMS_US17: return alwaysFast;
		case LOCAL_FILE.SMS_US18: return !gameData.IsSilverEyeUsed();
		case LOCAL_FILE.SMS_US19: return SubCoresBuilt == 0;
		case LOCAL_FILE.SMS_US20: return EthersUsed.Contains(ETHER_TYPE.CORE_BEAM);
		case LOCAL_FILE.SMS_US21: return TowersBuilt <= 12;
		case LOCAL_FILE.SMS_US22: return TowersUpgraded == 0;
		case LOCAL_FILE.SMS_US23: return EthersUsed.Count <= 1;
		case LOCAL_FILE.SMS_US24: return TowersBuilt >= 20;
		case LOCAL_FILE.SMS_US25: return SubCoresLost == 0;
		case LOCAL_FILE.SMS_US26: return EthersUsed.Contains(ETHER_TYPE.TIME_STOP) && EthersUsed.Contains(ETHER_TYPE.BOOST_TOWER);
		case LOCAL_FILE.SMS_US27: return !EthersUsed.Contains(ETHER_TYPE.HEAL);
		default: return false;
		}
	}
}
