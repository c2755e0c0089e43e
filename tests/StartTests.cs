/*
 * Drives a new session from the logo through the opening movie to the title. Each step is checked
 * against the screen log. The checks also require every scene load to fall after one movie's
 * destruction and before the next movie's creation.
 */
using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void LogoThenOpeningThenTitle()
	{
		using (GameSession game = new GameSession())
		{
			game.Start();
			Assert.Contains("[LogoIntro] CreateMovie(\"LogoIntro.swf\")", game.Screen);

			game.Do("call LogoIntro EndFrameLogoIntro");
			Assert.Contains("[LogoIntro] DestroyMovie()", game.Screen);
			// Ending the logo shows the opening's four text scenes, and each is set to a non-empty
			// string.
			Assert.Equal(4, game.Screen.Count(l => l.StartsWith("[Opening] flashValue.textScene0") && l.Contains(".SetText(\"") && !l.EndsWith("SetText(\"\")")));

			game.Do("call Opening EndFrameOpening");
			Assert.Contains("[Opening] DestroyMovie()", game.Screen);
			Assert.Contains("[Title] flashValue.CallAS3(\"Titlekorea\")", game.Screen);
			Assert.Equal("Title_Scaleform", UnityEngine.Application.loadedLevelName);
			int logo = game.Screen.IndexOf("[LogoIntro] DestroyMovie()");
			int opening = game.Screen.IndexOf("scene Opening_Scaleform");
			int title = game.Screen.IndexOf("scene Title_Scaleform");
			Assert.True(logo < opening && opening < game.Screen.IndexOf("[Opening] CreateMovie(\"Opening.swf\")"));
			Assert.True(game.Screen.IndexOf("[Opening] DestroyMovie()") < title && title < game.Screen.IndexOf("[Title] CreateMovie(\"Title.swf\")"));
		}
	}
}
