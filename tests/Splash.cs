/*
 * Tests the first launch and the promo by starting the player as a child process through Play.Run.
 * Each Play has its own temporary save folder, which lives across its runs and is deleted on
 * Dispose. Play.Set appends saved values between launches, and the assertions read the last
 * "screen" block of a printout. The promo tests run a local PromoServer on a port that was free
 * when they looked it up.
 */
using System.Linq;
using Xunit;

public class Splash
{
	[Fact]
	public void FirstLaunchWritesDefaultsOnceAndTheTitleFollows()
	{
		using Play play = new Play();
		string first = play.Run("wait 6", "screen");
		Assert.Contains("analytics: event Game Started = 1", first);
		Assert.Contains("scene loaded: 2_TitleScreen", first);
		Assert.StartsWith("TitleScreen/Stars \"000/500\"", Play.Shown(first, "TitleScreen/Stars"));
		// On a first launch the fuel meter shows all 20 bars.
		Assert.Equal(20, Play.Screen(first).Count(l => l.StartsWith("FuelMeter/FuelBar_")));
		Assert.StartsWith("TitleScreen/SoundButton [Btn_Sound1]", Play.Shown(first, "TitleScreen/SoundButton"));

		// This is appended after the first launch has written its defaults, so the second launch
		// must show 7 bars. If it showed 20, the defaults would have been written again.
		play.Set("CURRENT_FUEL_LEVEL", 7);
		string second = play.Run("wait 6", "screen");
		// The launch counter goes up by one on each launch, from 1 to 2.
		Assert.Contains("Game Started = 2", second);
		Assert.Equal(7, Play.Screen(second).Count(l => l.StartsWith("FuelMeter/FuelBar_")));
	}

	[Fact]
	public void TheSystemLanguageIsTakenOnFirstLaunch()
	{
		using Play play = new Play { Language = "fr_FR.UTF-8" };
		Assert.StartsWith("CreditsPopup/CreditsText \"Crédits", Play.Shown(play.Run("wait 6", "screen"), "CreditsPopup/CreditsText"));
	}

	[Fact]
	public void ThePromoShowsAfterTwoPlaysAndItsLinkMarksItInstalled()
	{
		int port = Play.FreePort();
		using var server = PromoServer.Start("http://127.0.0.1:" + port + "/");
		using Play play = new Play { PromoUrl = "http://127.0.0.1:" + port + "/promo" };
		Assert.Null(Play.Shown(play.Run("wait 6", "screen"), "TitleScreen/CrossPromoPopup"));
		// This is the second launch. The popup is expected only on the third.
		play.Run("wait 6");
		string third = play.Run("wait 6", "screen", "press TitleScreen OpenCrossLink", "screen");
		Assert.Contains("url opened: market://details?id=com.example.promogame", third);
		Assert.Null(Play.Shown(third, "TitleScreen/CrossPromoPopup"));
		// Shown on the whole printout looks only at the last screen. Cutting the printout at the
		// press checks the screen printed before it, where the popup must still be showing.
		Assert.NotNull(Play.Shown(third.Substring(0, third.IndexOf("OpenCrossLink")), "TitleScreen/CrossPromoPopup"));
		// The link press marked the promo installed, so a fourth launch shows no popup.
		Assert.Null(Play.Shown(play.Run("wait 6", "screen"), "TitleScreen/CrossPromoPopup"));
	}

	[Fact]
	public void ThePromoPanelAtTheLevelSelectInstallsAndCloses()
	{
		int port = Play.FreePort();
		using var server = PromoServer.Start("http://127.0.0.1:" + port + "/");
		using Play play = Play.Started().Set("IS_FIRST_TRY", 0);
		// Started ran with the default PromoUrl, port 1 on the loopback address. The local server
		// is used only from the next run.
		play.PromoUrl = "http://127.0.0.1:" + port + "/promo";
		string output = play.Run(Play.ToLevelSelect.Concat(new[] { "screen", "press LevelSelectScreen CrossPromotionDisplay Close", "screen" }).ToArray());
		// The text before the first mention of CrossPromotionDisplay holds the screen printed
		// before Close. The last screen, checked next, must lack the panel.
		Assert.NotNull(Play.Shown(output.Substring(0, output.IndexOf("CrossPromotionDisplay")), "LevelSelectScreen/CrossPromotionPanel"));
		Assert.Null(Play.Shown(output, "LevelSelectScreen/CrossPromotionPanel"));
		output = play.Run(Play.ToLevelSelect.Concat(new[] { "press LevelSelectScreen CrossPromotionDisplay Install", "screen" }).ToArray());
		Assert.Contains("url opened: market://details?id=com.example.promogame", output);
		// After Install, a later visit to the level select shows no panel.
		Assert.Null(Play.Shown(play.Run(Play.ToLevelSelect.Concat(new[] { "screen" }).ToArray()), "LevelSelectScreen/CrossPromotionPanel"));
	}
}
