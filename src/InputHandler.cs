using UnityEngine;

/// <summary>
/// Routes the device's back key (Escape) to the one handler the current screen has bound.
/// </summary>
public class InputHandler : MonoBehaviour
{
	public delegate void HandleEvent();

	/// <summary>
	/// The handler BackToPreviousInputEvent goes back to when a modal message closes.
	/// </summary>
	public HandleEvent SetupPreviousEvent;

	private HandleEvent backKeyEvent;

	public void SetDelegateToBackKey(HandleEvent handler)
	{
		backKeyEvent = handler;
	}

	public void ClearBackKeyEvent()
	{
		backKeyEvent = null;
	}

	public void BackToPreviousInputEvent()
	{
		backKeyEvent = SetupPreviousEvent;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && backKeyEvent != null)
		{
			backKeyEvent();
		}
	}
}
