// The game server stand-in's api/dungeon_item/list_info: the user's items that may be taken into a dungeon (the party
// screen's BringWindow), those whose item row allows it (is_bringing_dungeon).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class DungeonItemApi
	{
		[Api("api/dungeon_item/list_info")]
		public static object ListInfo(Request request)
		{
			HashSet<int> bringable = MasterData.Rows("item").Where(item => User.Int(item.GetValueOrDefault("is_bringing_dungeon")) == 1).Select(item => User.Int(item["id"])).ToHashSet();
			return new Dictionary<string, object> { { "user_item_list", request.User.Table("user_item").Where(item => bringable.Contains(User.Int(item["item_id"]))).ToList() } };
		}
	}
}
