// Stand-in of the game's coupon service, which can't be had: a small HTTP server on this machine. It answers the
// redeem request, POST /api/diamond/<code>/redeem, with {"amount": N}, the code's amount from the codes file (one
// "code amount" a line), and refuses with 404 and no body a code that the file lacks or that was redeemed before.
// Redeemed codes are kept, one a line, in "<codes file>.used".
//     dotnet run --project stubs/CouponServer -- <codes file> [port]     (port 8070 if not given)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class CouponServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string codesFile;
	readonly object redeeming = new object();

	/// <summary>The server's address, for the data folder's hosts setting.</summary>
	public string Url { get; }

	public CouponServer(string codesFile, int port)
	{
		this.codesFile = codesFile;
		Url = "http://localhost:" + port;
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	static void Main(string[] args)
	{
		if (args.Length < 1) { Console.WriteLine("usage: CouponServer <codes file> [port]"); return; }
		using (var server = new CouponServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8070))
		{
			Console.WriteLine("coupon service at " + server.Url + ", codes from " + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (HttpListenerException) { return; }
			catch (ObjectDisposedException) { return; }
			string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
			int amount = context.Request.HttpMethod == "POST" && path.Length == 4 && path[0] == "api" && path[1] == "diamond" && path[3] == "redeem"
				? Redeem(Uri.UnescapeDataString(path[2])) : 0;
			Console.WriteLine("coupon " + context.Request.Url.AbsolutePath + ": " + (amount > 0 ? amount + " diamonds" : "refused"));
			try
			{
				if (amount > 0)
				{
					byte[] body = Encoding.UTF8.GetBytes("{\"amount\": " + amount + "}");
					context.Response.ContentType = "application/json";
					context.Response.OutputStream.Write(body, 0, body.Length);
				}
				else context.Response.StatusCode = 404;
				context.Response.Close();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException)
			{
				Console.WriteLine("coupon: the answer could not be sent: " + e.Message);
			}
		}
	}

	/// <summary>The code's amount, once: 0 for a code that the file lacks or that was redeemed before.</summary>
	int Redeem(string code)
	{
		lock (redeeming)
		{
			string used = codesFile + ".used";
			if (File.Exists(used) && File.ReadLines(used).Contains(code)) return 0;
			foreach (string line in File.ReadLines(codesFile))
			{
				string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 2 && words[0] == code && int.TryParse(words[1], out int amount))
				{
					File.AppendAllLines(used, new[] { code });
					return amount;
				}
			}
			return 0;
		}
	}

	public void Dispose()
	{
		listener.Close();
	}
}
