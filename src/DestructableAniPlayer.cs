using UnityEngine;
using System.Collections;

/// <summary>
/// Plays intro clips one after another, then loops a clip (the portal core's barrier).
/// </summary>
public class DestructableAniPlayer : MonoBehaviour
{
	/// <summary>
	/// Seconds that each intro clip plays.
	/// </summary>
	private const float INTRO_TIME = 1f;

	public static DestructableAniPlayer Create(GameObject host)
	{
		return host.AddComponent<DestructableAniPlayer>();
	}

	public void Initialize(Animation anim, string loopClip, string[] introClips)
	{
		if (anim != null)
			StartCoroutine(Play(anim, loopClip, introClips));
	}

	private IEnumerator Play(Animation anim, string loopClip, string[] introClips)
	{
		foreach (string intro in introClips)
		{
			anim.clip = anim.GetClip(intro);
			anim.Play();
			yield return new WaitForSeconds(INTRO_TIME);
		}
		anim.clip = anim.GetClip(loopClip);
		anim.Play();
	}
}
