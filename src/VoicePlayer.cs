using UnityEngine;

/// <summary>
/// Plays the narrator's voice clips (Resources/Sound/Voice/&lt;id&gt;) at the effect volume, one at a time.
/// </summary>
public class VoicePlayer : MonoBehaviour
{
	private AudioSource audioSource;

	public void Play(uint voiceId)
	{
		if (audioSource == null)
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		audioSource.clip = Resources.Load("Sound/Voice/" + voiceId, typeof(AudioClip)) as AudioClip;
		audioSource.volume = GameContext.GetInstance.soundManager.SEVolume;
		audioSource.Play();
	}
}
