using UnityEngine;

/// <summary>
/// The battle scene's main object: it makes the stage of the chosen mode on the stage's map, plays
/// the stage's music and runs the stage every frame. In design mode the stage neither clears nor
/// fails.
/// </summary>
public class BattleFieldMain : MonoBehaviour
{
	public bool designMode;

	private void Awake()
	{
		GameContext.GetInstance.battleFieldMain = this;
	}

	private void Start()
	{
		GameContext context = GameContext.GetInstance;
		context.stage = CStageBase.CreateStage(context.gameData.StageMode);
		context.stage.Init("Stage" + context.StageMapNum.ToString("00"));
		context.stage.loadComplete = true;
		context.bgmPlayer.Play(context.StageNum, true);
	}

	private void Update()
	{
		CStageBase stage = GameContext.GetInstance.stage;
		if (stage)
			stage.Update(Time.deltaTime);
	}

	private void OnDestroy()
	{
		GameContext context = GameContext.GetInstance;
		if (context.battleFieldMain == this)
			context.stage = null;
	}
}
