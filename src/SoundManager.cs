using System.Collections.Generic;

/// <summary>
/// The BGM table (code to clip name under Resources/BGM) and the music and effect volumes (0 to 1).
/// </summary>
public class SoundManager
{
	public Dictionary<int, string> BGMData = new Dictionary<int, string>();

	public float BGMVolume { get; set; }
	public float SEVolume { get; set; }

	public SoundManager()
	{
		BGMVolume = 1f;
		SEVolume = 1f;

		CSVLoader loader = new CSVLoader(FileConstants.BGMListPath);
		for (int i = 0; i < loader.LineMaxNum; i++)
		{
			int code = loader.GetInt();
			BGMData.Add(code, loader.GetString().Trim());
			loader.NextLine();
		}
	}

	/// <summary>
	/// Pushes the volumes to the music player and the effect players.
	/// </summary>
	public void ApplyVolume()
	{
		GameContext context = GameContext.GetInstance;
		context.bgmPlayer.ApplyVolume();
		foreach (EffectSoundPlayer player in UnityEngine.Object.FindObjectsOfType(typeof(EffectSoundPlayer)))
		{
			player.ApplyVolume();
		}
	}
}
