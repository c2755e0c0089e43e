/*
 * Plays background music through two AudioSources that swap roles, so a new track can fade in
 * while the old one fades out. It also runs two ambient sources that step through fixed clip lists
 * while on the battlefield. Public Play looks a numeric code up in the sound manager's BGM table;
 * a stage code maps to a pair of tracks, and Update switches between them as each nears its end.
 * Update moves the fade values and then calls ApplyVolume, which scales them by the global BGM
 * volume. Awake must run first, because the other methods use the sources it creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGMPlayer : MonoBehaviour
{
	private AudioClip ac;
	private List<AudioClip> envClipList1 = new List<AudioClip>();
	private List<AudioClip> envClipList2 = new List<AudioClip>();

	/// <summary>
	/// audioSource1 always holds the current track. During a transition, audioSource2 holds the
	/// outgoing one; Play(AudioClip) swaps the two references.
	/// </summary>
	private AudioSource audioSource1;
	private AudioSource audioSource2;

	private AudioSource envAudioSource1;
	private AudioSource envAudioSource2;
	/// <summary>
	/// These are fade factors from 0 to 1, not the source volumes; ApplyVolume multiplies them by
	/// BGMVolume on every frame.
	/// </summary>
	private float audioVolume1 = 1;
	private float audioVolume2;
	private float _transitionTime;
	private bool _overlapBGM;
	private bool audioSourceTransition;

	private int index1;
	private int index2;

	public bool isBattleField;
	public bool isFirstBGM;
	public bool isRest;

	/// <summary>
	/// Counts seconds while an ambient source is silent; a new clip starts once the count passes 3.
	/// </summary>
	private float flowedTime1;
	private float flowedTime2;

	private AudioClip battleFieldBGM1;
	private AudioClip battleFieldBGM2;

	/// <summary>
	/// Codes of the BGM table for the tracks the stages ask for by name.
	/// </summary>
	public enum BGM
	{
		STAGE_COMPLETE_LOOP = 2001,
		GAMEOVER_LOOP = 2002,
		STAGE3_ENDWAVE_LOOP = 2003,
	}

	public void Play(uint BGMCode, bool isStageBGM)
	{
		Play((int)BGMCode, isStageBGM);
	}

	/// <summary>
	/// For a non-stage code, the table name is played directly, and the call returns early if that
	/// name is already the current clip.
	/// </summary>
	public void Play(int BGMCode, bool isStageBGM = false)
	{
		if (!isStageBGM)
		{
			isBattleField = false;
			if (!GameContext.GetInstance.soundManager.BGMData.ContainsKey(BGMCode))
			{
				Debug.Log("no BGM Code");
				return;
			}

			// 같은 노래 인가
			string BGMName = GameContext.GetInstance.soundManager.BGMData[BGMCode];
			if (audioSource1 != null && audioSource1.clip != null && audioSource1.clip.name == BGMName)
			{
				return;
			}

			// Codes below 3000 loop and the rest play once, so 2001 loops while 3000 does not;
			// both fade in over 3 seconds.
			if (BGMCode < 3000)
				Play(BGMName, true, 3f, 0f, false);
			else
				Play(BGMName, false, 3f, 0f, false);
		}
		else
		{
			// A stage code expands to two table keys: stage 5 gives (5+100)*10+1 = 1051 for the
			// first track and 1052 for the second. If either key is missing, the music is left
			// unchanged.
			int BGMCode1 = (BGMCode + 100) * 10 + 1;
			int BGMCode2 = BGMCode1 + 1;

			if (!GameContext.GetInstance.soundManager.BGMData.ContainsKey(BGMCode1) ||
				!GameContext.GetInstance.soundManager.BGMData.ContainsKey(BGMCode2))
			{
				Debug.Log("no BGM Code");
				return;
			}

			PlayBattlefield(GameContext.GetInstance.soundManager.BGMData[BGMCode1],
							GameContext.GetInstance.soundManager.BGMData[BGMCode2]);
		}
		
	}

	/// <summary>
	/// Ambient sources play at a quarter of the BGM volume. Only sources that are playing are
	/// updated.
	/// </summary>
	public void ApplyVolume()
	{
		//envAudioSource1  
		if (envAudioSource1.isPlaying)
			envAudioSource1.volume = 0.25f * GameContext.GetInstance.soundManager.BGMVolume;

		//envAudioSource2
		if (envAudioSource2.isPlaying)
			envAudioSource2.volume = 0.25f * GameContext.GetInstance.soundManager.BGMVolume;

		if (audioSource1.isPlaying)
			audioSource1.volume = audioVolume1 * GameContext.GetInstance.soundManager.BGMVolume;

		if (audioSource2.isPlaying)
			audioSource2.volume = audioVolume2 * GameContext.GetInstance.soundManager.BGMVolume;
	}

	/// <summary>
	/// With transitionTime above 0, the clip starts on the idle source and the references swap. The
	/// old track then stops looping, so it ends on its own. Without overlap, the new track starts
	/// at fade 0 and the old one at 1, and Update moves them toward each other. With a transition
	/// of 0, the current source's clip is replaced at once at full fade.
	/// </summary>
	private void Play(AudioClip audio, bool loop = true, float transitionTime = 0f, float startTime = 0f, bool overlap = false)
	{
		_transitionTime = transitionTime;
		_overlapBGM = overlap;

		if (transitionTime > 0f)
		{
			audioSource2.clip = audio;
			audioSource2.Play();
			audioSource2.loop = loop;

			AudioSource temp = audioSource1;
			audioSource1 = audioSource2;
			audioSource2 = temp;

			audioSource2.loop = false;
			audioSourceTransition = true;
			audioSource1.time = startTime;

			if (_overlapBGM)
			{
				audioVolume1 = 1;
				audioVolume2 = 1;
			}
			else
			{
				audioVolume1 = 0;
				audioVolume2 = 1;
			}
		}
		else
		{
			audioSource1.clip = audio;
			audioSource1.Play();
			audioSource1.loop = loop;
			audioSource1.time = startTime;
			audioVolume1 = 1;
		}
	}

	/// <summary>
	/// Loads from Resources under "BGM/". It stops if the clip is missing or if its name matches
	/// the clip already in audioSource1.
	/// </summary>
	private void Play(string name, bool loop = true, float transitionTime = 0f, float startTime = 0f, bool overlap = false)
	{
		AudioClip ac = (AudioClip)Resources.Load("BGM/" + name);

		if (ac == null)
		{
			Debug.Log("BGM Load error : BGM/" + name);
			return;
		}

		// 같은 노래 인가
		if (audioSource1 != null && audioSource1.clip != null && audioSource1.clip.name == name)
		{
			return;
		}

		Play(ac, loop, transitionTime, startTime, overlap);
	}
	
	/// <summary>
	/// Both tracks are played without looping so that CheckBGMEnd can detect the end. isFirstBGM
	/// set to true means Update will switch to the second track next.
	/// </summary>
	private void PlayBattlefield(string nameNormal, string nameHighTension)
	{
		isFirstBGM = true;
		isBattleField = true;

		battleFieldBGM1 = (AudioClip)Resources.Load("BGM/" + nameNormal);
		battleFieldBGM2 = (AudioClip)Resources.Load("BGM/" + nameHighTension);
		
		Play(battleFieldBGM1, false, 3f, 0f, false);
	}

	/// <summary>
	/// Returns true when there is no clip, the source has stopped, or less than gap seconds remain.
	/// With a 120-second clip and a gap of 1, it turns true once time passes 119.
	/// </summary>
	private bool CheckBGMEnd(float gap = 0f)
	{
		if (audioSource1.clip == null ||
			audioSource1.time > (audioSource1.clip.length - gap) || !audioSource1.isPlaying )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Wraps the index back to 0 before reading it and advances it afterwards, so three clips play
	/// 0, 1, 2, 0. The volume of 1 is replaced by ApplyVolume at the end of the same Update.
	/// </summary>
	private void PlayEnv(List<AudioClip> soundList, ref AudioSource soundSource, ref int index)
	{
		if (index >= soundList.Count)
		{
			index = 0;
		}

		soundSource.clip = soundList[index++];
		soundSource.Play();
		soundSource.volume = 1f;
	}

	/// <summary>
	/// DontDestroyOnLoad keeps the player and its four sources across scene loads.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		audioSource1 = gameObject.AddComponent<AudioSource>();
		audioSource2 = gameObject.AddComponent<AudioSource>();
		envAudioSource1 = gameObject.AddComponent<AudioSource>();
		envAudioSource2 = gameObject.AddComponent<AudioSource>();

		envClipList1.Add((AudioClip)Resources.Load("BGM/BG_ENV_CAVEWIND"));
		envClipList1.Add((AudioClip)Resources.Load("BGM/BG_ENV_WATERFALL"));
		envClipList1.Add((AudioClip)Resources.Load("BGM/BG_ENV_WAVE"));

		envClipList2.Add((AudioClip)Resources.Load("BGM/BG_ENV_BOOM"));
		envClipList2.Add((AudioClip)Resources.Load("BGM/BG_ENV_GUN"));
	}

	void Update()
	{
		if (isBattleField)
		{
			// One second before the end, Update crossfades to the other track with overlap. Both
			// fades stay at 1, so the old track plays out its last second under the new one.
			// isFirstBGM then flips.
			if (CheckBGMEnd(1f))
			{
				audioSource2.clip = null;

				if (isFirstBGM)
				{
					Play(battleFieldBGM2, false, 1f, 0f, true);
				}
				else
				{
					Play(battleFieldBGM1, false, 1f, 0f, true);
				}
				isFirstBGM ^= true;
			}
		}

		if (audioSourceTransition)
		{
			// Each Update adds fixedDeltaTime divided by the transition time. With Unity's default
			// of 0.02 and a 3-second transition, that is about 0.0067 per call, or about 150 calls
			// to finish.
			if (!_overlapBGM)
			{
				audioVolume1 += Time.fixedDeltaTime / _transitionTime;
				audioVolume2 -= Time.fixedDeltaTime / _transitionTime;
			}

			// In the overlap case the fades do not move, so the transition only ends when the old
			// source stops on its own. Both fades then reset to 1.
			if ((audioVolume2 <= 0 && audioVolume1 >= 1) || !audioSource2.isPlaying)
			{
				audioSource2.Stop();
				audioSource2.clip = null;

				audioVolume1 = 1;
				audioVolume2 = 1;

				audioSourceTransition = false;
			}
		}

		// On the battlefield, each ambient source waits 3 seconds of silence before its next clip.
		// Off the battlefield, both are stopped and cleared.
		if (isBattleField)
		{
			if (!envAudioSource1.isPlaying)
			{
				flowedTime1 += Time.deltaTime;
				if (flowedTime1 > 3f)
				{
					if (index1 > envClipList1.Count - 1)
					{
						index1 = 0;
					}

					flowedTime1 = 0f;
					PlayEnv(envClipList1, ref envAudioSource1, ref index1);					
				}
			}
		}
		else
		{
			envAudioSource1.Stop();
			envAudioSource1.clip = null;

			envAudioSource2.Stop();
			envAudioSource2.clip = null;
		}
		
		// Rest ambience belongs to the battlefield; off it, both ambient sources stay stopped.
		if (isRest && isBattleField)
		{
			if (!envAudioSource2.isPlaying)
			{
				flowedTime2 += Time.deltaTime;
				if (flowedTime2 > 3f)
				{
					if (index2 > envClipList2.Count - 1)
					{
						index2 = 0;
					}

					flowedTime2 = 0f;
					PlayEnv(envClipList2, ref envAudioSource2, ref index2);
				}
			}
		}
		else if( !isRest )
		{
			if (envAudioSource2.isPlaying)
			{
				envAudioSource2.Stop();
			}
		}

		// Runs last so that fade changes made in this frame reach the sources.
		ApplyVolume();
	}
}
