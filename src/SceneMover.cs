using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves between screens: a menu movie is opened through the empty scene "EmptySWF", whose
/// UI_Scene_Nothing creates SWF2Load; a battle is loaded through the hop scene "Empty", which loads
/// Stage2Load.
/// </summary>
public class SceneMover
{
	public const string EMPTY_SWF_SCENE = "EmptySWF";
	public const string EMPTY_SCENE = "Empty";
	public const string TITLE_SCENE = "Title_Scaleform";

	/// <summary>
	/// The movie the empty scene opens.
	/// </summary>
	public string SWF2Load = string.Empty;

	/// <summary>
	/// The level the hop scene loads.
	/// </summary>
	public string Stage2Load = string.Empty;

	/// <summary>
	/// True while the battle being entered resumes from the saved checkpoint.
	/// </summary>
	public bool ResumeCheckpoint { get; set; }

	/// <summary>
	/// The menu background kept across scene loads.
	/// </summary>
	public GameObject backGround;

	/// <summary>
	/// Removes the movie fromMovie ("none": none) and opens toMovie through the empty scene.
	/// </summary>
	public void ChangeEmptySWFScene(string fromMovie, string toMovie)
	{
		if (fromMovie != "none")
		{
			SWF_UI_Broker.GetInstance.RemoveSWF_UI(fromMovie);
		}
		SWF2Load = toMovie;
		Application.LoadLevel(EMPTY_SWF_SCENE);
	}

	public void GotoMainMenu()
	{
		RemoveAllMovies();
		ChangeEmptySWFScene("none", SWF_UI_Broker.SWF_MAINMENU);
	}

	public void GotoStageSelect()
	{
		RemoveAllMovies();
		ChangeEmptySWFScene("none", SWF_UI_Broker.SWF_STAGESELECT);
	}

	public void GotoTitleScene()
	{
		RemoveAllMovies();
		Application.LoadLevel(TITLE_SCENE);
	}

	public void GoToEnding()
	{
		RemoveAllMovies();
		SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_LOADING);
		ChangeEmptySWFScene("none", SWF_UI_Broker.SWF_ENDING);
	}

	/// <summary>
	/// Loads the battle of a stage (1-based) through the hop scene.
	/// </summary>
	public void GotoBattlefieldStage(int stageNum)
	{
		GameContext context = GameContext.GetInstance;
		RemoveAllMovies();
		context.StageNum = stageNum;
		context.StageMapNum = context.StageNumData[stageNum - 1];
		ResumeCheckpoint = false;
		Stage2Load = "Stage" + context.StageMapNum.ToString("00");
		Application.LoadLevel(EMPTY_SCENE);
	}

	private void RemoveAllMovies()
	{
		GameObject cameraObject = GameObject.FindWithTag("ScaleFormCamera");
		List<Scaleform.GFx.Movie> movies = new List<Scaleform.GFx.Movie>(cameraObject.GetComponent<SFCamera>().GetSFManager().SFMovieList);
		foreach (Scaleform.GFx.Movie movie in movies)
		{
			SWF_UI_Broker.GetInstance.RemoveSWF_UI(movie);
		}
	}
}
