/*
 * A Scaleform camera subclass that keeps a single instance alive and loads FMOD through Android
 * before any UI drawing. It also batches movie advance requests and creates the loading screen
 * when the static loadingInfo asks for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScaleformCamera : SFCamera
{
	public static LoadingInfo loadingInfo;

	private static bool isCreate = false;
	private static List<Scaleform.GFx.Movie> advanceMovies = new List<Scaleform.GFx.Movie>(3);

	public void Awake()
	{
		// isCreate is static, so it survives scene loads; an extra SFCamera in the scene makes
		// this one destroy itself.
		if(isCreate == false)
		{	
			LoadFMOD();

			Object[] sfcameraObjs = GameObject.FindObjectsOfType(typeof(SFCamera));
			if(sfcameraObjs.Length > 1)
			{
				GameObject.Destroy(this.gameObject);
				return;
			}

			isCreate = true;
		}
		else
		{
			isCreate = false;
			
			GameObject.Destroy(this.gameObject); 
			Debug.Log("Scaleform camera already create !!!!!");
		}
	}
	
	public new IEnumerator Start()
	{
		base.Start();

		yield return StartCoroutine("CallPluginAtEndOfFrames");
	}

	// 처음 UI를 그리기 전 fmod 불러오기
	public void LoadFMOD()
	{
		AndroidJavaClass fmodClass = new AndroidJavaClass("com.Autodesk.HelloWorldDemo.FMODSample");
		fmodClass.CallStatic("Loadfmodex");
	}
	
	public static void SetAdvance(Scaleform.GFx.Movie destMovie, bool active, float falseTime = 0f)
	{
		ScaleformCamera scaleformCamera = GameObject.Find("ScaleformCamera").GetComponent<ScaleformCamera>();
		destMovie.reserveAdvance = active;
		advanceMovies.Add(destMovie);

		// Requests arriving within the 0.5 second window share one pending SetMovieAdvance call,
		// which applies and then clears the whole queue.
		if(scaleformCamera.IsInvoking("SetMovieAdvance") == false)
		{
			scaleformCamera.Invoke("SetMovieAdvance", 0.5f);
		}
	}

	void SetMovieAdvance()
	{
		foreach(Scaleform.GFx.Movie movie in advanceMovies)
		{
			movie.SetReserveAdvance();
		}
		advanceMovies.Clear();		
	}
	
	public override void Update ()
	{
		base.Update ();

		// Setting createLoading from anywhere makes the next Update open the loading movie once
		// and clear the flag.
		if(loadingInfo.createLoading == true)
		{
			UI_Scene_Loading loading = SWF_UI_Broker.GetInstance.CreateSWF_UI(
				SWF_UI_Broker.SWF_LOADING) as UI_Scene_Loading;
			
			loading.SetBGVisible(loadingInfo.showBG);
			loadingInfo.createLoading = false;
		}
	}
	
	public struct LoadingInfo
	{
		public bool showBG;
		public bool createLoading;
	}
}
