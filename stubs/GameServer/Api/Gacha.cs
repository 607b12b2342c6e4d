// The game server stand-in's api/gacha paths: the gachas of master data "gacha", "gacha_detail" and
// "gacha_limit_count" as GachaMenuComponent._LoadByJSON reads them, and a draw as
// GachaListItemButtonComponent._OnPurchasedGacha reads it: paid in gems or tickets, each of the detail's lottery_count
// prizes drawn from "gacha_rate" by its rate with a random, and given to the user.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		/// <summary>The draws of each gacha (GachaLimitResult.count).</summary>
		public readonly Dictionary<int, int> GachaDraws = new Dictionary<int, int>();
	}

	public static class GachaApi
	{
		// CONSUMPTION_TYPE
		private const int PAID_IN_GEMS = 1;
		private const int PAID_IN_TICKETS = 2;
		// GachaResultType
		private const int RESULT_WEAPON = 4;

		[Api("api/gacha/list_info")]
		public static object ListInfo(Request request)
		{
			List<Dictionary<string, object>> gachas = TopApi.Current(MasterData.Rows("gacha"));
			return new Dictionary<string, object> {
				{ "gacha_list", gachas },
				{ "gacha_detail_list", MasterData.Rows("gacha_detail").Where(detail => gachas.Any(gacha => gacha["id"].Equals(detail["gacha_id"]))).ToList() },
				{ "gacha_limit_count", _Limits(request.User) },
				{ "user_item_list", request.User.Table("user_item") } };
		}

		[Api("api/gacha/draw")]
		public static object Draw(Request request)
		{
			User user = request.User;
			Dictionary<string, object> detail = MenuRewards.Master("gacha_detail", User.Int(request.Form.GetValueOrDefault("gacha_detail_id")));
			int gachaId = User.Int(detail["gacha_id"]);
			Dictionary<string, object> gacha = TopApi.Current(MasterData.Rows("gacha")).FirstOrDefault(row => User.Int(row["id"]) == gachaId)
				?? throw new ApiException(ApiException.TO_TOP, "the gacha is closed");
			Dictionary<string, object> limit = _Limits(user).FirstOrDefault(row => User.Int(row["gacha_id"]) == gachaId);
			if (limit != null && User.Int(limit["count"]) >= User.Int(limit["limit_count"]))
			{
				throw new ApiException(ApiException.TO_TOP, "the gacha's draws are used up");
			}
			int cost = User.Int(detail["number_of_consumption"]);
			if (User.Int(detail["consumption_type"]) == PAID_IN_TICKETS)
			{
				Dictionary<string, object> ticket = user.Table("user_item").FirstOrDefault(row => User.Int(row["item_id"]) == User.Int(detail["ticket_id"]));
				if (ticket == null || User.Int(ticket["count"]) < cost)
				{
					throw new ApiException(ApiException.TO_TOP, "not enough tickets");
				}
				ticket["count"] = User.Int(ticket["count"]) - cost;
			}
			else
			{
				MenuRewards.Pay(user, MenuRewards.PRICE_GEMS, cost);
			}

			List<Dictionary<string, object>> rates = MasterData.Rows("gacha_rate").Where(rate => User.Int(rate["gacha_id"]) == gachaId).ToList();
			List<Dictionary<string, object>> results = new List<Dictionary<string, object>>();
			int rarity = 1;
			for (int i = 0; i < User.Int(detail["lottery_count"]); i++)
			{
				Dictionary<string, object> prize = ShopApi.Draw(rates, "rate");
				int resultType = User.Int(prize["result_type"]);
				int id = User.Int(prize["result_id"]);
				string table = resultType == RESULT_WEAPON ? "weapon" : "armor";
				bool isNew = !user.Table("user_" + table).Any(row => User.Int(row[table + "_id"]) == id);
				MenuRewards.Give(user, resultType == RESULT_WEAPON ? MenuRewards.WEAPON : MenuRewards.ARMOR, id, 1);
				rarity = Math.Max(rarity, User.Int(MenuRewards.Master(table, id)["rarity"]));
				results.Add(new Dictionary<string, object> { { "id", id }, { "result_type", resultType }, { "item_id", 0 }, { "is_new", isNew ? 1 : 0 } });
			}
			user.GachaDraws[gachaId] = user.GachaDraws.GetValueOrDefault(gachaId) + 1;
			user.MenuCount(MissionApi.CONDITION_GACHA_DRAW, results.Count);
			return new Dictionary<string, object> {
				{ "result_text", gacha["result_text"] }, { "premium", 0 }, { "expectation", Math.Min(rarity, 3) },
				{ "user", user.Row }, { "user_magic_stone", user.MagicStone }, { "user_item_list", user.Table("user_item") },
				{ "gacha_result_list", results }, { "user_hero_list", user.Table("user_hero") } };
		}

		// the limits of the gachas that have one, with the user's draws
		private static List<Dictionary<string, object>> _Limits(User user)
		{
			return MasterData.Rows("gacha_limit_count").Select(limit => new Dictionary<string, object> {
				{ "gacha_id", limit["gacha_id"] }, { "limit_count", limit["limit_count"] }, { "count", user.GachaDraws.GetValueOrDefault(User.Int(limit["gacha_id"])) } }).ToList();
		}
	}
}
