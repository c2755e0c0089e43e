using UnityEngine;

/// <summary>
/// Plays intro clips, then loops a clip.
/// </summary>
public class DestructableAniPlayer : MonoBehaviour
{
	public static DestructableAniPlayer Create(GameObject host)
	{
		throw new System.NotImplementedException();
	}

	public void Initialize(Animation anim, string loopClip, string[] introClips)
	{
		throw new System.NotImplementedException();
	}
}
