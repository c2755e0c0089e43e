/*
 * Keeps a Flash marker over the world point Pos each frame by projecting that point with the main
 * camera into an 800×480 UI space. Start polls every frame until the clip exists.
 */
using UnityEngine;
using System.Collections;

public class EtherAtkTargetPos : MonoBehaviour
{
	private const float TARGET_HALF_SIZE = 35.0f;	//스타 마크 이미지 크기/2.
	public Vector3 Pos = new Vector3();
	
	Scaleform.GFx.Value clip = null;
	
	IEnumerator Start ()
	{
        while (clip == null)
        {
            clip = GetComponent<UIClip>().flashclip;
            yield return null;
        }

		UpdateTargetPos();
	}
	
	void LateUpdate()
	{
		if (clip == null)
		{
			return;
		}

		UpdateTargetPos();
	}
	
	void UpdateTargetPos()
	{
		if (Camera.mainCamera != null)
		{
			float wConvertRate = 800f/Screen.width;
			float hConvertRate = 480f/Screen.height;
			
			Vector3 uiPos = Camera.mainCamera.WorldToScreenPoint(Pos);
			
			// Flash y grows downward, so y is flipped before it is scaled. Example on a 1600×960
			// screen: screen point (800, 240) becomes (400, 360), then (365, 325) after the
			// half-size offset.
			uiPos.x *= wConvertRate;
			uiPos.y  = (Screen.height - uiPos.y) * hConvertRate;
			
			uiPos.x -= TARGET_HALF_SIZE;
			uiPos.y -= TARGET_HALF_SIZE;
			
			clip.SetMember("x", uiPos.x);
			clip.SetMember("y", uiPos.y);
		}
	}
	
	/// <summary>
	/// Vibrates first when vibration is enabled, then destroys the GameObject.
	/// </summary>
	public void DeleteTargetPos()
	{
		if (GameContext.GetInstance._input.vibEnable)
		{
			Handheld.Vibrate();	
		}
		
		DestroyObject(this.transform.gameObject);
	}
	
	void OnDestroy()
	{
		if (clip != null)
		{
			clip = null;
		}
	}
}
