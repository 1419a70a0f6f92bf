/*
 * Tests the level select screen with command scripts that Then starts from Play.ToLevelSelect, on
 * a save seeded with Set. Dumps are checked line by line for totals, locks, fuel bars and popups,
 * and "scene loaded:" lines show where a press led. Some tests run a second script on the same
 * Play, or on a fresh one, to see what was saved.
 */
using System.Linq;
using Xunit;

public class LevelSelect
{
	// A player past the first level.
	static Play Player() { return Play.Started().Set("IS_FIRST_TRY", 0).Set("IS_FRESH _GAME", 0).Set("SCORE_1", 100); }
	static string[] Then(params string[] more) { return Play.ToLevelSelect.Concat(more).ToArray(); }

	[Fact]
	public void ShowsTotalsRowsLocksAndTheInterstitialOnlyWhenNotFromTheTitle()
	{
		using Play play = Player().Set("GAME_TOTAL_STARS", 12).Set("CURRENT_FUEL_LEVEL", 18).Set("SCORE_3", 70).Set("STARS_3", 2);
		string output = play.Run(Then("screen"));
		// Arriving from the title shows no interstitial; returning from a level's car select does,
		// as the last assertion checks.
		Assert.DoesNotContain("ad shown: interstitial", output);
		Assert.StartsWith("StarsCounter/StarsTotal \"012/500\"", Play.Shown(output, "StarsCounter/StarsTotal"));
		Assert.StartsWith("AllLevelIcons/RowStars_1 \"Unlocked\"", Play.Shown(output, "AllLevelIcons/RowStars_1"));
		// Row 2 needs 20 stars; 20 - 12 = 8 still to go.
		Assert.StartsWith("AllLevelIcons/RowStars_2 \"20 stars required, 8 more to go\"", Play.Shown(output, "AllLevelIcons/RowStars_2"));
		Assert.NotNull(Play.Shown(output, "AllLevelIcons/RowUnlock_2"));
		Assert.Null(Play.Shown(output, "AllLevelIcons/RowUnlock_3"));
		Assert.Equal(18, Play.Screen(output).Count(l => l.StartsWith("FuelMeter/FuelBar_")));
		Assert.StartsWith("LevelSelectScreen/FuelTimer \"4:5", Play.Shown(output, "LevelSelectScreen/FuelTimer"));
		Assert.NotNull(Play.Shown(output, "LevelSelectScreen/PrecisionLock"));
		Assert.StartsWith("Level_3/Score \"70\"", Play.Shown(output, "Level_3/Score"));
		Assert.Equal(2, Play.Screen(output).Count(l => l.StartsWith("Level_3/Star_")));
		Assert.StartsWith("Level_7/BG [Level_Bus]", Play.Shown(output, "Level_7/BG"));
		Assert.NotNull(Play.Shown(output, "Level_7/Lock"));
		Assert.Null(Play.Shown(output, "Level_4/Lock"));
		Assert.Contains("ad shown: interstitial", play.Run(Then("tap Level_1", "wait 6", "press MainCamera CarSelectButtonPressed BackToLevelSelect", "wait 1")));
	}

	[Fact]
	public void FirstWinPlaysTheUnlockAnimationsAndOpensLevelsTwoAndThree()
	{
		using Play play = Play.Started().Set("IS_FUEL_TUTORIAL_SHOWN", 1);
		// A fresh save goes from the title's Next to a level; after parking and Back, the dump 2.2
		// seconds in still shows levels 1 and 2 locked, and the one 4 seconds later shows levels 1
		// to 3 open.
		string output = play.Run(new[] { "wait 6", "press TitleScreen ButtonActions Next", "wait 4" }.Concat(Play.Drive).Concat(Play.Park(2.55)).Concat(new[] { "press HUD ButtonActions Back", "wait 2.2", "screen", "wait 4", "screen", "tap Level_2", "wait 6" }).ToArray());
		// The text before the last dump holds only the earlier one.
		string during = output.Substring(0, output.LastIndexOf("screen:"));
		Assert.NotNull(Play.Shown(during, "Level_1/Lock"));
		Assert.NotNull(Play.Shown(during, "Level_2/Lock"));
		Assert.Null(Play.Shown(output, "Level_1/Lock"));
		Assert.Null(Play.Shown(output, "Level_2/Lock"));
		Assert.Null(Play.Shown(output, "Level_3/Lock"));
		Assert.Contains("analytics: view Level Number 2", output);
	}

	[Fact]
	public void TabsShowTheirStarTotalsAndAreRemembered()
	{
		using Play play = Player().Set("GAME_TOTAL_STARS_PRECISION", 9);
		// The precision tab and its 9 of 150 are still chosen after going to the title and back.
		string output = play.Run(Then("press NormalLevelCheck LoadThisTab PrecisionSelect", "wait 1", "screen", "key escape", "wait 5", "press TitleScreen ButtonActions Next", "wait 5", "screen"));
		Assert.StartsWith("StarsCounter/StarsTotal \"009/150\"", Play.Shown(output.Substring(0, output.LastIndexOf("screen:")), "StarsCounter/StarsTotal"));
		Assert.StartsWith("StarsCounter/StarsTotal \"009/150\"", Play.Shown(output, "StarsCounter/StarsTotal"));
		Assert.StartsWith("NormalLevelCheck/PrecisionTab [Btn_Car2]", Play.Shown(output, "NormalLevelCheck/PrecisionTab"));
	}

	[Fact]
	public void AnOpenLevelLoadsWithItsModeUnlessTheTankIsEmpty()
	{
		using Play play = Player();
		string output = play.Run(Then("tap Level_3", "wait 6", "screen"));
		Assert.StartsWith("BottomStrip/UP_CarName [Btn_CarName] \"Razor Load XL\"", Play.Shown(output, "BottomStrip/UP_CarName"));
		play.Set("CURRENT_FUEL_LEVEL", 0);
		// An empty tank shows the no-fuel popup and loads no level.
		output = play.Run(Then("tap Level_1", "wait 2", "screen"));
		Assert.NotNull(Play.Shown(output, "LevelSelectScreen/NoFuelPopup"));
		Assert.DoesNotContain("scene loaded: Level", output);
		using Play fresh = Play.Started().Set("IS_FIRST_TRY", 0);
		// Without SCORE_1, Level_2 is not expected to load.
		Assert.DoesNotContain("scene loaded: Level", fresh.Run(Then("tap Level_2", "wait 6")));
	}

	[Fact]
	public void LockedLevelsAskForStarsOrOfferTheOneVideoUnlock()
	{
		using Play play = Player();
		// Level_5 shows the not-enough-stars popup and Level_4 the video offer; after the video
		// Level_4 opens, and the next visit shows Level_5 with a video button.
		string output = play.Run(Then("tap Level_5", "screen", "press LevelSelectScreen ButtonActions CloseNotEnoughStars", "tap Level_4", "screen", "press LevelSelectScreen ButtonActions WatchVideoToUnlockLevel", "wait 6"));
		Assert.NotNull(Play.Shown(output.Substring(0, output.IndexOf("tap Level_4")), "LevelSelectScreen/NotEnoughStarsPopup"));
		Assert.NotNull(Play.Shown(output, "LevelSelectScreen/WatchVideoPopup"));
		Assert.Contains("message: Congrats!!! - You unlocked this level", output);
		Assert.Contains("analytics: view Level Number 4", output);
		string next = play.Run(Then("screen"));
		Assert.Null(Play.Shown(next, "Level_4/Lock"));
		Assert.NotNull(Play.Shown(next, "Level_5/VideoButton"));
	}

	[Fact]
	public void ALockedPrecisionLevelPlaysOnlyOnceAfterItsVideo()
	{
		using Play play = Player();
		// Precision_5 is played after its video; after parking, Retry goes to the level select
		// instead of reloading the level.
		string output = play.Run(Then("press NormalLevelCheck LoadThisTab PrecisionSelect", "wait 1", "tap Precision_5", "press LevelSelectScreen ButtonActions WatchVideoForLevelUnlock", "wait 6", "press MainCamera CloseVideoAdPanel").Concat(Play.Drive).Concat(Play.Park(2.55)).Concat(new[] { "press HUD ButtonActions Retry", "wait 2" }).ToArray());
		Assert.DoesNotContain("error", output);
		Assert.Contains("analytics: view Level Number 5", output);
		Assert.EndsWith("scene loaded: 3_LevelSelectScreen", output.Split('\n').Last(l => l.StartsWith("scene loaded: ")));
	}

	[Fact]
	public void AVideoGivesTwoFuelSlotsUpToTwenty()
	{
		using Play play = Player().Set("CURRENT_FUEL_LEVEL", 17);
		// 17 + 2 = 19, then a second video gives 20 rather than 21.
		string output = play.Run(Then("press LevelSelectScreen ButtonActions ShowVideoAd", "wait 0.1", "press LevelSelectScreen ButtonActions ShowVideoAd", "wait 0.1", "screen"));
		Assert.Contains("message: Congrats!!! - You got 2 fuel pack", output);
		Assert.Equal(20, Play.Screen(output).Count(l => l.StartsWith("FuelMeter/FuelBar_")));
	}

	[Fact]
	public void TheTimerFillsASlotAtZeroAndStartsAgain()
	{
		using Play play = Player().Set("CURRENT_FUEL_LEVEL", 5).Set("TIME_TILL_NEXT_FUEL_FILL", -295);
		// After one second a sixth bar shows and the timer reads 4:5 again.
		string output = play.Run(Then("wait 1", "screen"));
		Assert.Equal(6, Play.Screen(output).Count(l => l.StartsWith("FuelMeter/FuelBar_")));
		Assert.StartsWith("LevelSelectScreen/FuelTimer \"4:5", Play.Shown(output, "LevelSelectScreen/FuelTimer"));
	}

	[Fact]
	public void ARowUnlocksWithCoinsOrShowsTheNotEnoughCoinsPopup()
	{
		using Play play = Player().Set("GAME_TOTAL_COINS", 1500);
		// Unlocking row 1 for 1000 of 1500 coins leaves 500, too few for row 2, which shows the
		// popup.
		string output = play.Run(Then("press LevelSelectScreen UnlockRowLevel 01-1000", "screen", "press LevelSelectScreen YesUnlockLevel", "wait 6", "screen", "press LevelSelectScreen UnlockRowLevel 02-1000", "press LevelSelectScreen YesUnlockLevel", "screen"));
		Assert.Contains("\"Unlock these levels for 1000 coins?\"", output);
		Assert.Contains("LevelSelectScreen/CoinsTotal \"500\"", output);
		Assert.Contains("AllLevelIcons/RowStars_1 \"Unlocked\"", output);
		Assert.NotNull(Play.Shown(output, "LevelSelectScreen/NotEnoughCoinsPopup"));
	}

	[Fact]
	public void TheStoreButtonAndEscapeLeaveInOrder()
	{
		using Play play = Player();
		Assert.Contains("analytics: view Store Scene", play.Run(Then("press LevelSelectScreen ButtonActions GoToStore", "wait 6")));
		// The first escape closes the popup from tapping Level_9, and the second goes to the
		// title.
		string output = play.Run(Then("press LevelSelectScreen ButtonActions UnlockPrecision", "tap Level_9", "key escape", "screen", "key escape", "wait 5"));
		Assert.Null(Play.Shown(output, "LevelSelectScreen/NotEnoughStarsPopup"));
		Assert.Contains("scene loaded: 2_TitleScreen", output);
	}
}
