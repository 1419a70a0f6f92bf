using System.IO;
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
		Assert.Equal("TitleScreen/Stars \"000/500\" at (3, 2, 0)", Play.Shown(first, "TitleScreen/Stars"));
		Assert.Equal(20, System.Array.FindAll(Play.Screen(first), l => l.StartsWith("FuelMeter/FuelBar_")).Length);
		Assert.StartsWith("TitleScreen/SoundButton [Btn_Sound1]", Play.Shown(first, "TitleScreen/SoundButton"));

		File.AppendAllText(Path.Combine(play.SaveDir, "prefs.txt"), "CURRENT_FUEL_LEVEL\t7\n");
		string second = play.Run("wait 6", "screen");
		Assert.Contains("Game Started = 2", second);
		Assert.Equal(7, System.Array.FindAll(Play.Screen(second), l => l.StartsWith("FuelMeter/FuelBar_")).Length);
	}
}
