/*
 * Drives single levels from car select to result by giving Play command scripts and reading the
 * dumps it prints. Player seeds a save past level 1, At builds the way from the level select into
 * a loaded level with the video panel closed, and tests append Play.Drive, Play.Park and their own
 * presses. Shots cuts the output into one string per dump, and Coordinate reads positions out of a
 * dump line. Several tests run again on the same Play, after changing saved values with Set, to
 * check what the first run saved.
 */
using System.Globalization;
using System.Linq;
using Xunit;

public class Level
{
	// A player past the first level, who has seen the fuel tutorial.
	static Play Player(int stars = 0)
	{
		// SCORE_1 at 100 counts level 1 as done; stars default to 0, so tests that need seasons or
		// later levels pass more.
		return Play.Started().Set("IS_FIRST_TRY", 0).Set("IS_FRESH _GAME", 0).Set("SCORE_1", 100).Set("IS_FUEL_TUTORIAL_SHOWN", 1).Set("GAME_TOTAL_STARS", stars);
	}

	static string[] At(string level, params string[] more)
	{
		// Taps the level, waits 6 seconds for it to load and closes the video-ad panel that opens
		// with car select; the bonus-video test builds its own script because it needs that panel.
		return Play.ToLevelSelect.Concat(new[] { "tap " + level, "wait 6", "press MainCamera CloseVideoAdPanel" }).Concat(more).ToArray();
	}

	static string[] Shots(string output) { return output.Split("screen: ").Skip(1).Select(s => "screen: " + s).ToArray(); }

	static float Coordinate(string line, int index)
	{
		// For a line ending in " at (1.5, 2, -3)", the text after " at (" with the ")" trimmed
		// splits into three parts, and index 1 gives 2; the invariant culture reads "." as the
		// decimal point on any machine.
		return float.Parse(line.Split(" at (")[1].TrimEnd(')').Split(", ")[index], CultureInfo.InvariantCulture);
	}

	[Fact]
	public void TheModesVehiclesCanBeBrowsedBoughtOrLookedAtInTheGarage()
	{
		using Play play = Player();
		// With no coins, the first dump shows the mode's Razor Load XL, the second the locked
		// Crush 3500 at 2000, and BuyWithCoins then brings up the locked-car popup.
		string output = play.Run(At("Level_3", "screen", "press MainCamera ChangeCar Right", "wait 0.5", "screen", "press MainCamera CarSelectButtonPressed BuyWithCoins", "screen"));
		string[] shots = Shots(output);
		Assert.StartsWith("BottomStrip/UP_CarName [Btn_CarName] \"Razor Load XL\"", Play.Shown(shots[0], "BottomStrip/UP_CarName"));
		Assert.StartsWith("BottomStrip/UP_CarName [Btn_CarName] \"Crush 3500\"", Play.Shown(shots[1], "BottomStrip/UP_CarName"));
		Assert.StartsWith("DN_Price/Text \"2000\"", Play.Shown(shots[1], "DN_Price/Text"));
		Assert.NotNull(Play.Shown(shots[1], "UI/Lock"));
		Assert.NotNull(Play.Shown(shots[2], "UI/CarLockedPopup"));
		play.Set("GAME_TOTAL_COINS", 2100);
		// With 2100 coins the purchase goes through and leaves 100; GoToGarage then loads the
		// garage, expected to read a 48 mph truck.
		output = play.Run(At("Level_3", "press MainCamera ChangeCar Right", "wait 0.5", "press MainCamera CarSelectButtonPressed BuyWithCoins", "wait 0.5", "screen", "press MainCamera CarSelectButtonPressed GoToGarage", "wait 1", "screen"));
		shots = Shots(output);
		Assert.Contains("message: Well done! - Crush 3500", output);
		Assert.StartsWith("LT_Coins/Text \"100\"", Play.Shown(shots[0], "LT_Coins/Text"));
		Assert.True(Coordinate(Play.Shown(shots[0], "BottomStrip/DN_Drive"), 1) > Coordinate(Play.Shown(shots[0], "BottomStrip/DN_Price"), 1), "Drive back up");
		Assert.Contains("scene loaded: Garage", output);
		Assert.StartsWith("UI/VehicleTopSpeed \"Top speed: 48 mph\"", Play.Shown(shots[1], "UI/VehicleTopSpeed"));
		Assert.StartsWith("UI/VehicleCategory \"Category: Truck\"", Play.Shown(shots[1], "UI/VehicleCategory"));
		Assert.Contains("scene loaded: 3_LevelSelectScreen", play.Run(At("Level_3", "press MainCamera CarSelectButtonPressed BackToLevelSelect", "wait 1")));
	}

	[Fact]
	public void ALockedSeasonGreysDriveAndDriveShowsItsPopup()
	{
		using Play play = Player(47);
		// 47 stars is short of the 50 Snow asks for, so Drive is greyed, GoPark shows the lock
		// popup and no level starts.
		string output = play.Run(At("Level_2", "press MainCamera ChangeSeason Snow", "wait 0.5", "press MainCamera CarSelectButtonPressed GoPark", "wait 0.5", "screen"));
		Assert.Contains("SeasonInfo/SeasonLockInfo \"Collect ^GFFCD31FFFF6900FF50^ stars to unlock\"", output);
		Assert.Contains("BottomStrip/DN_Drive [Btn_Drive] tinted", output);
		Assert.StartsWith("SeasonLockPopup/SeasonLockText \"Collect 50 stars to unlock Snow\"", Play.Shown(output, "SeasonLockPopup/SeasonLockText"));
		Assert.DoesNotContain("Started Level", output);
		output = play.Run(At("Level_2", "press MainCamera ChangeSeason Night", "wait 0.5", "screen"));
		Assert.StartsWith("SeasonInfo/SeasonReward \"Park here to earn ^GFFCD31FFFF6900FF200^ coins\"", Play.Shown(output, "SeasonInfo/SeasonReward"));
		Assert.Contains("light: ambient 0.4, sky RGBA(0, 0, 0, 1)", output);
		Assert.Contains("/NightModeLights (light on)", output);
		play.Set("GAME_TOTAL_STARS", 50);
		Assert.Contains("Started Level with Mini Zeal / Snow", play.Run(At("Level_2", "press MainCamera ChangeSeason Snow", "wait 0.5").Concat(Play.Drive).ToArray()));
	}

	[Fact]
	public void TheBonusVideoLetsARandomUnownedVehicleDriveAndARetryKeepsIt()
	{
		using Play play = Player();
		// Not built with At, so the video panel stays up: shots[0] shows it and the vehicle it
		// offers, shots[1] follows ShowVideoAd, then the level times out after 60 seconds and
		// shots[2] follows Retry.
		string output = play.Run(Play.ToLevelSelect.Concat(new[] { "tap Level_2", "wait 6", "screen", "press MainCamera ShowVideoAd", "wait 0.5", "screen" }).Concat(Play.Drive).Concat(new[] { "wait 60", "press HUD ButtonActions Retry", "wait 1", "screen" }).ToArray());
		string[] shots = Shots(output);
		// In a line like VideoAdPanel/VehicleModelName "X", splitting on quotes puts the name at
		// index 1.
		string offered = Play.Shown(shots[0], "VideoAdPanel/VehicleModelName").Split('"')[1];
		Assert.NotEqual("Mini Zeal", offered);
		Assert.StartsWith("BottomStrip/UP_CarName [Btn_CarName] \"" + offered + "\"", Play.Shown(shots[1], "BottomStrip/UP_CarName"));
		Assert.Contains("Started Level with " + offered, output);
		Assert.StartsWith("BottomStrip/UP_CarName [Btn_CarName] \"" + offered + "\"", Play.Shown(shots[2], "BottomStrip/UP_CarName"));
		Assert.Null(Play.Shown(shots[2], "UI/VideoAdPanel"));
	}

	[Fact]
	public void DriveSpendsFuelWithItsTutorialOnceLoadsCargoAndShowsTheControls()
	{
		using Play play = Player().Set("IS_FUEL_TUTORIAL_SHOWN", 0);
		// With the fuel tutorial not yet seen, GoPark shows its popup first, with neither the 20th
		// fuel bar nor the steering wheel; StartLevel then shows the wheel at x -2.8 and loads
		// this mode's cargo.
		string output = play.Run(At("Level_3", "press MainCamera CarSelectButtonPressed GoPark", "wait 1", "screen", "press MainCamera StartLevel", "wait 0.5", "screen"));
		string[] shots = Shots(output);
		Assert.NotNull(Play.Shown(shots[0], "FuelTutorialPopup/FuelTutorial"));
		Assert.Null(Play.Shown(shots[0], "FuelMeter/FuelBar_20"));
		Assert.Null(Play.Shown(shots[0], "Controls/SteeringWheel"));
		Assert.StartsWith("Controls/SteeringWheel [SteeringWheel] at (-2.8", Play.Shown(shots[1], "Controls/SteeringWheel"));
		Assert.NotNull(Play.Shown(shots[1], "Cargo 1(Clone)"));
		// Back at the level select after this one drive, 19 fuel bars are expected.
		Assert.Equal(19, Play.Screen(play.Run(Play.ToLevelSelect.Concat(new[] { "screen" }).ToArray())).Count(l => l.StartsWith("FuelMeter/FuelBar_")));
		Assert.Null(Play.Shown(play.Run(At("Level_2", "press MainCamera CarSelectButtonPressed GoPark", "wait 1", "screen")), "FuelTutorialPopup/FuelTutorial"));
	}

	[Fact]
	public void TheWheelSteersAndTheCameraCyclesAndEasesDownAtTheParking()
	{
		using Play play = Player().Set("CAMERA_INDEX", 1);
		string output = play.Run(At("Level_2").Concat(Play.Drive).Concat(new[]
		{
			"press HUD ButtonActions GasDown", "touch SteeringWheel", "drag 60 0", "drag 0 -60", "wait 1", "screen", "release",
			"press MainCamera ChangeCamera", "press MainCamera ChangeCamera", "wait 1", "press HUD ButtonActions GasUp", "screen", "wait 1.5", "screen",
		}).ToArray());
		string[] shots = Shots(output);
		Assert.True(Coordinate(Play.Shown(shots[0], "Mini Zeal"), 0) > 0.05f);
		Assert.Contains("analytics: event Changed camera to 2", output);
		Assert.Contains("analytics: event Changed camera to 3", output);
		// On camera 3 the camera's z must be less than the car's.
		Assert.True(Coordinate(Play.Shown(shots[1], "MainCamera"), 2) < Coordinate(Play.Shown(shots[1], "Mini Zeal"), 2));
		Assert.True(Coordinate(Play.Shown(shots[2], "MainCamera"), 1) < 2.5f, "eased down in the parking area");
		// A new run logs camera 3 without any press, so the chosen camera is saved.
		Assert.Contains("analytics: event Changed camera to 3", play.Run(At("Level_2").Concat(Play.Drive).ToArray()));
		// Rolling out past the far end and straight back in, while the view is still being restored, eases it down again.
		play.Set("CAMERA_INDEX", 1);
		output = play.Run(At("Level_2").Concat(Play.Drive).Concat(new[]
		{
			"press HUD ButtonActions GasDown", "wait 3", "press HUD ButtonActions GasUp", "wait 1.5", "press HUD ButtonActions BrakeDown", "wait 0.5",
			"press HUD ButtonActions BrakeUp", "wait 3.4", "press HUD ButtonActions BrakeDown", "wait 1", "screen",
		}).ToArray());
		Assert.True(Coordinate(Play.Shown(output, "MainCamera"), 1) < 2.5f, "eased down again");
	}

	[Fact]
	public void LightningFlashesInTheRain()
	{
		using Play play = Player(20);
		// Twenty 0.1-second steps give a dump every tenth of a second over two seconds.
		string[] looks = Enumerable.Repeat(new[] { "wait 0.1", "screen" }, 20).SelectMany(x => x).ToArray();
		string output = play.Run(At("Level_2", "press MainCamera ChangeSeason Rain", "wait 0.5").Concat(Play.Drive).Concat(new[] { "wait 1.4" }).Concat(looks).ToArray());
		// Matches only an ambient of exactly 0, since "ambient 0.4," would not match; one dump
		// showing it is enough.
		Assert.Contains("light: ambient 0,", output);
	}

	[Fact]
	public void ParkingCompletesTheLevelKeepsTheBestAndPaysTheSeason()
	{
		using Play play = Player(20).Set("GAME_TOTAL_COINS", 5);
		// Raining, with 20 stars and 5 coins, the parking is expected to give 5 stars and 550, and
		// back at the level select 20 + 5 = 25 stars and 105 coins show, so the win paid 100.
		string output = play.Run(At("Level_2", "press MainCamera ChangeSeason Rain", "wait 0.5").Concat(Play.Drive).Concat(Play.Park(2.55)).Concat(new[] { "screen", "press MainCamera ShareImage", "wait 1", "press HUD ButtonActions Back", "wait 6", "screen" }).ToArray());
		string[] shots = Shots(output);
		Assert.StartsWith("GameEndScreen/Result \"Stars 5   Score 550", Play.Shown(shots[0], "GameEndScreen/Result"));
		Assert.NotNull(Play.Shown(shots[0], "GameEndScreen/WinPopup"));
		Assert.StartsWith("ScreenshotImage/ShotScore \"550\"", Play.Shown(shots[0], "ScreenshotImage/ShotScore"));
		Assert.Contains("share: Ultimate Parking Simulator - https://share.example/parking (with screenshot)", output);
		Assert.StartsWith("Level_2/Score \"550\"", Play.Shown(shots[1], "Level_2/Score"));
		Assert.StartsWith("StarsCounter/StarsTotal \"025/500\"", Play.Shown(shots[1], "StarsCounter/StarsTotal"));
		Assert.StartsWith("LevelSelectScreen/CoinsTotal \"105\"", Play.Shown(shots[1], "LevelSelectScreen/CoinsTotal"));

		// The second drive waits 12 seconds longer and gets 3 stars and 430; the saved 550, the
		// five stars and the total of 25 all stay, so a worse result changes none of them.
		output = play.Run(At("Level_2").Concat(Play.Drive).Concat(new[] { "wait 12" }).Concat(Play.Park(2.55)).Concat(new[] { "screen", "press HUD ButtonActions Back", "wait 6", "screen" }).ToArray());
		shots = Shots(output);
		Assert.StartsWith("GameEndScreen/Result \"Stars 3   Score 430", Play.Shown(shots[0], "GameEndScreen/Result"));
		Assert.StartsWith("Level_2/Score \"550\"", Play.Shown(shots[1], "Level_2/Score"));
		Assert.Equal(5, Play.Screen(shots[1]).Count(l => l.StartsWith("Level_2/Star_")));
		Assert.StartsWith("StarsCounter/StarsTotal \"025/500\"", Play.Shown(shots[1], "StarsCounter/StarsTotal"));
	}

	[Fact]
	public void APrecisionWinCountsInThePrecisionTotals()
	{
		using Play play = Player();
		// Precision wins count in their own total, 5 of 150 here, while Level_1 keeps its seeded
		// 100.
		string output = play.Run(Play.ToLevelSelect.Concat(new[] { "press NormalLevelCheck LoadThisTab PrecisionSelect", "wait 1", "tap Precision_1", "wait 6", "press MainCamera CloseVideoAdPanel" }).Concat(Play.Drive).Concat(Play.Park(2.55)).Concat(new[] { "press HUD ButtonActions Back", "wait 6", "screen" }).ToArray());
		Assert.StartsWith("StarsCounter/StarsTotal \"005/150\"", Play.Shown(output, "StarsCounter/StarsTotal"));
		Assert.StartsWith("Precision_1/Score \"550\"", Play.Shown(output, "Precision_1/Score"));
		Assert.StartsWith("Level_1/Score \"100\"", Play.Shown(output, "Level_1/Score"));
	}

	[Fact]
	public void RunningOutOfTimeFailsAndRetryReloadsTheLevelWhileFuelIsLeft()
	{
		using Play play = Player();
		string output = play.Run(At("Level_2").Concat(Play.Drive).Concat(new[] { "wait 60", "screen", "press HUD ButtonActions Retry", "wait 1", "screen" }).ToArray());
		string[] shots = Shots(output);
		Assert.NotNull(Play.Shown(shots[0], "GameEndScreen/LosePopup"));
		Assert.Null(Play.Shown(shots[0], "GameEndScreen/WinPopup"));
		// Pieces minus one counts occurrences; the level select scene is 3_LevelSelectScreen, so
		// "scene loaded: Level" matches only the first load and the retry.
		Assert.Equal(2, output.Split("scene loaded: Level").Length - 1);
		Assert.NotNull(Play.Shown(shots[1], "BottomStrip/DN_Drive"));
		// On the last fuel slot, Retry goes to the level select with its no-fuel popup instead.
		play.Set("CURRENT_FUEL_LEVEL", 1);
		output = play.Run(At("Level_2").Concat(Play.Drive).Concat(new[] { "wait 60", "press HUD ButtonActions Retry", "wait 3", "screen" }).ToArray());
		Assert.DoesNotContain("error", output);
		Assert.Equal(1, output.Split("scene loaded: Level").Length - 1);
		Assert.NotNull(Play.Shown(output, "LevelSelectScreen/NoFuelPopup"));
	}

	[Fact]
	public void AnAmbulanceCollectsItsCheckpointsInOrderBeforeTheSpotAppears()
	{
		using Play play = Player(100);
		// Twelve dumps 0.25 seconds apart cover three seconds with the gas held.
		string[] looks = Enumerable.Repeat(new[] { "wait 0.25", "screen" }, 12).SelectMany(x => x).ToArray();
		string output = play.Run(At("Level_18", "screen").Concat(Play.Drive).Concat(new[] { "screen", "press HUD ButtonActions GasDown" }).Concat(looks).ToArray());
		string[] shots = Shots(output);
		Assert.StartsWith("BottomStrip/UP_CarName [Btn_CarName] \"Lifeguard S3\"", Play.Shown(shots[0], "BottomStrip/UP_CarName"));
		Assert.StartsWith("CheckpointPanel/Checkpoints \"0 / 3\"", Play.Shown(shots[1], "CheckpointPanel/Checkpoints"));
		Assert.Null(Play.Shown(shots[1], "Level 18(Clone)/Parking Spot"));
		Assert.Contains(shots, s => Play.Shown(s, "AmbLights/RedLight")?.Contains("light off") == true);
		// From CheckpointPanel/Checkpoints "0 / 3", the text between the first quotes split on
		// spaces gives "0"; equality with its sorted copy means the count never drops, and it must
		// reach 2.
		int[] counts = shots.Skip(1).Select(s => Play.Shown(s, "CheckpointPanel/Checkpoints")).Where(l => l != null).Select(l => int.Parse(l.Split('"')[1].Split(' ')[0])).ToArray();
		Assert.Equal(counts.OrderBy(c => c), counts);
		Assert.Contains(2, counts);
		Assert.NotNull(Play.Shown(shots.Last(), "Level 18(Clone)/Parking Spot"));
	}

	[Fact]
	public void TopGearKeepsTheBestTimeAtTopSpeedAndSubmitsIt()
	{
		using Play play = Player();
		// Holds the gas 6 seconds in Top Gear, dumps, then presses Back; the array is run again
		// with run[6] cut to a 4-second hold, and the best shown must keep its text.
		string[] run = { "wait 6", "press TitleScreen ButtonActions TopGearMode", "wait 4", "press MainCamera CarSelectButtonPressed GoPark", "wait 1", "press HUD ButtonActions GasDown", "wait 6", "press HUD ButtonActions GasUp", "wait 5", "screen", "press HUD ButtonActions Back", "wait 1" };
		string output = play.Run(run);
		Assert.Contains("score submitted: YOUR_TOP_GEAR_LEADERBOARD_ID", output);
		Assert.Contains("achievement unlocked: ACHIEVEMENT_ID_HIGH_SPEED_5", output);
		string best = Play.Shown(output, "HighSpeedPanel/BestHighSpeed");
		Assert.StartsWith("HighSpeedPanel/BestHighSpeed \"Best : 06.", best);
		run[6] = "wait 4";
		// Splitting on " at " drops the position, so only the label text is compared.
		Assert.StartsWith(best.Split(" at ")[0], Play.Shown(play.Run(run), "HighSpeedPanel/BestHighSpeed"));
		Assert.Contains("scene loaded: 2_TitleScreen", output);
	}

	[Fact]
	public void TheTutorialRunsItsStepsToTheTitle()
	{
		using Play play = Play.Started();
		// Four dumps follow the tutorial: its first hint, the cockpit view after three Next
		// presses, step 5 with the gas held, and the end screen after braking.
		string output = play.Run("wait 6", "press TitleScreen ButtonActions PlayTut", "wait 5", "screen",
			"press HUD ButtonActions TutorialNext", "press HUD ButtonActions TutorialNext", "press HUD ButtonActions TutorialNext", "wait 0.5", "screen",
			"press HUD ButtonActions TutorialNext", "press HUD ButtonActions GasDown", "wait 1", "screen",
			"press MainCamera ChangeCamera", "wait 2.55", "press HUD ButtonActions GasUp", "press HUD ButtonActions BrakeDown", "wait 2", "screen", "wait 4");
		string[] shots = Shots(output);
		Assert.NotNull(Play.Shown(shots[0], "Tut_1/Hint"));
		Assert.NotNull(Play.Shown(shots[1], "UI/CockpitImage"));
		Assert.NotNull(Play.Shown(shots[2], "Tut_5/Hint"));
		Assert.Null(Play.Shown(shots[2], "Level 0(Clone)/Tut Parking Spot"));
		// At step 5 the car is still at the origin although the gas is held.
		Assert.EndsWith("at (0, 0, 0)", Play.Shown(shots[2], "Mini Zeal"));
		Assert.NotNull(Play.Shown(shots[3], "UI/ParkingGearTutorial"));
		Assert.StartsWith("GameEndScreen/Result \"Tutorial complete\"", Play.Shown(shots[3], "GameEndScreen/Result"));
		Assert.EndsWith("scene loaded: 2_TitleScreen\nanalytics: view Title Scene\n> quit\n", output);
	}

	[Fact]
	public void BarriersAndBlockersMoveModelsSpinAndTheLogoSwings()
	{
		using Play play = Player();
		string output = play.Run(At("Level_2", "screen", "wait 10.5", "screen"));
		string[] shots = Shots(output);
		foreach (string name in new[] { "City(Clone)/PoleBarrier_1", "City(Clone)/RoadBlocker_1", "City(Clone)/CityLogo" })
			Assert.NotEqual(Play.Shown(shots[0], name), Play.Shown(shots[1], name));
		output = play.Run(Play.ToLevelSelect.Concat(new[] { "tap Level_2", "wait 6", "screen", "wait 1", "screen" }).ToArray());
		shots = Shots(output);
		// The vehicle model's name is the first line starting "Model " cut at " (model)"; its line
		// one second later must differ.
		string model = Play.Screen(shots[0]).First(l => l.StartsWith("Model ")).Split(" (model)")[0];
		Assert.NotEqual(Play.Shown(shots[0], model), Play.Shown(shots[1], model));
	}
}
