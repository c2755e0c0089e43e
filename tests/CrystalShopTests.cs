using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class CrystalShopTests
{
	/// <summary>
	/// The way a player finds the crystal shop with too few crystals: the game installed afresh on a
	/// device that has played before (the GMS server knows the device, so no first-play gift), Start
	/// Game, theme 2, unlock, "not enough crystals", Yes.
	/// </summary>
	private static void ToCrystalShop(GameSession game)
	{
		game.Start();
		game.ToMainMenu();
		game.Do("call CheckButton OnOK_exitClicked");

		// Reinstall: the app's data goes; the server keeps what it knows.
		foreach (string file in Directory.GetFiles(game.DataDir))
		{
			if (Path.GetFileName(file) != "gms-server.json")
				File.Delete(file);
		}
		game.Restart();
		game.ToMainMenu();
		Assert.Equal(0, game.Context.gameData.GetUserCrystal);

		game.Do("call MainMenu Main_StartGame_Clicked", "wait 2",
			"call ThemeStage OnClickRightButton", "call ThemeStage OnStageselectMovieclipMove 2",
			"call IngameEYE OnYes_eyeClicked");
		Assert.Contains("[CheckButton] flashValue1.boxTEXT.SetText(\"Not enough crystals. Go to the Crystal Shop?\")", game.Screen);
		game.Do("call CheckButton OnYes_exitClicked");
		Assert.Contains("[CrystalShop] CreateMovie(\"CrystalShop.swf\")", game.Screen);
	}

	private static List<CrystalShopGoodsCard> Cards()
	{
		CrystalShopBasePlate plate = (CrystalShopBasePlate)UnityEngine.Object.FindObjectOfType(typeof(CrystalShopBasePlate));
		return plate.GetComponentsInChildren<CrystalShopGoodsCard>().ToList();
	}

	[Fact]
	public void PurchaseInTheShopAnswersUnpaidAndKeepsTheBalance()
	{
		using (GameSession game = new GameSession())
		{
			ToCrystalShop(game);
			Assert.Equal(8, game.Lines("CrystalShop", "GoodsPrice_txt.SetText(\"$ ").Count);
			Assert.Contains("[CrystalShop] flashValue.backgruond_mc.emptypoint.CrystalGoodsinst.GoodsPrice_txt.SetText(\"$ 0.99\")", game.Screen);
			int before = game.Context.gameData.GetUserCrystal;

			game.Do("call CrystalShop OnClickedCrystalGoods 1");
			Assert.Contains("[CheckButton] flashValue2.boxTEXT.SetText(\"The purchase could not be completed.\")", game.Screen);
			Assert.Equal(before, game.Context.gameData.GetUserCrystal);

			game.Do("call CheckButton OnOK_exitClicked");
			Assert.Equal("[CrystalShop] flashValue.loadingscreen.visible = false", game.Lines("CrystalShop", "loadingscreen.visible").Last());
			Assert.Equal(before, game.Context.gameData.GetUserCrystal);
		}
	}

	[Fact]
	public void PaidFirstPurchaseRemovesOnlyTheFirstPurchaseCard()
	{
		using (GameSession game = new GameSession())
		{
			ToCrystalShop(game);
			Assert.Equal(8, Cards().Count);

			InAppUnityPlugin.PaysForTest = true;
			try
			{
				game.Do("call CrystalShop OnClickedCrystalGoods 8");
			}
			finally
			{
				InAppUnityPlugin.PaysForTest = false;
			}

			Assert.Equal(1000, game.Context.gameData.GetUserCrystal);
			// The first-purchase card shows frame 4; the seven others stay, lined up again.
			List<CrystalShopGoodsCard> cards = Cards();
			Assert.Equal(7, cards.Count);
			Assert.DoesNotContain(cards, c => c.flashclip.CurrentFrame == 4);
			Assert.Equal(new[] { 1, 2, 3, 5, 6, 7, 1 }, cards.Select(c => c.flashclip.CurrentFrame).ToArray());
			Assert.Equal(new[] { 0f, 220f, 440f, 660f, 880f, 1100f, 1320f }, cards.Select(c => c.position.x).ToArray());
		}
	}
}
