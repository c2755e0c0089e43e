/*
 * Plays stage 1 of the campaign through a GameSession and checks what the battle shows and stores:
 * the HUD at the start, units walking in, the core falling to a failure, kills paying out to a
 * clear, the core's shield taking damage before its hp, and a tap picking a base. Each test opens
 * its own session in a using block and gets into the battle with StartStageOne. It then moves time
 * on with "wait" commands and reads the lines written to game.Screen. Objects returns just the
 * lines of one "objects" query, so the lines of earlier queries can't satisfy its checks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// From the logo through stage select to the battle of stage 1 in campaign mode, its first second passed.
	/// </summary>
	internal static void StartStageOne(GameSession game)
	{
		game.StartAtMainMenu();
		game.OpenStageSelect();
		game.StartStage(1);
	}

	/// <summary>
	/// Notes how long the screen log is before the query and skips that many lines afterwards, so
	/// the list holds only that query's "object &lt;name&gt; (x, y, z)" lines.
	/// </summary>
	private static List<string> Objects(GameSession game, string name)
	{
		int start = game.Screen.Count;
		game.Do("objects " + name);
		return game.Screen.Skip(start).ToList();
	}

	[Fact]
	public void StageOneFailsWhenTheUnitsBreakTheCore()
	{
		using (GameSession game = new GameSession())
		{
			StartStageOne(game);
			Assert.Contains("[InGameHUD] flashValue.CallAS3(\"SetResource\", 300)", game.Screen);
			Assert.Contains("[InGameHUD] flashValue.SetText(\"1 / 3\")", game.Screen);
			Assert.Contains("[InGameHUD] hell2.SetText(\"120%\")", game.Screen);
			Assert.Contains("object MainCore0 (0.0, 0.0, 0.0)", Objects(game, "MainCore"));

			game.Do("wait 11");
			List<string> first = Objects(game, "Enemy");
			// Twelve seconds in, exactly one enemy line exists, and its second space-separated
			// field is the unit's name, "Enemy01#1".
			Assert.Equal("Enemy01#1", Assert.Single(first).Split(' ')[1]);
			game.Do("wait 2");
			// The same query two seconds later must give different lines, so the unit has moved.
			Assert.NotEqual(first, Objects(game, "Enemy"));

			game.Do("wait 30");
			Assert.Equal(2, Objects(game, "Enemy").Count);
			// At least one hell2 text other than the starting 120% has been shown, while the
			// cores' total hp is still 200.
			Assert.Contains(game.Lines("InGameHUD", "hell2.SetText"), l => l != "[InGameHUD] hell2.SetText(\"120%\")");
			Assert.Equal(200f, CorePool.GetInstance.GetMainCoreListCurrentTotalHP());

			// Waits one second at a time until the revival offer's inputTEXT appears; the 200-step
			// bound ends the loop if it never does.
			for (int i = 0; i < 200 && game.Lines("IngameEYE", "inputTEXT").Count == 0; i++)
				game.Do("wait 1");
			Assert.Contains("[IngameEYE] flashValue.inputTEXT.SetText(\"The main core has been destroyed! Revive it with crystals?\")", game.Screen);
			Assert.Contains("[InGameHUD] hell2.SetText(\"0%\")", game.Screen);

			// Declining the revival is what fails the stage and opens the failure result
			// (flashValue2).
			game.Do("call IngameEYE OnCancel_eyeClicked", "wait 1");
			Assert.Contains("[IngameText] flashValue.popupTEXT.SetText(\"Mission Failed\")", game.Screen);
			Assert.True(game.Context.stage.IsStageOver());
			Assert.Contains("[successAndfail] flashValue2.visible = true", game.Screen);

			// Goes from the result to the main menu and into the enemy information, where the unit
			// met here is unlocked (index 1) and the next one is not (index 2).
			game.Do("call successAndfail OnMainmenuClicked", "wait 1", "call MainMenu Main_Information_Clicked", "call InfomationMenu EnemyInformation_Clicked", "wait 1");
			Assert.Contains("[EnemyInfo] flashValue.enemyDetailInfo.Name.SetText(\"Crawler\")", game.Screen);
			Assert.Contains("[EnemyInfo] flashValue.enemy_BTN.Invoke(\"SetUnlockState\", 1, true)", game.Screen);
			Assert.Contains("[EnemyInfo] flashValue.enemy_BTN.Invoke(\"SetUnlockState\", 2, false)", game.Screen);
		}
	}

	[Fact]
	public void KilledUnitsPayAndTheStageClearsWhenTheWavesAreOver()
	{
		using (GameSession game = new GameSession())
		{
			StartStageOne(game);
			int killed = 0;
			// Each pass kills every unit on the field with damage equal to its template's hp plus
			// shield, checks that its m_Money was paid at once, then waits a second; the loop
			// stops at the clear or after 120 passes.
			for (int i = 0; i < 120 && !game.Context.stage.IsStageClear(); i++)
			{
				foreach (UnitBase unit in game.Units())
				{
					int money = game.Context.gameData.Money;
					DamageProperty hit = new DamageProperty();
					hit.Damage = unit.m_UnitTemplate.m_HP + unit.m_UnitTemplate.m_Shild;
					unit.ApplyDamage(hit);
					Assert.Equal(money + unit.m_UnitTemplate.m_Money, game.Context.gameData.Money);
					killed++;
				}
				game.Do("wait 1");
			}
			Assert.Equal(4, killed);
			// Totals for the whole stage: four units over the three waves, and the money they
			// leave behind.
			Assert.Equal(360, game.Context.gameData.Money);
			Assert.Equal(4, game.Context.gameData.GetKillCount());
			Assert.Contains("[IngameText] flashValue.popupTEXT.SetText(\"Mission Complete!\")", game.Screen);
			Assert.Equal((int)STAGECLEARMODE.NORMAL, game.Context.gameData.GetClearMode(1));
			// Index 1 of the locked-stage list is the stage after stage 1, opened by this clear.
			Assert.False(game.Context.gameData.GetLockedStageList()[1]);
			// The result screen (flashValue1) appears only after a further four seconds.
			game.Do("wait 4");
			Assert.Contains("[successAndfail] flashValue1.visible = true", game.Screen);
		}
	}

	[Fact]
	public void TheCoreShieldTakesTheHitsBeforeTheHP()
	{
		using (GameSession game = new GameSession())
		{
			StartStageOne(game);
			CoreBase core = CorePool.GetInstance.GetMainCoreList()[0];
			DamageProperty hit = new DamageProperty();
			hit.Damage = 60f;
			core.ApplyDamage(hit);
			// The map's core starts with 100 shield, so the first 60 leaves 40 and the hp
			// untouched.
			Assert.Equal(new float[] { 40f, 200f }, new float[] { core.Shield, core.hp });
			core.ApplyDamage(hit);
			// The second 60 drives the shield to -20, and the 20 beyond it is not carried over to
			// the hp.
			Assert.Equal(new float[] { -20f, 200f }, new float[] { core.Shield, core.hp });
			core.ApplyDamage(hit);
			// With no shield left, the whole third hit comes off the hp: 200 - 60 = 140.
			Assert.Equal(new float[] { -20f, 140f }, new float[] { core.Shield, core.hp });
			// The pool reports the shield as 0 even though the core's own field holds -20.
			Assert.Equal(0f, CorePool.GetInstance.GetCoreCurrentShield());
		}
	}

	[Fact]
	public void ATapPicksTheBaseUnderIt()
	{
		using (GameSession game = new GameSession())
		{
			StartStageOne(game);
			IngameMapManager map = GameAssetManagers.GetInstance.ingameMapManager;
			// The test works in screen space, because GetBaseTowerIndex takes a screen point, not
			// a world point.
			Vector3 onScreen = Camera.main.WorldToScreenPoint(map.GetCurrenteMapTemplate().BaseTower[2]._v3PositionCenter);
			// A point 10 px right of and 10 px below base 2's centre still picks base 2, while a
			// point near the screen corner picks none (-1).
			Assert.Equal(2, map.GetBaseTowerIndex(onScreen + new Vector3(10f, -10f, 0f)));
			Assert.Equal(-1, map.GetBaseTowerIndex(new Vector3(20f, 20f, 0f)));
			map.ToggleBase(2, false);
			// Once base 2 is switched off, even its own centre picks nothing.
			Assert.Equal(-1, map.GetBaseTowerIndex(onScreen));
		}
	}
}
