/*
 * Runs the player game inside the test process rather than as a child process, to reach calls that
 * no screen makes and presses that come quicker than one frame. Start points the save folder at
 * the Play instance's temporary folder, sends the engine's printout to a StringWriter and starts
 * the game. After that, Player.Game.Wait and Player.Game.Run move it forward, and the assertions
 * read the captured text, Engine.Objects and GameConstants.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Calls no screen makes, and presses quicker than a frame, made in this process on the player's own engine.
public class PublicCalls
{
	/// <summary>
	/// The environment variable and Engine.Out are both set before Player.Game.Start, so the saves
	/// go to this test's folder and the startup printout is captured as well.
	/// </summary>
	static StringWriter Start(Play play)
	{
		Environment.SetEnvironmentVariable("PARKING_SAVE_DIR", play.SaveDir);
		StringWriter output = new StringWriter();
		Engine.Out = output;
		Player.Game.Start();
		return output;
	}

	[Fact]
	public void TestLoadsTheLevelOverTheCurrentSceneAndDeleteDataClearsTheSave()
	{
		using Play play = new Play();
		StringWriter output = Start(play);
		Player.Game.Wait(1);
		// A new object carrying a Test component gets ButtonClick. The level has to appear while
		// SplashScreen is still in Engine.Objects.
		new GameObject("Test").AddComponent<Test>().SendMessage("ButtonClick");
		Player.Game.Wait(0.1f);
		Assert.Contains("scene loaded: Level", output.ToString());
		Assert.Contains(Engine.Objects, o => o.name == "SplashScreen");
		Assert.Equal(1, GameConstants.GameplayCount);
		GameConstants.DeleteData();
		Assert.Equal(0, GameConstants.GameplayCount);
		Assert.DoesNotContain("GAMEPLAY_COUNT", File.ReadAllText(Path.Combine(play.SaveDir, "prefs.txt")));
	}

	[Fact]
	public void NextPressedTwiceBeforeSignInSubmitsAndLoadsOnce()
	{
		using Play play = Play.Started().Set("IS_FIRST_TRY", 0);
		StringWriter output = Start(play);
		Player.Game.Wait(6);
		GameObject title = Engine.Objects.First(o => o.name == "TitleScreen");
		// Both presses land with no wait between them. The counts below use Split, where one
		// occurrence gives two pieces, so Length - 1 is 1.
		title.SendMessage("ButtonActions", "Next");
		title.SendMessage("ButtonActions", "Next");
		Player.Game.Wait(4);
		Assert.Equal(1, output.ToString().Split("score submitted: YOUR_SCORE_LEADERBOARD_ID").Length - 1);
		Assert.Equal(1, output.ToString().Split("scene loaded: 3_LevelSelectScreen").Length - 1);
	}

	[Fact]
	public void APackThatATestMarksPaidGrantsItsCoins()
	{
		using Play play = new Play();
		StringWriter output = Start(play);
		foreach (string command in new[] { "wait 6", "press TitleScreen ButtonActions GoToStore", "wait 3" }) Player.Game.Run(command);
		// The product is marked paid before the store's buy press, so that press finds it paid.
		AndroidInAppPurchaseManager.Instance.MarkPaid("com.peltavia.ups.pack1");
		Player.Game.Run("press Store BuyCoinsPack pack1");
		Player.Game.Run("wait 0.1");
		Assert.Contains("purchase paid: com.peltavia.ups.pack1", output.ToString());
		Assert.Contains("achievement unlocked: YOUR_COINS_5000_ACHIEVEMENT_ID", output.ToString());
		Assert.Equal(5150, GameConstants.GameTotalCoins);
		// After the coins are granted, the inventory must no longer report the pack as purchased.
		Assert.False(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.pack1"));
	}
}
