// The game server stand-in's api/client_data paths: the master data that the title scene loads after sign-in.
namespace GameServer
{
	public static class ClientData
	{
		/// <summary>All the tables of MasterData, gzipped and in Base64 (the title asks for it decompressed).</summary>
		[Api("api/client_data/list_info")]
		public static object ListInfo(Request request)
		{
			return MasterData.ListInfo();
		}
	}
}
