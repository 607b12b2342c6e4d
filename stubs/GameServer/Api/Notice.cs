// The game server stand-in's api/notice/list_info: the notices of master data "notice_info" that have begun and not
// ended, as NoticeWindow._LoadByJSON reads them.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class NoticeApi
	{
		[Api("api/notice/list_info")]
		public static object ListInfo(Request request)
		{
			string now = Users.Now();
			return new Dictionary<string, object> { { "notice_info_list", MasterData.Rows("notice_info").Where(notice => string.CompareOrdinal((string)notice["start_date"], now) <= 0
				&& string.CompareOrdinal(now, (string)notice.GetValueOrDefault("end_date") ?? "9999") <= 0).ToList() } };
		}
	}
}
