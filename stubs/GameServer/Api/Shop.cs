// The game server stand-in's api/shop paths: the shop's goods (master data "shop") and the user's black market,
// offers drawn from "black_market_rate" by their rates, as ShopMenuComponent._LoadByJSON reads them; a buy pays and
// gives the goods, answered as ShopConfirmWindowBase._LoadByJSON reads it; a black market offer is bought once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class ShopApi
	{
		/// <summary>The gems that a new draw of the black market's offers costs.</summary>
		public const int UPDATE_MARKET_GEMS = 10;
		/// <summary>How many offers the black market shows at once.</summary>
		public const int MARKET_OFFERS = 3;
		// UserBlackMarketParam.status (BLACKMARKET_STATUS_PURCHASE: open to buy)
		private const int OFFER_OPEN = 0;
		private const int OFFER_BOUGHT = 1;

		[Api("api/shop/list_info")]
		public static object ListInfo(Request request)
		{
			List<Dictionary<string, object>> offers = _Offers(request.User);
			return new Dictionary<string, object> {
				{ "shop_list", MasterData.Rows("shop") },
				{ "black_market_list", MasterData.Rows("black_market") },
				{ "black_market_rate_list", offers.Select(offer => MenuRewards.Master("black_market_rate", User.Int(offer["black_market_rate_id"]))).ToList() },
				{ "user_black_market_list", offers },
				{ "need_black_market_update_magic_stone_count", UPDATE_MARKET_GEMS } };
		}

		[Api("api/shop/buy_item")]
		public static object BuyItem(Request request)
		{
			User user = request.User;
			Dictionary<string, object> goods = MenuRewards.Master("shop", User.Int(request.Form.GetValueOrDefault("shop_id")));
			// a count of none or less is one, as ShopItemConfirmWindow prices it
			int number = Math.Max(1, User.Int(request.Form.GetValueOrDefault("purchase_number")));
			return _Buy(user, goods, number);
		}

		[Api("api/shop/buy_black_market")]
		public static object BuyBlackMarket(Request request)
		{
			User user = request.User;
			int rateId = User.Int(request.Form.GetValueOrDefault("black_market_rate_id"));
			Dictionary<string, object> offer = _Offers(user).FirstOrDefault(row => User.Int(row["black_market_rate_id"]) == rateId && User.Int(row["status"]) == OFFER_OPEN)
				?? throw new ApiException(ApiException.TO_TOP, "the offer is not open");
			object answer = _Buy(user, MenuRewards.Master("black_market_rate", rateId), 1);
			offer["status"] = OFFER_BOUGHT;
			return answer;
		}

		/// <summary>New offers for gems; the list is asked for again after it.</summary>
		[Api("api/shop/update_market")]
		public static object UpdateMarket(Request request)
		{
			User user = request.User;
			MenuRewards.Pay(user, MenuRewards.PRICE_GEMS, UPDATE_MARKET_GEMS);
			user.Table("user_black_market").Clear();
			_Offers(user);
			return new Dictionary<string, object> { { "user_magic_stone", user.MagicStone } };
		}

		// pays the goods' price (ShopParam and BlackMarketRateParam share the columns) and gives them (SHOP_ITEM_TYPE)
		private static object _Buy(User user, Dictionary<string, object> goods, int number)
		{
			int itemType = User.Int(goods["item_type"]);
			int[] kinds = { 0, MenuRewards.ITEM, MenuRewards.GOLD, 0, MenuRewards.WEAPON, MenuRewards.ARMOR };
			int kind = itemType < kinds.Length ? kinds[itemType] : 0;
			int id = User.Int(goods[kind == MenuRewards.WEAPON ? "weapon_id" : kind == MenuRewards.ARMOR ? "armor_id" : "item_id"]);
			if (kind == 0)
			{
				throw new ApiException(ApiException.TO_TOP, "goods of type " + itemType + " are not sold here");
			}
			MenuRewards.Pay(user, User.Int(goods["price_type"]), User.Int(goods["item_price"]) * number);
			Dictionary<string, object> row = MenuRewards.Give(user, kind, id, Math.Max(1, User.Int(goods["count"])) * number);
			if (kind == MenuRewards.WEAPON)
			{
				row["skill_frame_num"] = Math.Max(1, User.Int(goods["skill_frame_num"]));
				for (int i = 1; i <= 4; i++)
				{
					row["action_skill_id_" + i] = User.Int(goods["action_skill_id_" + i]);
				}
				row["strengthening"] = User.Int(goods["weapon_strengthening"]);
			}
			else if (kind == MenuRewards.ARMOR)
			{
				row["passive_skill_id"] = User.Int(goods["passive_skill_id"]);
				row["strengthening"] = User.Int(goods["armor_strengthening"]);
			}
			user.MenuCount(MissionApi.CONDITION_SHOP_BUY, 1);
			// the stock after the buy: the item's count, the pieces of that equipment, or the gold
			int stock = kind == MenuRewards.ITEM ? User.Int(row["count"]) : kind == MenuRewards.GOLD ? User.Int(user.Row["money"])
				: user.Table(kind == MenuRewards.WEAPON ? "user_weapon" : "user_armor").Count(held => User.Int(held[kind == MenuRewards.WEAPON ? "weapon_id" : "armor_id"]) == id);
			return new Dictionary<string, object> { { "user", user.Row }, { "user_magic_stone", user.MagicStone }, { "inventory_number", stock } };
		}

		// the user's offers, drawn when there are none: MARKET_OFFERS rates of the black markets, each drawn by its rate
		private static List<Dictionary<string, object>> _Offers(User user)
		{
			List<Dictionary<string, object>> offers = user.Table("user_black_market");
			if (offers.Count > 0)
			{
				return offers;
			}
			List<Dictionary<string, object>> rates = MasterData.Rows("black_market_rate").ToList();
			while (offers.Count < MARKET_OFFERS && rates.Count > 0)
			{
				Dictionary<string, object> rate = Draw(rates, "rate");
				rates.Remove(rate);
				user.AddRow("user_black_market", new Dictionary<string, object> {
					{ "black_market_id", User.Int(rate["black_market_id"]) }, { "black_market_rate_id", User.Int(rate["id"]) }, { "status", OFFER_OPEN } });
			}
			return offers;
		}

		/// <summary>One of the rows, drawn with a random by the weights in that column.</summary>
		public static Dictionary<string, object> Draw(List<Dictionary<string, object>> rows, string weight)
		{
			int at = Random.Shared.Next(rows.Sum(row => User.Int(row[weight])));
			foreach (Dictionary<string, object> row in rows)
			{
				at -= User.Int(row[weight]);
				if (at < 0)
				{
					return row;
				}
			}
			throw new ApiException(ApiException.TO_TOP, "nothing to draw");
		}
	}
}
