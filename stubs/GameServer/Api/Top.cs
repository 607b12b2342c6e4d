// The game server stand-in's api/top/init: the main menu's user data, as MainMenuScene._LoadByJSON reads it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class TopApi
	{
		[Api("api/top/init")]
		public static object Init(Request request)
		{
			User user = request.User;
			return new Dictionary<string, object> {
				{ "user", user.Row },
				{ "user_magic_stone", user.MagicStone },
				{ "central_ai_matching", OnlineApi.AiMatching(user) },
				{ "banner_list", Current(MasterData.Rows("banner")) },
				{ "user_hero_story_list", user.Table("user_hero_story") },
				// posts not yet received; missions achieved (USER_MISSION_STATUS.ACHIEVED) with the reward not yet taken
				{ "unread_number", user.Table("user_post").Count(post => string.IsNullOrEmpty(post.GetValueOrDefault("recived_at") as string)) },
				{ "possession_frame_num", user.Row["max_item_num"] },
				{ "is_achieved", user.Table("user_mission_detail").Any(mission => User.Int(mission.GetValueOrDefault("status")) == 1) ? 1 : 0 },
				{ "is_point_exist", user.Point > 0 ? 1 : 0 },
				{ "user_dungeon_list", user.Table("user_dungeon") } };
		}

		/// <summary>The rows whose start_at and end_at (when given) hold the present time.</summary>
		public static List<Dictionary<string, object>> Current(List<Dictionary<string, object>> rows)
		{
			string now = Users.Now();
			return rows.Where(row => string.CompareOrdinal(row.GetValueOrDefault("start_at")?.ToString() ?? "", now) <= 0
				&& string.CompareOrdinal(now, row.GetValueOrDefault("end_at")?.ToString() ?? "9999") <= 0).ToList();
		}
	}
}
