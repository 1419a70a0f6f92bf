/*
 * Tests the title screen's buttons and what they keep across launches, by starting the player as a
 * child process through Play. Each run starts with "wait 6" through Then, so the title has
 * appeared before any press. Most tests begin from Play.Started, so values added with Set are
 * kept, and they read the last screen block with Play.Shown. Some run the game twice, to check
 * that a choice made in one launch is still in effect in the next.
 */
using System.Linq;
using Xunit;

public class Title
{
	/// <summary>
	/// Prefixes the wait of six seconds that lets the title appear before the given commands run.
	/// </summary>
	static string[] Then(params string[] more) { return new[] { "wait 6" }.Concat(more).ToArray(); }

	[Fact]
	public void TopGearStaysLockedUntilLevelTenIsScored()
	{
		using Play play = Play.Started().Set("GAME_TOTAL_COINS", 1234);
		string locked = play.Run(Then("screen"));
		Assert.StartsWith("TopGearIcon/TopGearLockText \"Unlock after 10th level\"", Play.Shown(locked, "TopGearIcon/TopGearLockText"));
		Assert.StartsWith("TitleScreen/Coins \"1234\"", Play.Shown(locked, "TitleScreen/Coins"));
		// A saved score for level 10 is enough to unlock Top Gear on the next launch. The lock
		// text then shows as empty.
		play.Set("SCORE_10", 300);
		string open = play.Run(Then("screen"));
		Assert.StartsWith("TitleScreen/TopGearIcon [Topgear_Icon]", Play.Shown(open, "TitleScreen/TopGearIcon"));
		Assert.StartsWith("TopGearIcon/TopGearLockText \"\"", Play.Shown(open, "TopGearIcon/TopGearLockText"));
	}

	[Fact]
	public void SoundToggleIsKept()
	{
		using Play play = Play.Started();
		// The toggled icon must show at once, and again on a fresh launch with no press.
		Assert.StartsWith("TitleScreen/SoundButton [Btn_Sound2]", Play.Shown(play.Run(Then("press TitleScreen ButtonActions SoundToggle", "screen")), "TitleScreen/SoundButton"));
		Assert.StartsWith("TitleScreen/SoundButton [Btn_Sound2]", Play.Shown(play.Run(Then("screen")), "TitleScreen/SoundButton"));
	}

	[Fact]
	public void EscapeShutsTheOpenPanelElseAsksForABreak()
	{
		using Play play = Play.Started();
		// Escape closes the controls panel. The settings panel is opened and printed, then escape
		// closes it and the screen is printed again. The next escape has nothing open, so it asks
		// for a break: "no" keeps the game going and the repeat is answered "yes".
		string output = play.Run(Then("press TitleScreen ButtonActions OpenCloseControls", "wait 1.2", "key escape", "wait 1.2",
			"press TitleScreen ButtonActions OpenCloseSettings", "wait 1", "screen", "key escape", "wait 1", "screen", "key escape", "answer no", "key escape", "answer yes"));
		// The first screen printed shows settings open at x 0.25. The last one expects it moved
		// back to x -0.25.
		Assert.Contains("SettingsPopup [Panel_Settings] at (0.25", output);
		Assert.EndsWith("at (-0.25, 0, 0)", Play.Shown(output, "TitleScreen/SettingsPopup"));
		Assert.EndsWith("at (-1.6, 0, 0)", Play.Shown(output, "TitleScreen/ControlsPopup"));
		// One break dialog is expected for each escape pressed with no panel open, two in all.
		Assert.Equal(2, output.Split("dialog: Alert!! - Do you want to take a break ?").Length - 1);
		Assert.EndsWith("quit\n", output);
	}

	[Fact]
	public void LanguageButtonOpensOverAnOpenLanguagePanelAndSwitchesTextsForGood()
	{
		using Play play = Play.Started();
		string output = play.Run(Then("press TitleScreen ButtonActions OpenCloseLanguage", "wait 1.2", "press TitleScreen ButtonActions OpenCloseLanguage", "wait 1.2", "screen", "press TitleScreen ButtonActions SpanishLanguage", "screen"));
		// After two presses of the language button, the last screen places the language popup at x
		// -1.6.
		Assert.EndsWith("at (-1.6, 0, 0)", Play.Shown(output, "TitleScreen/LanguagePopup"));
		Assert.StartsWith("CreditsPopup/CreditsText \"Créditos", Play.Shown(output, "CreditsPopup/CreditsText"));
		// This makes the next launch's Next go to the level select, where the title must still be
		// in Spanish.
		play.Set("IS_FIRST_TRY", 0);
		string later = play.Run(Play.ToLevelSelect.Concat(new[] { "screen" }).ToArray());
		Assert.StartsWith("LevelSelectScreen/LevelSelectTitle \"Elegir nivel\"", Play.Shown(later, "LevelSelectScreen/LevelSelectTitle"));
	}

	[Fact]
	public void SteeringSideIsKeptAndUsedInTheLevel()
	{
		using Play play = Play.Started().Set("IS_FUEL_TUTORIAL_SHOWN", 1);
		// This run only chooses the right-hand side. The next launch has to use that saved choice.
		play.Run(Then("press TitleScreen ButtonActions SteerRight"));
		string output = play.Run(Then("press TitleScreen ButtonActions Next", "wait 4").Concat(Play.Drive).Concat(new[] { "screen" }).ToArray());
		// With the right side kept, the steering wheel sits at x 2.8 in the level.
		Assert.StartsWith("Controls/SteeringWheel [SteeringWheel] at (2.8", Play.Shown(output, "Controls/SteeringWheel"));
	}

	[Fact]
	public void NextConnectsSubmitsBothTotalsAndOpensLevelOneOnTheFirstTry()
	{
		using Play play = Play.Started().Set("GAME_TOTAL_SCORE", 420);
		// The saved total of 420 is sent to the score board, and the precision board gets 0.
		string first = play.Run(Then("press TitleScreen ButtonActions Next", "wait 4"));
		Assert.Contains("google play: connected", first);
		Assert.Contains("score submitted: YOUR_SCORE_LEADERBOARD_ID 420", first);
		Assert.Contains("score submitted: YOUR_SCORE_PRECISION_LEADERBOARD_ID 0", first);
		Assert.Contains("analytics: view Level Number 1", first);
		// The second launch's Next leads to the level select rather than level one.
		Assert.Contains("scene loaded: 3_LevelSelectScreen", play.Run(Then("press TitleScreen ButtonActions Next", "wait 4")));
	}

	[Fact]
	public void TheOtherButtonsLeadToTheirScreensAndLinks()
	{
		using Play play = Play.Started();
		Assert.Contains("analytics: view Store Scene", play.Run(Then("press TitleScreen ButtonActions GoToStore", "wait 3", "screen")));
		Assert.Contains("analytics: view Top Gear Mode", play.Run(Then("press TitleScreen ButtonActions TopGearMode", "wait 3")));
		Assert.Contains("Tut_1/Hint", play.Run(Then("press TitleScreen ButtonActions PlayTut", "wait 3", "screen")));
		// The achievements button is pressed twice, 0.1 seconds apart, and must show its list each
		// time. The three link buttons that follow each open their own URL.
		string rest = play.Run(Then("press TitleScreen ButtonActions OpenAchievements", "wait 0.1", "press TitleScreen ButtonActions OpenAchievements", "press TitleScreen ButtonActions MoreGames", "press TitleScreen ButtonActions CrossPromo", "press TitleScreen ButtonActions PE3D"));
		Assert.Equal(2, rest.Split("achievements shown").Length - 1);
		Assert.Contains("url opened: market://search?q=pub:Example+Games+Studio", rest);
		Assert.Contains("url opened: http://studio.example/PrivacyPolicy.htm", rest);
		Assert.Contains("url opened: market://details?id=com.example.parkingevo", rest);
	}
}
