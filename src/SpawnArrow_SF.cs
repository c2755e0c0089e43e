/*
 * Turns an arrow clip on a spawn body to point at the body's LookatPos and keeps the arrow on the
 * body clip's position. Start waits for the arrow's own clip, then caches the parent's clip and
 * SpawnBody_SF, the main camera and the body's position. Update rotates first and then copies the
 * body position.
 */
using UnityEngine;
using System.Collections;

public class SpawnArrow_SF : MonoBehaviour
{
	public Scaleform.GFx.Value	clip = null;
	private Scaleform.GFx.Value	bodyClip = null;
	private Camera				MainCamera = null;
	private SpawnBody_SF		spawnBody = null;
	
	private double 				clipPosX;
	private double 				clipPosY;
	
	//메모리를 줄이기위한 변수
	private Scaleform.GFx.Value	valueForSet = new Scaleform.GFx.Value();
	/// <summary>
	/// Passed by ref to every GetMember and SetMember call in Update.
	/// </summary>
	private Scaleform.GFx.Value	valueForGet = new Scaleform.GFx.Value();
	
	IEnumerator Start ()
	{
        while (GetComponent<UIClip>().flashclip == null)
        {
            yield return null;
        }
        clip = GetComponent<UIClip>().flashclip;

		bodyClip = gameObject.transform.parent.GetComponent<UIClip>().flashclip;
		spawnBody = gameObject.transform.parent.GetComponent<SpawnBody_SF>();
		
		MainCamera = Camera.mainCamera;
		
		clipPosX = bodyClip.GetMember("x").GetNumber();
		clipPosY = bodyClip.GetMember("y").GetNumber();
	}
	
	void Update ()
	{
		// clip is set only once Start has the body and the camera.
		if (clip == null)
		{
			return;
		}
		
		if (Camera.mainCamera != null)
		{	
			Vector3 scrWorPos = MainCamera.WorldToScreenPoint(spawnBody.LookatPos);
			
			// Uses the position cached on the previous frame, so the aim trails body movement by
			// one frame.
			Vector3 bodyPos = new Vector3((float)clipPosX, (float)clipPosY, 0.0f);
			Vector3 viewDir = scrWorPos - bodyPos;
			
			// The direction is converted into this transform's local space and normalised, and
			// only x and y are kept.
			viewDir = transform.InverseTransformDirection(viewDir);
			viewDir.Normalize();
			
			Vector2 targetAimVec = new Vector2(viewDir.x, viewDir.y);
			
			// Vector2.Angle is unsigned, 0 to 180, so the sign is flipped for targets to the
			// right: straight right gives 90, then -90, and the rotation is set to 90.
			float angle = Vector2.Angle(Vector2.up, targetAimVec);
			if (targetAimVec.x > 0)
			{
				angle *= -1;
			}
			
			clip.SetMember("rotation", -angle, ref valueForSet);
			
			if (bodyClip != null)
			{
				clipPosX = bodyClip.GetMember("x", ref valueForGet, 0).GetNumber();
				clipPosY = bodyClip.GetMember("y", ref valueForGet, 0).GetNumber();
				
				clip.SetMember("x", clipPosX, ref valueForSet);
				clip.SetMember("y", clipPosY, ref valueForSet);
			}
		}
	}
	
	void OnDestroy()
	{
		if (clip != null)
		{
			clip = null;
		}
		
		if (bodyClip != null)
		{
			bodyClip = null;
		}
		
		if (valueForSet != null)
		{
			valueForSet = null;
		}
		
		if (valueForGet != null)
		{
			valueForGet = null;
		}
	}
}
