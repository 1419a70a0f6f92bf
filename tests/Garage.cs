/*
 * Exercises the garage and store by giving Play a script of commands and checking the text it
 * prints. Every script starts with Then's prefix, which goes from the title to the garage, and
 * saved values such as coins are seeded with Set beforehand. A later Run on the same Play sees
 * what an earlier one bought. Assertions pick single lines out of a dump with Play.Shown.
 */
using System.Linq;
using Xunit;

public class Garage
{
	/// <summary>
	/// Waits at the title, opens the garage, waits 3 seconds for it and picks the garage tab, so
	/// each test's own commands start with Mini Zeal on show.
	/// </summary>
	static string[] Then(params string[] more) { return new[] { "wait 6", "press TitleScreen ButtonActions OpenGarage", "wait 3", "press Store ButtonClicked garage" }.Concat(more).ToArray(); }

	[Fact]
	public void BrowsingShowsNamePriceLockCategoryAndDragOrbits()
	{
		using Play play = Play.Started();
		// Four dumps: at start, after one step right, after two steps left (which go past Mini
		// Zeal, since shots[2] shows Blue Slinger), and after a 200-unit sideways drag.
		string output = play.Run(Then("screen", "press Store ChangeCar right", "wait 0.5", "screen", "press Store ChangeCar left", "press Store ChangeCar left", "wait 0.5", "screen", "drag 200 0", "wait 0.5", "screen"));
		string[] shots = output.Split("screen: ").Skip(1).Select(s => "screen: " + s).ToArray();
		Assert.StartsWith("UI/CarName \"Mini Zeal\"", Play.Shown(shots[0], "UI/CarName"));
		Assert.Null(Play.Shown(shots[0], "UI/Lock"));
		Assert.StartsWith("UI/Stat_Speed [sliced (100, 20)]", Play.Shown(shots[0], "UI/Stat_Speed"));
		Assert.StartsWith("UI/VehiclePrice \"2000\"", Play.Shown(shots[1], "UI/VehiclePrice"));
		Assert.NotNull(Play.Shown(shots[1], "UI/Lock"));
		Assert.StartsWith("UI/VehicleTopSpeed \"Top speed: 60 mph\"", Play.Shown(shots[1], "UI/VehicleTopSpeed"));
		Assert.StartsWith("UI/Stat_Speed [sliced (192, 20)]", Play.Shown(shots[1], "UI/Stat_Speed"));
		Assert.StartsWith("UI/CarName \"Blue Slinger\"", Play.Shown(shots[2], "UI/CarName"));
		Assert.StartsWith("UI/VehicleCategory \"Category: Trailer\"", Play.Shown(shots[2], "UI/VehicleCategory"));
		// The view orbits slowly by itself; a drag swings it much further, and the labels stay put.
		float Turn(string shot) { string l = Play.Shown(shot, "Orbit/MainCamera"); return float.Parse(l.Split("turned (")[1].Split(", ")[1], System.Globalization.CultureInfo.InvariantCulture); }
		// Adding 360 before the modulo keeps a turn across zero positive: 350 degrees then 10
		// degrees gives (10 - 350 + 360) % 360 = 20.
		float idle = (Turn(shots[2]) - Turn(shots[1]) + 360) % 360, dragged = (Turn(shots[3]) - Turn(shots[2]) + 360) % 360;
		Assert.True(dragged > 3 * idle, idle + " then " + dragged);
		Assert.NotEqual(Play.Shown(shots[2], "Orbit/MainCamera").Split(" at ")[1], Play.Shown(shots[3], "Orbit/MainCamera").Split(" at ")[1]);
		Assert.DoesNotContain("turned", Play.Shown(shots[3], "UI/CarName"));
	}

	[Fact]
	public void BuyingTakesTheCoinsCountsOwnedVehiclesOrShowsTheNoCoinsPopup()
	{
		using Play play = Play.Started().Set("GAME_TOTAL_COINS", 2500).Set("OWNED_VEHICLES", 7);
		string output = play.Run(Then("press Store ChangeCar right", "press Store PurchaseCar", "press Store ChangeCar right", "press Store PurchaseCar", "screen"));
		Assert.Contains("message: Congratulations! - You now owe Vagabond", output);
		Assert.Contains("achievement unlocked: YOUR_8_VEHICLES_ACHIEVEMENT_ID", output);
		Assert.StartsWith("UI/TotalCoins \"00500\"", Play.Shown(output, "UI/TotalCoins"));
		Assert.NotNull(Play.Shown(output, "UI/NotEnoughCoinsPopup"));
		Assert.Null(Play.Shown(play.Run(Then("press Store ChangeCar right", "wait 0.5", "screen")), "UI/Lock"));
	}

	[Fact]
	public void EveryPaidProductIsAskedForAndRefusedWithNothingGranted()
	{
		using Play play = Play.Started().Set("GAME_TOTAL_COINS", 100);
		// Product ids are lower case, so PowerDeal1 is refused as powerdeal1; the coins stay at
		// 100.
		string output = play.Run(Then("press Store ButtonClicked coins", "press Store BuyCoinsPack pack1", "press Store ButtonClicked deals", "press Store BuyDealsPack deal7", "press Store BuyDealsPack PowerDeal1", "press Store ButtonClicked RemoveAds", "press Store ButtonClicked RestorePurchase", "wait 0.1", "screen"));
		foreach (string sku in new[] { "pack1", "deal7", "powerdeal1", "removeads" })
			Assert.Contains("purchase refused: com.peltavia.ups." + sku + " (not paid)", output);
		Assert.Contains("message: Result - Nothing to Restore", output);
		Assert.StartsWith("UI/TotalCoins \"00100\"", Play.Shown(output, "UI/TotalCoins"));
		Assert.NotNull(Play.Shown(output, "DealsTab/DealBuy_7"));
		Assert.NotNull(Play.Shown(output, "UI/RemoveAdsButton"));
	}

	[Fact]
	public void FreeCoinsAfterARewardedVideo()
	{
		using Play play = Play.Started().Set("GAME_TOTAL_COINS", 10);
		string output = play.Run(Then("press Store ButtonClicked FreeCoins", "wait 0.1", "screen"));
		Assert.Contains("ad shown: rewarded video", output);
		// 10 coins before and 60 after: the video adds 50.
		Assert.StartsWith("UI/TotalCoins \"60\"", Play.Shown(output, "UI/TotalCoins"));
	}

	[Fact]
	public void TopGearTakesTheShownVehicleAndBackReturnsToTheScreenBefore()
	{
		using Play play = Play.Started().Set("SCORE_10", 100);
		// Five steps right from Mini Zeal reach Razor Load XL, the vehicle Top Gear must start
		// with.
		string output = play.Run(Then("press Store ChangeCar right", "press Store ChangeCar right", "press Store ChangeCar right", "press Store ChangeCar right", "press Store ChangeCar right", "press Store ButtonClicked TopGearMode", "wait 3", "screen"));
		Assert.Contains("analytics: view Top Gear Mode", output);
		Assert.StartsWith("BottomStrip/UP_CarName [Btn_CarName] \"Razor Load XL\"", Play.Shown(output, "BottomStrip/UP_CarName"));
		Assert.Contains("scene loaded: 2_TitleScreen", play.Run(Then("key escape", "wait 3")));
	}
}
