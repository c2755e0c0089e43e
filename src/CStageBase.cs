/*
 * Declares the contract that every stage type fulfils, with the per-stage fields they share and a
 * factory that picks the concrete stage from the mode.
 */
using UnityEngine;
using Scaleform.GFx;
using System.Collections.Generic;

public abstract class CStageBase
{
	public int frameCount = 0;
	public string m_StageName = "";
	public bool loadComplete = false;
	public bool isFirstCleared = false;

	public abstract void Init(string stageName);
	public abstract void Update(float delta);

	public abstract bool IsStageOver();
	public abstract bool IsStageClear();

	public abstract void Resume();
	public abstract void RestartStage();

	public abstract bool IsPause();
	public abstract void CallPauseMenu();

	public SortedDictionary<int, bool> StageTowerLimit = new SortedDictionary<int, bool>();

	#region static methods
	
	public static CStageBase CreateStage(STAGEMODE stageType)
	{
		switch (stageType)
		{
			case STAGEMODE.NORMAL:
			case STAGEMODE.HELL:
				// The name is built from the padded map number, so StageMapNum 7 gives "Stage07".
				return new CNormalStage("Stage" + GameContext.GetInstance.StageMapNum.ToString("00"));

			case STAGEMODE.ENDLESS:
				return new CEndlessStage();
		}

		// Any mode other than NORMAL, HELL or ENDLESS logs an error and returns null.
		Debug.LogError("잘못된 스테이지 타입");

		return null;
	}

	public static implicit operator bool(CStageBase stage)
	{
		return !(stage == null);
	}
	#endregion
}
