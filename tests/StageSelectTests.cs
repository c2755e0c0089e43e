using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class StageSelectTests
{
	/// <summary>
	/// A new player, the first-play gift taken, Start Game, theme 1.
	/// </summary>
	private static void ToStageSelect(GameSession game)
	{
		game.Start();
		game.ToMainMenu();
		game.Do("call CheckButton OnOK_exitClicked", "call MainMenu Main_StartGame_Clicked", "wait 2",
			"call ThemeStage OnStageselectMovieclipMove 1");
	}

	[Fact]
	public void StageSelectShowsLocksAndTheWaveCountOfEachStagesFile()
	{
		using (GameSession game = new GameSession())
		{
			ToStageSelect(game);
			Assert.Contains("[StageSelect] flashValue.stageLock.SetElement(0, false)", game.Screen);
			Assert.Contains("[StageSelect] flashValue.stageLock.SetElement(1, true)", game.Screen);
			for (int stage = 1; stage <= 28; stage++)
			{
				int waves = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "waveui", "Stage" + stage.ToString("00") + ".pdt")).Count(l => l.Trim().Length > 0);
				Assert.Contains("[StageSelect] flashValue.stageWave.SetElement(" + (stage - 1) + ", " + waves + ")", game.Screen);
			}

			game.Do("call StageSelect OnBtnStageS 22");
			Assert.Equal("[StageSelect] flashValue.StageField.waveTEXT.SetText(\"6  Waves\")", game.Lines("StageSelect", "waveTEXT").Last());
		}
	}

	[Fact]
	public void WaveBarReadsTimeIndexAndEnemiesOfEachLine()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			Clip_WaveInfo waveInfo = new UnityEngine.GameObject("WaveInfo").AddComponent<Clip_WaveInfo>();
			List<WavePropertyUI> waves = waveInfo.SetWaveUIPropertyList("Stage01");
			Assert.Equal(new[] { 10f, 40f, 70f }, waves.Select(w => w.m_Time).ToArray());
			Assert.Equal(new[] { 1, 2, 3 }, waves.Select(w => w.m_Index).ToArray());
			Assert.Equal(new[] { 1, 2 }, waves[2].m_EnemyID.ToArray());
		}
	}
}
