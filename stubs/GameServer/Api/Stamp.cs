// The game server stand-in's api/stamp/list_info: the user's stamp card, as StampWindow._LoadByJSON reads it. The
// card takes one stamp a day, at the day's first look, and a stamp's reward (master data "stamp_count_reward") goes
// to the mailbox; after the tenth the card starts again.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		public int StampCount;
		public string StampDay;
	}

	public static class StampApi
	{
		public const int CARD_STAMPS = 10;

		[Api("api/stamp/list_info")]
		public static object ListInfo(Request request)
		{
			User user = request.User;
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			List<Dictionary<string, object>> rewards = MasterData.Rows("stamp_count_reward");
			if (user.StampDay != today)
			{
				user.StampDay = today;
				user.StampCount = user.StampCount % CARD_STAMPS + 1;
				foreach (Dictionary<string, object> reward in rewards.Where(row => User.Int(row["stamp_count"]) == user.StampCount))
				{
					PostApi.Send(user, User.Int(reward["post_id"]), User.Int(reward["category"]), User.Int(reward["item_id"]), User.Int(reward["count"]), User.Int(reward["expiry_type"]) == 1 ? 0 : 7);
				}
			}
			return new Dictionary<string, object> {
				{ "user_stamp_list", new Dictionary<string, object> { { "id", user.Id }, { "user_id", user.Id }, { "stamp_reward_id", User.Int(rewards.FirstOrDefault()?["stamp_reward_id"]) }, { "count", user.StampCount } } },
				{ "stamp_count_reward_list", rewards } };
		}
	}
}
