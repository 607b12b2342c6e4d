// The game's server stand-in (a game's server is not rebuilt): a small console program that answers the game's
// API paths over HTTP on this machine. The game's host names stay in its code; the http_proxy setting points them here.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		/// <summary>Listens on 127.0.0.1 at the port given (8080 by default) until stopped.</summary>
		public static int Main(string[] args)
		{
			using (Server server = Server.Start(args.Length > 0 ? int.Parse(args[0]) : 8080))
			{
				Console.WriteLine("[game server] listening on " + server.Url + " (http_proxy and https_proxy)");
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
