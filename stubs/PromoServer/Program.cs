// Replacement of the cross-promotion server the game fetches its promo from: at /promo a list of records
// separated by '#', fields by '|' (name, store link, image URL), and at /promo.png a blank image.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class PromoServer
{
	static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

	public static HttpListener Start(string prefix)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				byte[] body = context.Request.Url.AbsolutePath.EndsWith(".png")
					? BlankPng
					: Encoding.UTF8.GetBytes("Promo Game|market://details?id=com.example.promogame|" + prefix + "promo.png#");
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
		return listener;
	}

	public static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/";
		Start(prefix);
		Console.WriteLine("promo server on " + prefix + "promo (Ctrl+C stops it)");
		Task.Delay(-1).Wait();
	}
}
