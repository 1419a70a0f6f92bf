using System.Linq;
using Xunit;

public class Garage
{
	static string[] Then(params string[] more) { return new[] { "wait 6", "press TitleScreen ButtonActions OpenGarage", "wait 3", "press Store ButtonClicked garage" }.Concat(more).ToArray(); }

	[Fact]
	public void BrowsingShowsNamePriceLockCategoryAndDragOrbits()
	{
		using Play play = Play.Started();
		string output = play.Run(Then("screen", "press Store ChangeCar right", "wait 0.5", "screen", "press Store ChangeCar left", "press Store ChangeCar left", "wait 0.5", "screen", "drag 200 0", "wait 0.5", "screen"));
		string[] shots = output.Split("screen: ").Skip(1).Select(s => "screen: " + s).ToArray();
		Assert.StartsWith("Store/CarName \"Mini Zeal\"", Play.Shown(shots[0], "Store/CarName"));
		Assert.Null(Play.Shown(shots[0], "Store/Lock"));
		Assert.StartsWith("Store/VehiclePrice \"2000\"", Play.Shown(shots[1], "Store/VehiclePrice"));
		Assert.NotNull(Play.Shown(shots[1], "Store/Lock"));
		Assert.StartsWith("Store/VehicleTopSpeed \"Top speed: 60 mph\"", Play.Shown(shots[1], "Store/VehicleTopSpeed"));
		Assert.StartsWith("Store/CarName \"Blue Slinger\"", Play.Shown(shots[2], "Store/CarName"));
		Assert.StartsWith("Store/VehicleCategory \"Category: Trailer\"", Play.Shown(shots[2], "Store/VehicleCategory"));
		// The garage turns slowly by itself; a drag swings it much further.
		float Turn(string shot) { string l = Play.Shown(shot, "Store/CarName"); return float.Parse(l.Split("turned (")[1].Split(", ")[1], System.Globalization.CultureInfo.InvariantCulture); }
		float idle = (Turn(shots[2]) - Turn(shots[1]) + 360) % 360, dragged = (Turn(shots[3]) - Turn(shots[2]) + 360) % 360;
		Assert.True(dragged > 3 * idle, idle + " then " + dragged);
	}

	[Fact]
	public void BuyingTakesTheCoinsCountsOwnedVehiclesOrShowsTheNoCoinsPopup()
	{
		using Play play = Play.Started().Set("GAME_TOTAL_COINS", 2500).Set("OWNED_VEHICLES", 7);
		string output = play.Run(Then("press Store ChangeCar right", "press Store PurchaseCar", "press Store ChangeCar right", "press Store PurchaseCar", "screen"));
		Assert.Contains("message: Congratulations! - You now owe Vagabond", output);
		Assert.Contains("achievement unlocked: YOUR_8_VEHICLES_ACHIEVEMENT_ID", output);
		Assert.StartsWith("Store/TotalCoins \"00500\"", Play.Shown(output, "Store/TotalCoins"));
		Assert.NotNull(Play.Shown(output, "Store/NotEnoughCoinsPopup"));
		Assert.Null(Play.Shown(play.Run(Then("press Store ChangeCar right", "wait 0.5", "screen")), "Store/Lock"));
	}

	[Fact]
	public void EveryPaidProductIsAskedForAndRefusedWithNothingGranted()
	{
		using Play play = Play.Started().Set("GAME_TOTAL_COINS", 100);
		string output = play.Run(Then("press Store ButtonClicked coins", "press Store BuyCoinsPack pack1", "press Store ButtonClicked deals", "press Store BuyDealsPack deal7", "press Store BuyDealsPack PowerDeal1", "press Store ButtonClicked RemoveAds", "press Store ButtonClicked RestorePurchase", "wait 0.1", "screen"));
		foreach (string sku in new[] { "pack1", "deal7", "powerdeal1", "removeads" })
			Assert.Contains("purchase refused: com.peltavia.ups." + sku + " (not paid)", output);
		Assert.Contains("message: Result - Nothing to Restore", output);
		Assert.StartsWith("Store/TotalCoins \"00100\"", Play.Shown(output, "Store/TotalCoins"));
		Assert.NotNull(Play.Shown(output, "DealsTab/DealBuy_7"));
		Assert.NotNull(Play.Shown(output, "Store/RemoveAdsButton"));
	}

	[Fact]
	public void FreeCoinsAfterARewardedVideo()
	{
		using Play play = Play.Started().Set("GAME_TOTAL_COINS", 10);
		string output = play.Run(Then("press Store ButtonClicked FreeCoins", "wait 0.1", "screen"));
		Assert.Contains("ad shown: rewarded video", output);
		Assert.StartsWith("Store/TotalCoins \"60\"", Play.Shown(output, "Store/TotalCoins"));
	}

	[Fact]
	public void TopGearTakesTheShownVehicleAndBackReturnsToTheScreenBefore()
	{
		using Play play = Play.Started().Set("SCORE_10", 100);
		string output = play.Run(Then("press Store ChangeCar right", "press Store ChangeCar right", "press Store ChangeCar right", "press Store ChangeCar right", "press Store ChangeCar right", "press Store ButtonClicked TopGearMode", "wait 3", "screen"));
		Assert.Contains("analytics: view Top Gear Mode", output);
		Assert.StartsWith("BottomStrip/UP_CarName [Btn_CarName] \"Razor Load XL\"", Play.Shown(output, "BottomStrip/UP_CarName"));
		Assert.Contains("scene loaded: 2_TitleScreen", play.Run(Then("key escape", "wait 3")));
	}
}
