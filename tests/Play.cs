using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

// Plays the game through the start command: the player program fed typed commands, its printout returned.
public class Play : IDisposable
{
	public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "parking-test-" + Guid.NewGuid().ToString("N"));
	public string PromoUrl = "http://127.0.0.1:1/promo";
	public string Language = "en_US.UTF-8";

	public string Run(params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		info.Environment["PARKING_SAVE_DIR"] = SaveDir;
		info.Environment["PARKING_PROMO_URL"] = PromoUrl;
		info.Environment["LANG"] = Language;
		info.Environment["LC_ALL"] = Language;
		using Process p = Process.Start(info);
		p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output;
	}

	// A game launched once, so that saved values set next are kept rather than replaced by the first-launch defaults.
	public static Play Started()
	{
		Play play = new Play();
		play.Run("wait 6");
		return play;
	}

	// What a player who got further would have saved.
	public Play Set(string key, object value)
	{
		File.AppendAllText(Path.Combine(SaveDir, "prefs.txt"), key + "\t" + value + "\n");
		return this;
	}

	public static readonly string[] ToLevelSelect = { "wait 6", "press TitleScreen ButtonActions Next", "wait 6" };

	// Drive from the start, with the gas held for that long, brake, and stop in the spot 20 ahead.
	public static string[] Park(double gas)
	{
		return new[] { "press HUD ButtonActions GasDown", "wait " + gas, "press HUD ButtonActions GasUp", "press HUD ButtonActions BrakeDown", "wait 2" };
	}

	public static readonly string[] Drive = { "press MainCamera CarSelectButtonPressed GoPark", "wait 1.5" };

	// Lines of the last "screen" in a printout, each "name ..." as the screen command prints it.
	public static string[] Screen(string output)
	{
		int at = output.LastIndexOf("screen: ");
		return output.Substring(at).Split('\n').Skip(1).TakeWhile(l => l.StartsWith("  ")).Select(l => l.Trim()).ToArray();
	}

	public static string Shown(string output, string name)
	{
		return Screen(output).FirstOrDefault(l => l.StartsWith(name + " ") || l == name);
	}

	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void Dispose()
	{
		if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
	}
}
