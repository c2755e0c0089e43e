using UnityEngine;
using Scaleform.GFx;

/// <summary>
/// An enemy icon moving along the wave bar: it goes from the bar's start point to its end point
/// during the TimePeriod seconds before its time, stacked by its offset.
/// </summary>
public class UIWavebarEntity_SF : MonoBehaviour
{
	public static float TimePeriod = 20f;

	/// <summary>
	/// Pixels between two stacked icons.
	/// </summary>
	private const float OFFSET_GAP = 10f;

	public float time;
	public int index;
	public int offset;

	private Value startPoint;
	private Value endPoint;

	public void SetWaveFactor(float waveTime, int waveIndex)
	{
		time = waveTime;
		index = waveIndex;
	}

	public void SetWavePoint(Value start, Value end)
	{
		startPoint = start;
		endPoint = end;
	}

	private void Update()
	{
		Value clip = GetComponent<UIClip>().flashclip;
		if (clip == null || startPoint == null)
			return;

		float progress = Mathf.Clamp01(1f - (time - GameContext.GetInstance.gameData.StageTime) / TimePeriod);
		clip.SetMember("x", Mathf.Lerp((float)startPoint.GetMember("x").GetNumber(), (float)endPoint.GetMember("x").GetNumber(), progress));
		clip.SetMember("y", startPoint.GetMember("y").GetNumber() - offset * OFFSET_GAP);
	}
}
