// The game server stand-in's hero screen paths (CharaMenuComponent and its tabs, PartyMenuComponent's load): the
// user's heroes with their equipment, stories and belongings, the stat points assigned, reset and committed, the
// equipment put on and taken off, and the head armour shown or hidden.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		/// <summary>The row of one of the user's tables with that id; a refusal when there is none.</summary>
		public Dictionary<string, object> Find(string table, int id)
		{
			return Table(table).FirstOrDefault(row => Int(row["id"]) == id) ?? throw new ApiException(ApiException.TO_TOP, "no " + table + " " + id);
		}

		/// <summary>The support equipment row of that kind (user_support_weapon, ...), empty until one is set.</summary>
		public Dictionary<string, object> Support(string table)
		{
			return Table(table).FirstOrDefault() ?? new Dictionary<string, object>();
		}

		/// <summary>Takes count of the item from the user; false (and nothing taken) when the user holds fewer.</summary>
		public bool TakeItem(int itemId, int count)
		{
			Dictionary<string, object> item = Table("user_item").FirstOrDefault(row => Int(row["item_id"]) == itemId);
			if (count > 0 && (item == null || Int(item["count"]) < count))
			{
				return false;
			}
			if (item != null && (item["count"] = Int(item["count"]) - count) is int left && left == 0)
			{
				Table("user_item").Remove(item);
			}
			return true;
		}

		/// <summary>Gives count of the item (ItemParam) to the user.</summary>
		public void GiveItem(int itemId, int count)
		{
			Dictionary<string, object> item = Table("user_item").FirstOrDefault(row => Int(row["item_id"]) == itemId)
				?? AddRow("user_item", new Dictionary<string, object> { { "item_id", itemId }, { "item_type", Int(HeroApi.Master("item", itemId)["item_type"]) }, { "count", 0 } });
			item["count"] = Int(item["count"]) + count;
		}

		/// <summary>Pays the money; a refusal when the user has less.</summary>
		public void Pay(int money)
		{
			if (Int(Row["money"]) < money)
			{
				throw new ApiException(ApiException.TO_TOP, "not enough money");
			}
			Row["money"] = Int(Row["money"]) - money;
		}

		/// <summary>Pays the gems, the free ones first; a refusal when the user has fewer.</summary>
		public void PayGems(int gems)
		{
			int free = Int(MagicStone["free_magic_stone"]), charged = Int(MagicStone["charge_magic_stone"]);
			if (free + charged < gems)
			{
				throw new ApiException(ApiException.TO_TOP, "not enough gems");
			}
			MagicStone["free_magic_stone"] = Math.Max(0, free - gems);
			MagicStone["charge_magic_stone"] = charged - Math.Max(0, gems - free);
		}
	}

	public static class HeroApi
	{
		// the stats a hero's points go to, as the form and UserHeroParam name them, and the hero's base (HeroParam)
		private static readonly string[] STATS = { "str", "vit", "int", "agi", "dex" };
		private static readonly string[] BASES = { "str", "vit", "intelligence", "agi", "dex" };
		// the item that a reset of the points costs (CharaPointAssignmentComponent)
		public const int RESET_ITEM_ID = 10050;
		// EQUIP_CATEGORY (weapon, head, body, accessory, attachment) and the user_hero field each fills
		private static readonly string[] SLOTS = { null, "user_weapon_id", "user_head_armor_id", "user_body_armor_id", "user_accessory_id", "user_attachment_id" };

		[Api("api/user_hero_info/get_user_hero_info")]
		public static object GetUserHeroInfo(Request request)
		{
			User user = request.User;
			return new Dictionary<string, object> {
				{ "user_hero_list", user.Table("user_hero") }, { "user_weapon_list", user.Table("user_weapon") }, { "user_armor_list", user.Table("user_armor") },
				{ "user_hero_story_list", user.Table("user_hero_story") }, { "user_item_list", user.Table("user_item") }, { "user_party", user.Table("user_party") },
				{ "support_weapon", user.Support("user_support_weapon") }, { "support_head_armor", user.Support("user_support_head_armor") },
				{ "support_body_armor", user.Support("user_support_body_armor") }, { "support_accessory", user.Support("user_support_accessory") },
				{ "support_attachment", user.Support("user_support_attachment") } };
		}

		/// <summary>The points added to each stat come from the hero's level-up points; no more than it has.</summary>
		[Api("api/character_status/change_character_status")]
		public static object ChangeCharacterStatus(Request request)
		{
			Dictionary<string, object> hero = request.User.Find("user_hero", User.Int(request.Form.GetValueOrDefault("user_hero_id")));
			int[] added = STATS.Select(stat => User.Int(request.Form.GetValueOrDefault(stat + "_point"))).ToArray();
			if (added.Any(point => point < 0) || added.Sum() > User.Int(hero["levelup_point"]))
			{
				throw new ApiException(ApiException.TO_TOP, "more points than the hero has");
			}
			for (int i = 0; i < STATS.Length; i++)
			{
				hero[STATS[i] + "_point"] = User.Int(hero[STATS[i] + "_point"]) + added[i];
			}
			hero["levelup_point"] = User.Int(hero["levelup_point"]) - added.Sum();
			return new Dictionary<string, object> { { "user_hero", hero } };
		}

		/// <summary>A reset takes the assigned points back to the hero's base, held apart until the commit.</summary>
		[Api("api/character_status/reset_character_status")]
		public static object ResetCharacterStatus(Request request)
		{
			Dictionary<string, object> hero = request.User.Find("user_hero", User.Int(request.Form.GetValueOrDefault("user_hero_id")));
			if (!request.User.Table("user_item").Any(item => User.Int(item["item_id"]) == RESET_ITEM_ID))
			{
				throw new ApiException(ApiException.TO_TOP, "no reset item");
			}
			Dictionary<string, object> heroParam = HeroApi.Master("hero", User.Int(hero["hero_id"]));
			for (int i = 0; i < STATS.Length; i++)
			{
				hero["re_levelup_point"] = User.Int(hero["re_levelup_point"]) + User.Int(hero[STATS[i] + "_point"]) - User.Int(heroParam[BASES[i]]);
				hero[STATS[i] + "_point"] = User.Int(heroParam[BASES[i]]);
			}
			return new Dictionary<string, object> { { "user_hero", hero }, { "levelup_point", hero["levelup_point"] }, { "re_levelup_point", hero["re_levelup_point"] } };
		}

		/// <summary>The commit gives the points held apart back to assign, for one reset item.</summary>
		[Api("api/character_status/commit_character_status")]
		public static object CommitCharacterStatus(Request request)
		{
			Dictionary<string, object> hero = request.User.Find("user_hero", User.Int(request.Form.GetValueOrDefault("user_hero_id")));
			if (request.Form.GetValueOrDefault("is_confirm") != "1" || !request.User.TakeItem(RESET_ITEM_ID, 1))
			{
				throw new ApiException(ApiException.TO_TOP, "no reset to commit");
			}
			hero["levelup_point"] = User.Int(hero["levelup_point"]) + User.Int(hero["re_levelup_point"]);
			hero["re_levelup_point"] = 0;
			return new Dictionary<string, object> { { "user_hero", hero }, { "user_item_list", request.User.Table("user_item") } };
		}

		/// <summary>Puts the user's weapon or armour (id 0: none) into the hero's slot of that category.</summary>
		[Api("api/user_equipment/change_user_hero_equipment")]
		public static object ChangeUserHeroEquipment(Request request)
		{
			User user = request.User;
			Dictionary<string, object> hero = user.Find("user_hero", User.Int(request.Form.GetValueOrDefault("user_hero_id")));
			int category = User.Int(request.Form.GetValueOrDefault("category"));
			int id = User.Int(request.Form.GetValueOrDefault("id"));
			if (category < 1 || category >= SLOTS.Length || (category == 1 && id == 0))
			{
				throw new ApiException(ApiException.TO_TOP, "no such slot");
			}
			if (id != 0)
			{
				// a weapon is the hero's weapon type; an armour goes into its own slot (armor_type 1 to 4 is category 2 to 5)
				bool fits = category == 1
					? Int(HeroApi.Master("weapon", User.Int(user.Find("user_weapon", id)["weapon_id"])), "weapon_type") == Int(HeroApi.Master("hero", User.Int(hero["hero_id"])), "weapon_type")
					: User.Int(user.Find("user_armor", id)["armor_type"]) + 1 == category;
				if (!fits)
				{
					throw new ApiException(ApiException.TO_TOP, "this does not fit the slot");
				}
				// what another hero wore goes off that hero
				foreach (Dictionary<string, object> other in user.Table("user_hero").Where(other => User.Int(other[SLOTS[category]]) == id))
				{
					other[SLOTS[category]] = 0;
				}
			}
			hero[SLOTS[category]] = id;
			return new Dictionary<string, object> { { "user_hero_list", user.Table("user_hero") } };
		}

		[Api("api/user_equipment/change_head_armor_hidden")]
		public static object ChangeHeadArmorHidden(Request request)
		{
			Dictionary<string, object> hero = request.User.Find("user_hero", User.Int(request.Form.GetValueOrDefault("user_hero_id")));
			hero["head_armor_hidden_flag"] = request.Form.GetValueOrDefault("is_hidden") == "1" ? 1 : 0;
			return new Dictionary<string, object> { { "user_hero", hero } };
		}

		private static int Int(Dictionary<string, object> row, string key) => User.Int(row.GetValueOrDefault(key));

		/// <summary>The master data row of that table with that id; a refusal when there is none.</summary>
		public static Dictionary<string, object> Master(string table, int id)
		{
			return MasterData.Rows(table).FirstOrDefault(row => User.Int(row.GetValueOrDefault("id")) == id) ?? throw new ApiException(ApiException.TO_TOP, "no " + table + " " + id);
		}
	}
}
