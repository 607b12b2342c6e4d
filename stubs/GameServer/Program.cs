// The game's server stand-in (a game's server is not rebuilt): a small console program that answers the game's
// API paths over HTTP on this machine. The game's host names stay in its code; the http_proxy setting points them here.
namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			return 0;
		}
	}
}
