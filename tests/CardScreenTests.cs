/*
 * Drives the card screen (the SpecialUpgrade movie) through a GameSession: buying packages,
 * keeping or selling the card a package gives, equipping into and freeing slots, buying a slot,
 * combining two cards, selling from the inventory, the detour to the crystal shop, and what a
 * restart restores. ToCardScreen puts the cards straight into the pocket's inventory before the
 * screen opens, so the screen draws them as it would loaded cards. Each test then sends "call"
 * commands to the movies' callbacks and compares the lines in game.Screen with the pocket's
 * inventory, its slots and the crystal balance. Every balance is traced from the first-play 500
 * crystals.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class CardScreenTests
{
	/// <summary>
	/// From the start to the card screen with the first-play crystals (500), the given cards in the
	/// pocket as a saved game would hold them, and the shop tutorial closed.
	/// </summary>
	private static void ToCardScreen(GameSession game, params CardBase[] cards)
	{
		game.StartAtMainMenu();
		foreach (CardBase card in cards)
			game.Context.gameData.GetPocket.GetCardInventory.AddCard(card);
		// Tutorial_okBTN closes the shop tutorial that the first visit opens, so later clicks
		// reach the screen itself.
		game.Do("call MainMenu Main_Upgrade_Clicked", "call SpecialUpgrade Tutorial_okBTN");
	}

	private static TowerCard Tower(int level, int towerID)
	{
		TowerCard card = new TowerCard(level, towerID, TowerCardType.IncreasePower);
		// Sets the sale price from CardGenerator.sellPrices by level, as a generated card would
		// have it; the selling tests read their expected credit from this value.
		card.sellPrice = CardGenerator.sellPrices[level];
		return card;
	}

	private static CardInventory Inventory(GameSession game)
	{
		return game.Context.gameData.GetPocket.GetCardInventory;
	}

	/// <summary>
	/// On the equip tab: taps the inventory card, then the info popup's equip button.
	/// </summary>
	private static void Equip(GameSession game, CardBase card)
	{
		// The first argument of btn_FrontCard_clicked names the board the card is tapped on; this
		// file uses 2 on the equip tab, 3 with a slot index, 4 in the factory and 7 on the sell
		// tab.
		game.Do("call SpecialUpgrade btn_FrontCard_clicked 2 " + card.cardID, "call SpecialUpgrade equipInforBTN_clicked");
	}

	/// <summary>
	/// Buys the package and returns the id that the face-down card tells Flash.
	/// </summary>
	private static uint BuyPackage(GameSession game, int goodsId)
	{
		// popget_cardFactory confirms the purchase that btn_PackageCard_clicked started.
		game.Do("call SpecialUpgrade btn_PackageCard_clicked " + goodsId, "call SpecialUpgrade popget_cardFactory");
		string line = game.Lines("SpecialUpgrade", "BackfaceCardinst.Invoke(\"SetCardIndex\"").Last();
		// Takes the digits just before the closing parenthesis at the end of the last SetCardIndex
		// line; for a line ending ", 5)" the id is 5.
		return uint.Parse(Regex.Match(line, @"(\d+)\)$").Groups[1].Value);
	}

	[Fact]
	public void OpeningTheCardScreenShowsThePackagesAndTheBalance()
	{
		using (GameSession game = new GameSession())
		{
			ToCardScreen(game);
			Assert.Contains("[SpecialUpgrade] flashValue.totoalcrystal.totoalcrystal_t.SetText(\"500\")", game.Screen);
			// The last space-separated field of each package's SetCardIndex line is its goods id
			// with the closing parenthesis still attached, hence "1001)".
			Assert.Equal(new[] { "1001)", "1002)", "1003)" }, game.Lines("SpecialUpgrade", "emptypoint_shopbase.package").Where(l => l.Contains("SetCardIndex")).Select(l => l.Split(' ').Last()));
			Assert.Contains("[SpecialUpgrade] flashValue.card_shop1.backgruond_mc.emptypoint_shopbase.package3.price_t.SetText(\"300\")", game.Screen);
			// Frame 2 lands on slotpoint4, the slot just past the three open ones; after a fourth
			// slot is bought, the same frame moves to slotpoint5.
			Assert.Contains("[SpecialUpgrade] flashValue.card_equip1.slotpoint4.GotoAndStop(2)", game.Screen);
		}
	}

	[Fact]
	public void BoughtCardIsTurnedAndKept()
	{
		using (GameSession game = new GameSession())
		{
			ToCardScreen(game);
			uint id = BuyPackage(game, 1001);
			// Package 1001 costs 50: 500 - 50 = 450.
			Assert.Equal(450, game.Context.gameData.GetUserCrystal);
			CardBase card = Assert.Single(Inventory(game).GetCards());
			Assert.Equal(id, card.cardID);

			game.Do("call SpecialUpgrade OnClicked_BackfaceCard " + id);
			// The info popup shows the card's ToString, with its newlines escaped as \n for the
			// Flash text.
			Assert.Contains("[SpecialUpgrade] flashValue.card_shop1.backgruond_mc.emptyfrontcardbase.equipInfor_pop.equipInfor_t.SetText(\"" + card.ToString().Replace("\n", "\\n") + "\")", game.Screen);
			Assert.Single(game.Lines("SpecialUpgrade", "emptyfrontcardbase.FrontfaceCardinst.Invoke(\"SetCardInfo\", 0, 1, " + card.GetCardTypeNumber() + ", " + card.CardLevel + ")"));

			// Keeping the card charges nothing more, and the inventory holds the very object that
			// the purchase made.
			game.Do("call SpecialUpgrade OnCardGetClicked");
			Assert.Equal("[SpecialUpgrade] flashValue.card_shop1.backgruond_mc.emptypoint_shopbase.visible = true", game.Lines("SpecialUpgrade", "emptypoint_shopbase.visible").Last());
			Assert.Same(card, Assert.Single(Inventory(game).GetCards()));
			Assert.Equal(450, game.Context.gameData.GetUserCrystal);
		}
	}

	[Fact]
	public void SellingTheBoughtCardCreditsItsPriceInstead()
	{
		using (GameSession game = new GameSession())
		{
			ToCardScreen(game);
			// Package 1003 costs 300 (its price_t), which leaves 200; the sale adds the card's
			// price on top of that.
			uint id = BuyPackage(game, 1003);
			int price = Inventory(game).GetCard(0).sellPrice;
			game.Do("call SpecialUpgrade OnClicked_BackfaceCard " + id, "call SpecialUpgrade OnCardSellClicked");
			// The confirmation text puts the price after two blank lines, written as escaped \n in
			// the Flash call.
			Assert.Contains("[CheckButton] flashValue1.boxTEXT.SetText(\"Sell this card?\\n\\nSale price\\n" + price + "\")", game.Screen);

			game.Do("call CheckButton OnYes_exitClicked");
			Assert.Empty(Inventory(game).GetCards());
			Assert.Equal(200 + price, game.Context.gameData.GetUserCrystal);
			Assert.Equal("[SpecialUpgrade] flashValue.totoalcrystal.totoalcrystal_t.SetText(\"" + (200 + price) + "\")", game.Lines("SpecialUpgrade", "totoalcrystal_t").Last());
		}
	}

	[Fact]
	public void EquippingFillsTheFirstFreeSlotAndUnequippingFreesIt()
	{
		using (GameSession game = new GameSession())
		{
			TowerCard first = Tower(1, 111), second = Tower(2, 211);
			ToCardScreen(game, first, second);
			game.Do("call SpecialUpgrade btnequip_clicked");
			Equip(game, first);
			Equip(game, second);
			CardSlot slot = game.Context.gameData.GetPocket.GetCardSlot;
			Assert.Same(first, slot.GetCardFromSlot(0));
			Assert.Same(second, slot.GetCardFromSlot(1));
			// The second card, of level 2, is drawn in slotpoint2, and its level is the last
			// argument of SetCardInfo.
			Assert.Single(game.Lines("SpecialUpgrade", "slotpoint2.ViewSlotCardinst.Invoke(\"SetCardInfo\", 1, 3, 4, 2)"));

			// "3 0" taps the card in slot 0, and the info button then unequips it.
			game.Do("call SpecialUpgrade btn_FrontCard_clicked 3 0", "call SpecialUpgrade equipInforBTN_clicked");
			Assert.True(slot.IsSlotEmpty(0));
			Assert.False(first.IsCardEquip);
			Assert.Contains("[SpecialUpgrade] flashValue.card_equip1.slotpoint1.ViewSlotCardinst.RemoveMovieAS3(flashValue.card_equip1.slotpoint1.ViewSlotCardinst)", game.Screen);

			// The freed slot is the first free one again; the same card cannot be equipped twice.
			Equip(game, first);
			Equip(game, first);
			Assert.Same(first, slot.GetCardFromSlot(0));
			// The second equip of the same card is refused, so the slots still hold two cards:
			// first in slot 0 and second in slot 1.
			Assert.Equal(2, slot.GetCards().Length);
		}
	}

	[Fact]
	public void BuyingASlotTakesItsCostAndOpensIt()
	{
		using (GameSession game = new GameSession())
		{
			TowerCard[] cards = { Tower(1, 111), Tower(1, 211), Tower(1, 311), Tower(1, 411) };
			ToCardScreen(game, cards);
			game.Do("call SpecialUpgrade btnequip_clicked");
			foreach (TowerCard card in cards)
				Equip(game, card);
			// Three slots are open; the fourth is locked.
			Assert.False(cards[3].IsCardEquip);

			// Slot 4 costs 20 crystals (500 - 20 = 480), and the viewer's static openedSlotCnt
			// goes from 3 to 4.
			game.Do("call SpecialUpgrade OnClickUnlockReadySlot 4");
			Assert.Contains("[IngameEYE] flashValue.crystal_cost.SetText(\"20\")", game.Screen);
			game.Do("call IngameEYE OnYes_eyeClicked");
			Assert.Equal(480, game.Context.gameData.GetUserCrystal);
			Assert.Equal(4, CardEquipSlotViewer.openedSlotCnt);
			Assert.Contains("[SpecialUpgrade] flashValue.card_equip1.slotpoint5.GotoAndStop(2)", game.Screen);

			Equip(game, cards[3]);
			Assert.Same(cards[3], game.Context.gameData.GetPocket.GetCardSlot.GetCardFromSlot(3));
		}
	}

	[Fact]
	public void SlotWithTooFewCrystalsStaysLocked()
	{
		using (GameSession game = new GameSession())
		{
			ToCardScreen(game);
			// Spending 490 leaves 10, below the slot's price of 20.
			game.Context.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_PURCHASE, -490);
			game.Do("call SpecialUpgrade btnequip_clicked", "call SpecialUpgrade OnClickUnlockReadySlot 4", "call IngameEYE OnYes_eyeClicked");
			Assert.Contains("[IngameEYE] flashValue.inputTEXT.SetText(\"Not enough crystals.\")", game.Screen);
			Assert.Equal(10, game.Context.gameData.GetUserCrystal);
			// The refused purchase leaves both the balance and the open-slot count unchanged.
			Assert.Equal(3, CardEquipSlotViewer.openedSlotCnt);
		}
	}

	[Fact]
	public void CombiningTwoCardsFollowsTheGeneratorsRule()
	{
		using (GameSession game = new GameSession())
		{
			// The two equipped cards stay out of the combination; only main and sub are consumed.
			TowerCard main = Tower(1, 111), sub = Tower(1, 211), equipped = Tower(1, 311), equippedHigher = Tower(2, 411);
			ToCardScreen(game, main, sub, equipped, equippedHigher);
			// Two of the four cards are equipped, one above the main card's level: the other two still make a pair.
			game.Do("call SpecialUpgrade btnequip_clicked");
			Equip(game, equipped);
			Equip(game, equippedHigher);
			game.Do("call SpecialUpgrade btnfactory_clicked", "call SpecialUpgrade maintap_clicked", "call SpecialUpgrade btn_FrontCard_clicked 4 " + main.cardID);
			// The cancel of the sub slot, still empty, takes nothing out.
			game.Do("call SpecialUpgrade subXBtn_clicked");
			game.Do("call SpecialUpgrade onSubTap_clicked", "call SpecialUpgrade btn_FrontCard_clicked 4 " + sub.cardID);
			// After the compound button, the test calls the two callbacks that the movie's
			// animations would call.
			game.Do("call SpecialUpgrade btn_cardcompound_clicked", "call SpecialUpgrade DeleteSlotCardsCallback", "call SpecialUpgrade card_successANICallback");

			// Level 1 with level 1: either a level 2 clone of the main card or the main card unchanged.
			TowerCard result = (TowerCard)Inventory(game).GetCards().Except(new[] { equipped, equippedHigher }).Single();
			Assert.Equal(111, result.TowerID);
			Assert.NotEqual(main.cardID, result.cardID);
			// The success animation plays only when the result went up to level 2; otherwise the
			// failure one plays.
			Assert.Single(game.Lines("SpecialUpgrade", result.CardLevel == 2 ? "SuccessANI.GotoAndPlay(1)" : "FailedANI.GotoAndPlay(1)"));
			Assert.InRange(result.CardLevel, 1, 2);

			game.Do("call SpecialUpgrade successANICallback", "call SpecialUpgrade OnCardGetClicked");
			// After the card is taken, the result is drawn once with its new id and its level.
			Assert.Single(game.Lines("SpecialUpgrade", "Invoke(\"SetCardInfo\", " + result.cardID + ", 4, 3, " + result.CardLevel + ")"));
		}
	}

	[Fact]
	public void FortifiedPackagesHoldTheCardsAskedFor()
	{
		// Pairs of level 1 and 2 cards meet from the second pass on.
		for (int maxLevel = 2; maxLevel <= 5; maxLevel++)
		{
			// Both CardGenerator and CardSystemManager must give exactly the five cards asked for,
			// at each maximum level from 2 to 5.
			Assert.Equal(5, CardGenerator.CreateForifiedPackage(maxLevel, 5).Length);
			Assert.Equal(5, CardSystemManager.GetInstance.CreateForifiedPackage(maxLevel, 5).Length);
		}
	}

	[Fact]
	public void EquippedCoreShieldAndEtherCardsStrengthenTheCoreInBattle()
	{
		using (GameSession game = new GameSession())
		{
			// The reward cards of stages 3 and 6: "Core Shield +100" and "Ether Count +1" on stage 1's 120% and 3 ethers.
			CardBase shieldCard = CardGenerator.CreateCard(CardType.CoreShield, 1), etherCard = CardGenerator.CreateCard(CardType.Ether, 1);
			ToCardScreen(game, shieldCard, etherCard);
			game.Do("call SpecialUpgrade btnequip_clicked");
			Equip(game, shieldCard);
			Equip(game, etherCard);
			game.Do("call SpecialUpgrade btnarrow_clicked");
			game.OpenStageSelect();
			game.StartStage(1);
			Assert.Contains("[InGameHUD] hell2.SetText(\"140%\")", game.Screen);
			Assert.Contains("[InGameHUD] flashValue.attackCount.SetText(\"4\")", game.Screen);

			// The card's 100 on top of the map's 100: a hit of 150 leaves the hp whole and 50 of the shield.
			CoreBase core = CorePool.GetInstance.GetMainCoreList()[0];
			DamageProperty hit = new DamageProperty();
			hit.Damage = 150f;
			core.ApplyDamage(hit);
			Assert.Equal(new float[] { 50f, 200f }, new float[] { core.Shield, core.hp });
		}
	}

	[Fact]
	public void SellingFromTheInventoryCreditsThePrice()
	{
		using (GameSession game = new GameSession())
		{
			TowerCard kept = Tower(1, 111), sold = Tower(4, 211);
			ToCardScreen(game, kept, sold);
			game.Do("call SpecialUpgrade cardsell_clicked", "call SpecialUpgrade btn_FrontCard_clicked 7 " + sold.cardID);
			// A level-4 card sells for 180, so the balance becomes 500 + 180 = 680.
			Assert.Contains("[SpecialUpgrade] flashValue.card_sell1.sellcrystal.sellcrystal_t.SetText(\"180\")", game.Screen);

			game.Do("call SpecialUpgrade btnsell2_clicked", "call CheckButton OnYes_exitClicked");
			Assert.Same(kept, Assert.Single(Inventory(game).GetCards()));
			Assert.Equal(680, game.Context.gameData.GetUserCrystal);
		}
	}

	[Fact]
	public void EquippedCardCannotBeSoldOrCombined()
	{
		using (GameSession game = new GameSession())
		{
			TowerCard equipped = Tower(1, 111);
			ToCardScreen(game, equipped, Tower(1, 211));
			game.Do("call SpecialUpgrade btnequip_clicked");
			Equip(game, equipped);
			game.Do("call SpecialUpgrade cardsell_clicked", "call SpecialUpgrade btn_FrontCard_clicked 7 " + equipped.cardID, "call SpecialUpgrade btnsell2_clicked");
			// No confirmation appears for an equipped card, and the inventory board marks it as
			// not selectable, which also keeps it out of a combination.
			Assert.Empty(game.Lines("CheckButton", "Sell this card?"));
			Assert.False(Clip_InvenCardBasePlate.IsCardSelectable(equipped.cardID));
		}
	}

	[Fact]
	public void FullInventoryRefusesThePurchaseWithoutCharging()
	{
		using (GameSession game = new GameSession())
		{
			// Fills the inventory to CardConsts.MAX_INVENTORYSLOT, at which point a direct AddCard
			// returns -1.
			ToCardScreen(game, Enumerable.Range(0, CardConsts.MAX_INVENTORYSLOT).Select(i => (CardBase)Tower(1, 111)).ToArray());
			Assert.Equal(-1, Inventory(game).AddCard(Tower(1, 111)));
			game.Do("call SpecialUpgrade btn_PackageCard_clicked 1001", "call SpecialUpgrade popget_cardFactory");
			Assert.Contains("[SpecialUpgrade] flashValue.getinformation_txt.SetText(\"Your card inventory is full.\")", game.Screen);
			// The purchase is refused before any charge: the balance stays 500 and the count stays
			// at the maximum.
			Assert.Equal(500, game.Context.gameData.GetUserCrystal);
			Assert.Equal(CardConsts.MAX_INVENTORYSLOT, Inventory(game).Count);
		}
	}

	[Fact]
	public void TooFewCrystalsOfferTheShopWhichReturnsHere()
	{
		using (GameSession game = new GameSession())
		{
			ToCardScreen(game);
			BuyPackage(game, 1003);
			game.Do("call SpecialUpgrade OnClicked_BackfaceCard " + Inventory(game).GetCard(0).cardID, "call SpecialUpgrade OnCardGetClicked");
			game.Do("call SpecialUpgrade btn_PackageCard_clicked 1003", "call SpecialUpgrade popget_cardFactory");
			// The first 1003 left 200, short of the second's 300, so nothing is charged and the
			// shop is offered instead.
			Assert.Equal(200, game.Context.gameData.GetUserCrystal);
			Assert.Contains("[CheckButton] flashValue1.boxTEXT.SetText(\"Not enough crystals. Go to the Crystal Shop?\")", game.Screen);

			// Yes closes the card screen's movie and opens the crystal shop's.
			game.Do("call CheckButton OnYes_exitClicked");
			Assert.Contains("[SpecialUpgrade] DestroyMovie()", game.Screen);
			Assert.Contains("[CrystalShop] CreateMovie(\"CrystalShop.swf\")", game.Screen);

			game.Do("key Escape");
			Assert.Contains("[CrystalShop] DestroyMovie()", game.Screen);
			// Escape closes the shop and rebuilds the stack as main menu, then card screen,
			// leaving out any CheckButton movie; the balance is redrawn as 200.
			Assert.Equal(new[] { "MainMenu", "SpecialUpgrade" }, GameHost.GetSFManager().SFMovieList.Select(m => m.MovieName).Where(n => n != "CheckButton"));
			Assert.Equal("[SpecialUpgrade] flashValue.totoalcrystal.totoalcrystal_t.SetText(\"200\")", game.Lines("SpecialUpgrade", "totoalcrystal_t").Last());
		}
	}

	[Fact]
	public void RestartFindsTheSameCardsSlotsAndBalance()
	{
		using (GameSession game = new GameSession())
		{
			TowerCard equipped = Tower(3, 311), kept = Tower(1, 111);
			ToCardScreen(game, equipped, kept);
			game.Do("call SpecialUpgrade btnequip_clicked");
			Equip(game, equipped);
			// Buys slot 4 for 20 crystals and leaves through the arrow button before the restart.
			game.Do("call SpecialUpgrade OnClickUnlockReadySlot 4", "call IngameEYE OnYes_eyeClicked", "call SpecialUpgrade btnarrow_clicked");

			game.Restart();
			game.ToMainMenu();
			Assert.Equal(480, game.Context.gameData.GetUserCrystal);
			Assert.Equal(4, CardEquipSlotViewer.openedSlotCnt);
			CardBase[] cards = Inventory(game).GetCards();
			// The restored inventory keeps its order, levels, tower ids and equipped flags.
			Assert.Equal(new[] { "3 311 True", "1 111 False" }, cards.Select(c => c.CardLevel + " " + ((TowerCard)c).TowerID + " " + c.IsCardEquip));
			// Slot 0 holds the same object as the inventory's first card, not a separate copy.
			Assert.Same(cards[0], game.Context.gameData.GetPocket.GetCardSlot.GetCardFromSlot(0));
		}
	}
}
