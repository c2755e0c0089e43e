using System.IO;
using System.Linq;
using Xunit;

public class ServiceTests
{
	[Fact]
	public void TitleTapSignsInAsGuestAndRegistersWithGms()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			game.ToMainMenu();
			GameData data = game.Context.gameData;
			string guest = data.GuestID;
			// The guest ID is set (not "0") and serves as the user ID while no member is signed
			// in.
			Assert.NotEqual("0", guest);
			Assert.Equal(guest, data.UserID);
			Assert.Single(game.Lines("MainMenu", "welcome.SetText(\"Welcome! vid_" + guest + "\")"));
			Assert.Single(game.Screen, l => l == "scene TowerFactory");

			// SYSTEM holds the guest ID, and the guest's UserData file holds the user number the
			// server gave it.
			string system = Cryptography.Decrypt(File.ReadAllText(Path.Combine(game.DataDir, "SYSTEM")));
			Assert.Contains("GUESTID," + guest + "\n", system);
			int userNo = game.Gms.GetUserNo(guest);
			Assert.True(userNo > 0);
			string user = Cryptography.Decrypt(File.ReadAllText(Path.Combine(game.DataDir, "UserData" + guest)));
			Assert.Contains("USERNO," + userNo + "\n", user);

			// No member has signed in on this device: auto-login fails.
			int failed = 0;
			// Only the failure callback is given, and it runs after a wait, once.
			GalrarexWrapper.AutoLogin(null, () => failed++);
			game.Do("wait 1");
			Assert.Equal(1, failed);
		}
	}

	[Fact]
	public void ServerNoticeShowsAtTheTitle()
	{
		using (GameSession game = new GameSession())
		{
			// Because it is added before Start, the notice shows as soon as the title animation
			// ends, before any tap.
			game.Gms.AddNotice("Maintenance tonight", "2026-12-14");
			game.Start();
			game.Do("call LogoIntro EndFrameLogoIntro", "call Opening EndFrameOpening", "call Title OnEndTitleAni flashValue");
			Assert.Single(game.Lines("CheckButton", "boxTEXT.SetText(\"Maintenance tonight\")"));
		}
	}

	[Fact]
	public void ServerGiftShowsOnTheMainMenuAndPaysOnce()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			game.ToMainMenu();
			game.Do("call CheckButton OnOK_exitClicked");
			// The gift is added after the first-play gift is taken. Escape back to the title and a
			// tap show it, and 500 + 300 gives 800.
			game.Gms.AddGift("Winter event", 300);

			game.Do("key Escape", "call Title OnEndTitleAni flashValue", "call Title OnScreen", "wait 2");
			Assert.Single(game.Lines("CheckButton", "boxTEXT.SetText(\"Winter event"));
			game.Do("call CheckButton OnOK_exitClicked");
			Assert.Equal(800, game.Context.gameData.GetUserCrystal);

			game.Do("key Escape", "call Title OnEndTitleAni flashValue", "call Title OnScreen", "wait 2");
			// Screen still holds the first popup, so Single means the second visit showed none and
			// paid nothing.
			Assert.Single(game.Lines("CheckButton", "boxTEXT.SetText(\"Winter event"));
			Assert.Equal(800, game.Context.gameData.GetUserCrystal);
		}
	}

	[Fact]
	public void CloudSaveThenCloudLoadFromOptionsBringsTheSaveBack()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			game.ToMainMenu();
			int loggedIn = 0;
			// Only successful logins count: the wrong password leaves the hub logged out.
			GalrarexWrapper.SetLoginCallback(() => loggedIn++, null);
			game.Do("call CheckButton OnOK_exitClicked", "call MainMenu Main_Option_Clicked", "call Option On_GalrarexHub_Clicked",
				"hub join bob secret", "hub login bob wrong");
			Assert.False(GalrarexWrapper.IsLoggedIn);
			game.Do("hub login bob secret");
			Assert.True(GalrarexWrapper.IsLoggedIn);
			Assert.Equal(1, loggedIn);
			Assert.Equal(500, game.Context.gameData.GetUserCrystal);

			game.Do("call Option OnSAVE", "call Option OnNo_exitClicked");
			Assert.EndsWith("Save_PopUP.visible = false", game.Screen.Last(l => l.Contains("Save_PopUP.visible")));
			game.Do("call Option OnSAVE", "call Option OnYes_exitClicked");
			Assert.Single(game.Lines("Option", "Save_TEXT.SetText(\"" + game.Context.localizedStringData.GetString(2801)));
			Assert.Equal(0, game.Context.gameData.GetUserCrystal);

			// Load with Yes brings the cloud copy back and restores 500 crystals.
			game.Do("call Option OnYes_exitClicked", "call Option OnLOAD", "call Option OnYes_exitClicked");
			Assert.Single(game.Lines("Option", "Save_TEXT.SetText(\"" + game.Context.localizedStringData.GetString(2803)));
			Assert.Equal(500, game.Context.gameData.GetUserCrystal);

			// bob's session on the hub: auto-login succeeds.
			GalrarexWrapper.AutoLogin(() => loggedIn++, null);
			game.Do("wait 1");
			Assert.Equal(2, loggedIn);
		}
	}
}
