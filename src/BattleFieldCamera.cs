using UnityEngine;

/// <summary>
/// The battle camera. The tutorial moves it onto the base that it marks; at other times a one-finger drag moves it
/// over the field's ground plane, the field's point under the finger staying under it.
/// </summary>
public class BattleFieldCamera : MonoBehaviour
{
	private Vector3 touchPos;

	void Update()
	{
		if (Input.touchCount != 1)
			return;
		Touch touch = Input.touches[0];
		if (touch.phase == TouchPhase.Moved && !GameAssetManagers.GetInstance.EventTutorial.IsTutorialCamreraEvent)
			transform.position += GroundPoint(touchPos) - GroundPoint(touch.position);
		touchPos = touch.position;
	}

	public void MoveCameraPoint(Vector3 target)
	{
		transform.position = target;
	}

	private Vector3 GroundPoint(Vector3 screenPos)
	{
		Ray ray = GetComponent<Camera>().ScreenPointToRay(screenPos);
		float distance;
		new Plane(Vector3.up, Vector3.zero).Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}
}
