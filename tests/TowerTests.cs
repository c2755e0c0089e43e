/*
 * Plays stages through a GameSession to check towers. It covers the encyclopedia's stats, the
 * money taken by building and upgrading, the money returned by salvage, kills that depend on
 * range, card bonuses, the beam tower's facing step, and a ground unit that stops to destroy a
 * tower. StartStage brings each battle up from the main menu. Build turns a base index into a tap
 * on that base's centre, followed by two presses of a build menu button, so tests name bases by
 * index and towers by button. TowerPool is indexed by the same base index and is null where
 * nothing stands.
 */
using UnityEngine;
using Xunit;

public class TowerTests
{
	/// <summary>
	/// From the logo through stage select to the battle of a stage in campaign mode, with cards
	/// equipped on the way (stage 5 first bought open with crystals); stage 1's tutorial cancelled.
	/// </summary>
	private static void StartStage(GameSession game, int stage, params CardBase[] equipped)
	{
		game.StartAtMainMenu();
		foreach (CardBase card in equipped)
			game.Context.gameData.GetPocket.GetCardSlot.EquipCardOnSlot(card);
		game.OpenStageSelect();
		if (stage == 5)
			game.Do("call StageSelect crystal_lock_Clicked 5", "call IngameEYE OnYes_eyeClicked");
		game.StartStage(stage);
		if (stage == 1)
			game.Do("wait 1", "call Tutorial OnCancel_tutorialClicked");
	}

	/// <summary>
	/// A tap on a base of the map where the battle camera shows it, then a build menu button tapped
	/// twice (select, then build).
	/// </summary>
	private static void Build(GameSession game, int baseIndex, string button)
	{
		// The base is looked up in the current map template, so the index must exist in that
		// stage's BaseTower list.
		Vector3 baseCentre = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().BaseTower[baseIndex]._v3PositionCenter;
		game.Do(GameSession.TapOn(baseCentre), "call TowerBuildUI " + button, "call TowerBuildUI " + button);
	}

	[Fact]
	public void EncyclopediaShowsTheStatsOfATowerAndItsUpgrades()
	{
		using (GameSession game = new GameSession())
		{
			game.StartAtMainMenu();
			game.Do("call MainMenu Main_Information_Clicked", "call InfomationMenu TowerInformation_Clicked");
			// The encyclopedia opens on the Gun Tower, 211, and its tree lists the IDs of its
			// upgrades.
			Assert.Contains("[TowerInfo] flashValue.towertree.towerTree2.Invoke(\"SetTowerTreeID\", 211, 212, 223, 233, 224, 234)", game.Screen);
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.Name.SetText(\"Gun Tower\")", game.Screen);
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.Cost.SetText(\"100\")", game.Screen);
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.FireRate.GotoAndStop(20)", game.Screen);

			// Clearing the screen log means the next assertions see only what the tree button
			// writes.
			game.Screen.Clear();
			game.Do("call TowerInfo OnClickedTowerTreeButton 223");
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.Name.SetText(\"Vulcan I\")", game.Screen);
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.Cost.SetText(\"180\")", game.Screen);
			Assert.Contains("[TowerInfo] flashValue.towerDetailInfo.Damage.GotoAndStop(24)", game.Screen);

			// The arrow goes back to the information menu, and that menu's movie is created again.
			game.Do("call TowerInfo btnarrow_clicked");
			Assert.Contains("[InfomationMenu] CreateMovie(\"InfomationMenu.swf\")", game.Screen);
		}
	}

	[Fact]
	public void BuildUpgradeAndSellTakeAndGiveTheTablesMoney()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 1);
			GameData gameData = game.Context.gameData;
			Assert.Equal(300, gameData.Money);
			Build(game, 2, "onTouchSubmachine");
			Assert.Contains("[TowerBuildUI] flashValue.tower_menu.tower211.cost.SetText(\"100\")", game.Screen);
			Assert.Contains("[TowerBuildUI] flashValue.tower_menu.tower311.GotoAndStop(4)", game.Screen);
			Assert.Equal(211, TowerPool.GetInstance[2].TowerID);
			// Stage 1 starts with 300, and the Gun Tower's 100 leaves 200.
			Assert.Equal(200, gameData.Money);
			// The HUD is sent the new sum only after a wait of a second.
			game.Do("wait 1");
			Assert.Contains("[InGameHUD] flashValue.CallAS3(\"SetResource\", 200)", game.Screen);

			Build(game, 2, "onTouchMachine");
			Assert.Contains("[TowerBuildUI] flashValue.tower_menu_level2.salvageUpgrade0211.cost.SetText(\"50\")", game.Screen);
			Assert.Equal(212, TowerPool.GetInstance[2].TowerID);
			// The upgrade to 212 takes 120, so 200 becomes 80.
			Assert.Equal(80, gameData.Money);

			Build(game, 2, "onTouchVulcan");
			Assert.Contains("[TowerBuildUI] flashValue.tower_menu_level3.tower223.GotoAndStop(3)", game.Screen);
			Assert.Equal(212, TowerPool.GetInstance[2].TowerID);
			Assert.Equal(80, gameData.Money);
			// Salvage empties base 2 and gives 110 back, taking 80 to 190, while tower 212 stays
			// recorded as built.
			game.Do("call TowerBuildUI onTouchSalvage", "call TowerBuildUI onTouchSalvage");
			Assert.Null(TowerPool.GetInstance[2]);
			Assert.Equal(190, gameData.Money);
			Assert.True(gameData.IsTowerBuilt(212));

			// With base 2's menu open, a tap on base 0 opens base 0's.
			game.Do("tap 433 267");
			Build(game, 0, "onTouchSword");
			Assert.Equal(111, TowerPool.GetInstance[0].TowerID);
		}
	}

	[Fact]
	public void ATowerKillsAUnitInItsRangeAndNotOneOutOfIt()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 1);
			Build(game, 1, "onTouchSword");
			// After 25 seconds one unit is on the field with full HP, so the sword tower at base 1
			// has not hit it.
			game.Do("wait 25");
			UnitBase unit = Assert.Single(game.Units());
			Assert.Equal(unit.m_UnitTemplate.m_HP, unit.m_UnitEnegy);

			Build(game, 4, "onTouchSubmachine");
			// The gun tower at base 4 kills the unit within three seconds, and the kill adds 10 to
			// the 120 left after both builds.
			game.Do("wait 3");
			Assert.Empty(game.Units());
			Assert.Equal(1, game.Context.gameData.GetKillCount());
			Assert.Equal(300 - 80 - 100 + 10, game.Context.gameData.Money);
		}
	}

	[Fact]
	public void EquippedCardsRaiseTheDamageAndLowerTheCostOfTheirTowerKind()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 1, new TowerCard(3, 211, TowerCardType.IncreasePower), new TowerCard(5, 111, TowerCardType.ReduceConstructionCost));
			Build(game, 2, "onTouchSubmachine");
			// The power card adds 12% to the gun tower's base attack of 10, as the build menu's
			// text shows, while its price stays at 100.
			Assert.Equal(10f * 1.12f, TowerPool.GetInstance[2].AttackPower, 3);
			Assert.Contains("[TowerBuildUI] flashValue.text_power.SetText(\"12%\")", game.Screen);
			Assert.Equal(200, game.Context.gameData.Money);

			Build(game, 0, "onTouchSword");
			Assert.Equal(30f, TowerPool.GetInstance[0].AttackPower);
			// The cost card on tower 111 brings its price from 80, as paid in the kill test, down
			// to 64, and leaves its attack at 30.
			Assert.Equal(200 - 64, game.Context.gameData.Money);
		}
	}

	[Fact]
	public void TheEnergyBeamAsksForItsFacingFirst()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 5);
			// Money is set high so all four steps of the laser line can be paid for.
			game.Context.gameData.Money = 2000;
			Build(game, 2, "onTouchLaser");
			Build(game, 2, "onTouchTwin_Laser");
			Build(game, 2, "onTouchLaser_beam");
			Build(game, 2, "onTouchEnergy_beam");
			// After the last upgrade the base holds 623 and the facing menu opens. Choosing east
			// and then OK replaces the tower with 624, turned 90 degrees about the y axis.
			Assert.Equal(623, TowerPool.GetInstance[2].TowerID);
			Assert.Contains("[TowerAngle] CreateMovie(\"TowerAngle.swf\")", game.Screen);

			game.Do("call TowerAngle onEastClicked", "call TowerAngle onOKClicked");
			TowerBase beam = TowerPool.GetInstance[2];
			Assert.Equal(624, beam.TowerID);
			Assert.Equal(90f, beam.transform.rotation.eulerAngles.y, 2);
			// The four builds cost 150, 180, 270 and 390, which is 990 in all.
			Assert.Equal(2000 - 150 - 180 - 270 - 390, game.Context.gameData.Money);
			Assert.Contains("[TowerAngle] DestroyMovie()", game.Screen);
		}
	}
	[Fact]
	public void AGroundUnitFiresAtATowerItMeetsUntilItFallsThenWalksOn()
	{
		using (GameSession game = new GameSession())
		{
			StartStage(game, 1);
			// An anti-air tower at the path's start: it does not fire at the ground unit that comes.
			TowerBase tower = GameAssetManagers.GetInstance.towerConstructionManager.BuildTower(0, 511, 0f);
			// With 5 HP, the unit's shots can destroy the tower within the test's waits.
			tower.HP = 5f;
			// By 11 seconds the unit has reached the tower and stopped, and one more second shows
			// it has not moved.
			game.Do("wait 11");
			UnitBase unit = Assert.Single(game.Units());
			Vector3 stopped = unit.transform.position;
			game.Do("wait 1");
			Assert.Equal(stopped, unit.transform.position);

			// Its shots take about four seconds to cross its range.
			game.Do("wait 6");
			// Once the tower falls, its base slot is null and the unit moves on.
			Assert.Null(TowerPool.GetInstance[0]);
			Assert.NotEqual(stopped, unit.transform.position);
		}
	}
}
