// Stand-in for the Scaleform GFx Unity integration: SFCamera, the component that owns the SFManager and advances it every frame.
using System.Collections;
using UnityEngine;
using Scaleform;

public class SFCamera : MonoBehaviour
{
	private SFManager sfMgr;

	/// <summary>
	/// Creates the manager and keeps the camera's GameObject across scene loads.
	/// ScaleformCamera hides this with its own coroutine Start and calls it as base.Start().
	/// </summary>
	public void Start()
	{
		sfMgr = new SFManager();
		DontDestroyOnLoad(gameObject);
	}

	public virtual void Update()
	{
		if (sfMgr != null)
			sfMgr.Update();
	}

	/// <summary>
	/// Started by name. The native renderer is called here at the end of each frame; the stand-in has nothing to draw.
	/// </summary>
	public IEnumerator CallPluginAtEndOfFrames()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	public SFManager GetSFManager()
	{
		return sfMgr;
	}

	public SFMovieCreationParams CreateMovieCreationParams(string swfFileName)
	{
		return new SFMovieCreationParams(swfFileName);
	}
}
