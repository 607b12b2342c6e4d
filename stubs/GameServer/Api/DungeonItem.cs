// The game server stand-in's api/dungeon_item paths (the party screen's BringWindow): the user's items that may be
// taken into a dungeon, those whose item row allows it (is_bringing_dungeon), with the user's dungeon item slots
// (user_dungeon_item, which api/dungeon/start hands to the dungeon's item buttons); the edit of those slots.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public static class DungeonItemApi
	{
		private static HashSet<int> _Bringable() => MasterData.Rows("item").Where(item => User.Int(item.GetValueOrDefault("is_bringing_dungeon")) == 1).Select(item => User.Int(item["id"])).ToHashSet();

		/// <summary>The item ids of a list as the game sends it ([{"id": item id}, ...]).</summary>
		public static List<int> ItemIds(string json) => JsonSerializer.Deserialize<JsonElement>(json ?? "[]").EnumerateArray().Select(item => item.GetProperty("id").GetInt32()).ToList();

		[Api("api/dungeon_item/list_info")]
		public static object ListInfo(Request request)
		{
			HashSet<int> bringable = _Bringable();
			return new Dictionary<string, object> {
				{ "user_item_list", request.User.Table("user_item").Where(item => bringable.Contains(User.Int(item["item_id"]))).ToList() },
				{ "user_dungeon_item_list", request.User.Table("user_dungeon_item") } };
		}

		/// <summary>
		/// The slots become the items of user_dungeon_item_id_list, in its order: the items that were in the slots go back
		/// to the belongings, the new ones come out of them. Refused: more items than the user's max_dungeon_item_num, an
		/// item that may not be brought, more of an item than the belongings and the slots hold.
		/// </summary>
		[Api("api/dungeon_item/edit")]
		public static object Edit(Request request)
		{
			User user = request.User;
			List<int> itemIds = ItemIds(request.Form.GetValueOrDefault("user_dungeon_item_id_list"));
			List<Dictionary<string, object>> slots = user.Table("user_dungeon_item");
			HashSet<int> bringable = _Bringable();
			if (itemIds.Count > User.Int(user.Row["max_dungeon_item_num"]) || itemIds.GroupBy(id => id).Any(same => !bringable.Contains(same.Key)
				|| same.Count() > slots.Count(slot => User.Int(slot["item_id"]) == same.Key) + User.Int(user.Table("user_item").FirstOrDefault(item => User.Int(item["item_id"]) == same.Key)?["count"])))
			{
				throw new ApiException(ApiException.TO_TOP, "the items cannot be brought");
			}
			slots.ForEach(slot => user.GiveItem(User.Int(slot["item_id"]), 1));
			slots.Clear();
			for (int order = 0; order < itemIds.Count; order++)
			{
				user.TakeItem(itemIds[order], 1);
				user.AddRow("user_dungeon_item", new Dictionary<string, object> { { "item_id", itemIds[order] }, { "user_dungeon_item_order", order + 1 } });
			}
			return ListInfo(request);
		}
	}
}
