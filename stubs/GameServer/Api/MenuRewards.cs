// The game server stand-in's payments and rewards for the main menu's jobs (shop, gacha, missions, mail, enquetes,
// stamps): gold and gems paid, and items, equipment, gold and gems given into the user's tables, each row in the
// fields of the game's Param class (UserItemParam, UserWeaponParam, UserArmorParam).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class MenuRewards
	{
		// SHOP_PRICE_TYPE
		public const int PRICE_GOLD = 1;
		public const int PRICE_GEMS = 2;
		// APPENDED_ITEM_TYPE, the kinds of a reward
		public const int ITEM = 1;
		public const int WEAPON = 2;
		public const int ARMOR = 3;
		public const int GEMS = 4;
		public const int GOLD = 5;

		/// <summary>The row of a master data table with that id, or a refusal.</summary>
		public static Dictionary<string, object> Master(string table, int id)
		{
			return MasterData.Rows(table).FirstOrDefault(row => User.Int(row.GetValueOrDefault("id")) == id)
				?? throw new ApiException(ApiException.TO_TOP, "no " + table + " " + id);
		}

		/// <summary>The kind of a mission's or an enquete's reward_type (1 an item, 2 gems, 3 gold).</summary>
		public static int OfRewardType(int rewardType) => rewardType == 2 ? GEMS : rewardType == 3 ? GOLD : ITEM;

		public static int Gems(User user) => User.Int(user.MagicStone["free_magic_stone"]) + User.Int(user.MagicStone["charge_magic_stone"]);

		/// <summary>Takes the price in gold or gems (the free gems first), or refuses when the user holds too little.</summary>
		public static void Pay(User user, int priceType, int price)
		{
			int held = priceType == PRICE_GOLD ? User.Int(user.Row["money"]) : priceType == PRICE_GEMS ? Gems(user) : -1;
			if (price < 0 || held < price)
			{
				throw new ApiException(ApiException.TO_TOP, priceType == PRICE_GOLD ? "not enough gold" : "not enough gems");
			}
			if (priceType == PRICE_GOLD)
			{
				user.Row["money"] = held - price;
				return;
			}
			int free = Math.Min(price, User.Int(user.MagicStone["free_magic_stone"]));
			user.MagicStone["free_magic_stone"] = User.Int(user.MagicStone["free_magic_stone"]) - free;
			user.MagicStone["charge_magic_stone"] = User.Int(user.MagicStone["charge_magic_stone"]) - (price - free);
		}

		/// <summary>Gives a reward of a kind (APPENDED_ITEM_TYPE); the row it went into, or null for gold and gems.</summary>
		public static Dictionary<string, object> Give(User user, int kind, int id, int count)
		{
			switch (kind)
			{
				case ITEM:
					Dictionary<string, object> item = user.Table("user_item").FirstOrDefault(row => User.Int(row["item_id"]) == id);
					if (item == null)
					{
						return user.AddRow("user_item", new Dictionary<string, object> { { "item_id", id }, { "item_type", User.Int(Master("item", id)["item_type"]) }, { "count", count } });
					}
					item["count"] = User.Int(item["count"]) + count;
					return item;
				case WEAPON:
					Master("weapon", id);
					return user.AddRow("user_weapon", new Dictionary<string, object> {
						{ "weapon_id", id }, { "skill_frame_num", 1 }, { "action_skill_id_1", 0 }, { "action_skill_id_2", 0 }, { "action_skill_id_3", 0 }, { "action_skill_id_4", 0 },
						{ "action_skill_id_1_use", 0 }, { "action_skill_id_2_use", 0 }, { "action_skill_id_3_use", 0 }, { "action_skill_id_4_use", 0 },
						{ "strengthening", 0 }, { "correction_value", 0 }, { "date_of_acquisition", Users.Now() } });
				case ARMOR:
					return user.AddRow("user_armor", new Dictionary<string, object> {
						{ "armor_type", User.Int(Master("armor", id)["armor_type"]) }, { "armor_id", id }, { "passive_skill_id", 0 }, { "passive_skill_id_use", 0 },
						{ "strengthening", 0 }, { "correction_value", 0 }, { "date_of_acquisition", Users.Now() } });
				case GEMS:
					user.MagicStone["free_magic_stone"] = User.Int(user.MagicStone["free_magic_stone"]) + count;
					return null;
				case GOLD:
					user.Row["money"] = User.Int(user.Row["money"]) + count;
					return null;
			}
			throw new ApiException(ApiException.TO_TOP, "no reward of kind " + kind);
		}
	}
}
