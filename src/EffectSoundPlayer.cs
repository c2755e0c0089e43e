using UnityEngine;

/// <summary>
/// Plays effect sounds (clips under Resources/Sound/&lt;group&gt;/) at the effect volume: UI sounds for
/// the screens, common sounds for the cores, card sounds for the card shop.
/// </summary>
public class EffectSoundPlayer : MonoBehaviour
{
	public enum UI_SOUND
	{
		OK,
		CANCEL,
		ERROR,
		ON,
	}

	public enum COMMON_SOUND
	{
		CORE_IDLE,
		GATE_CHANGE,
		CORE_DESTROY,
		CORE_HEAL,
		CORE_ATTACK,
		GATE_PASS,
		CORE_READY,
	}

	public enum eCARD_SOUND
	{
		Tap_001,
		Shop_001,
		Factory_001,
	}

	private AudioSource audioSource;

	/// <param name="oneShot">true: played over whatever plays (Stop and isPlaying do not see it);
	/// false: becomes the player's current sound.</param>
	public void EffectSoundPlay(UI_SOUND sound, bool oneShot = false)
	{
		Play(sound.ToString(), "UI", false, oneShot);
	}

	public void EffectSoundPlay(COMMON_SOUND sound, bool oneShot = false)
	{
		Play(sound.ToString(), "Common", false, oneShot);
	}

	public void EffectSoundPlay(eCARD_SOUND sound, bool oneShot = false)
	{
		Play(sound.ToString(), "Card", false, oneShot);
	}

	public void Play(string clipName, string group, bool loop)
	{
		Play(clipName, group, loop, false);
	}

	public void Stop()
	{
		GetSource().Stop();
	}

	public bool isPlaying()
	{
		return GetSource().isPlaying;
	}

	/// <summary>
	/// Moves the sound to an object of its own, so that it plays to its end after its owner is gone.
	/// </summary>
	public void waitDestroy()
	{
		AudioSource source = GetSource();
		GameObject holder = new GameObject("EffectSound");
		EffectSoundPlayer player = holder.AddComponent<EffectSoundPlayer>();
		AudioSource moved = player.GetSource();
		moved.clip = source.clip;
		moved.loop = false;
		moved.volume = source.volume;
		if (source.isPlaying)
		{
			moved.Play();
			moved.time = source.time;
		}
		source.Stop();
		Destroy(holder, moved.clip != null ? moved.clip.length : 0f);
	}

	public void ApplyVolume()
	{
		GetSource().volume = GameContext.GetInstance.soundManager.SEVolume;
	}

	private void Play(string clipName, string group, bool loop, bool oneShot)
	{
		AudioClip clip = Resources.Load("Sound/" + group + "/" + clipName, typeof(AudioClip)) as AudioClip;
		AudioSource source = GetSource();
		source.volume = GameContext.GetInstance.soundManager.SEVolume;
		if (oneShot)
		{
			source.PlayOneShot(clip);
			return;
		}
		source.clip = clip;
		source.loop = loop;
		source.Play();
	}

	private AudioSource GetSource()
	{
		if (audioSource == null)
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		return audioSource;
	}
}
