// The game server stand-in's api/announcement/list_info: the announcements on show now (master data's
// "announcement" rows), as MainMenuScene.InitDisplay reads them.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class AnnouncementApi
	{
		[Api("api/announcement/list_info")]
		public static object ListInfo(Request request)
		{
			List<Dictionary<string, object>> announcements = TopApi.Current(MasterData.Rows("announcement"));
			return new Dictionary<string, object> {
				{ "announcement_list", announcements },
				{ "now_date", Users.Now() },
				{ "package_shop_finish_date", announcements.Select(row => new Dictionary<string, object> { { "id", row["id"] }, { "finish_date", row.GetValueOrDefault("end_at") } }).ToList() } };
		}
	}
}
