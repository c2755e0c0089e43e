using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a coroutine for code that is not a MonoBehaviour (or whose object may go away) on an object
/// of its own that survives scene loads and goes away when the coroutine ends or is stopped.
/// </summary>
public class CoroutineHandler : MonoBehaviour
{
	public static CoroutineHandler Start_Coroutine(IEnumerator routine)
	{
		GameObject handlerObject = new GameObject("CoroutineHandler");
		DontDestroyOnLoad(handlerObject);
		CoroutineHandler handler = handlerObject.AddComponent<CoroutineHandler>();
		handler.StartCoroutine(handler.Run(routine));
		return handler;
	}

	public void Stop()
	{
		StopAllCoroutines();
		Destroy(gameObject);
	}

	private IEnumerator Run(IEnumerator routine)
	{
		yield return StartCoroutine(routine);
		Destroy(gameObject);
	}
}
