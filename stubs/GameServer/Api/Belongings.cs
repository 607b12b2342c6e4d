// The game server stand-in's belongings paths (BelongingsMenuComponent and its windows): the list, selling, the
// frame extension, and the equipment's upgrade (enhance), skills (granted, drawn again), skill frames and correction values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		/// <summary>What a new user starts with besides the heroes: a spare sword, head and body armour, materials,
		/// the stones of a skill frame and of a correction value, a skill ticket, two recipes and the sword's key material.</summary>
		private void _GiveStarterBelongings()
		{
			AddRow("user_weapon", new Dictionary<string, object> {
				{ "weapon_id", 1200 }, { "skill_frame_num", 1 }, { "action_skill_id_1", 100 }, { "action_skill_id_2", 0 }, { "action_skill_id_3", 0 }, { "action_skill_id_4", 0 },
				{ "action_skill_id_1_use", 1 }, { "action_skill_id_2_use", 0 }, { "action_skill_id_3_use", 0 }, { "action_skill_id_4_use", 0 },
				{ "strengthening", 0 }, { "correction_value", 0 }, { "date_of_acquisition", Users.Now() } });
			foreach (int armorId in new[] { 4000, 4100 })
			{
				AddRow("user_armor", new Dictionary<string, object> {
					{ "armor_type", User.Int(HeroApi.Master("armor", armorId)["armor_type"]) }, { "armor_id", armorId }, { "passive_skill_id", 0 }, { "passive_skill_id_use", 0 },
					{ "strengthening", 0 }, { "correction_value", 0 }, { "date_of_acquisition", Users.Now() } });
			}
			GiveItem(6000, 5);
			GiveItem(6100, 3);
			GiveItem(HeroApi.RESET_ITEM_ID, 1);
			GiveItem(BelongingsApi.FRAME_ITEM_ID, 1);
			GiveItem(BelongingsApi.CORRECTION_ITEM_ID, 2);
			GiveItem(10100, 1);
			GiveItem(1, 1);
			AddRow("user_recipe", new Dictionary<string, object> { { "recipe_id", 2 } });
			AddRow("user_recipe", new Dictionary<string, object> { { "recipe_id", 1 } });
		}
	}

	public static class BelongingsApi
	{
		// the sell path's categories (BelongingsSellBaseComponent): 1 item, 2 weapon, 3 armour
		private static readonly string[] SELL_TABLES = { null, "user_item", "user_weapon", "user_armor" };
		private static readonly string[] SELL_MASTERS = { null, "item", "weapon", "armor" };
		private static readonly string[] SELL_KEYS = { null, "item_id", "weapon_id", "armor_id" };
		// the frames one extension adds (frame_extend_count), for its gems (the game offers it from 5), up to the most frames
		private const int FRAMES_PER_EXTENSION = 10;
		private const int GEMS_PER_EXTENSION = 5;
		private const int MAX_FRAMES = 200;
		// the items that a skill frame and a correction value cost (BelongingsSkillFrameChangeWindow, BelongingsDetailComponent)
		public const int FRAME_ITEM_ID = 10040;
		public const int CORRECTION_ITEM_ID = 10060;
		private const int MAX_SKILL_FRAMES = 4;
		// a skill's re-roll (AlchemySkillSlotComponent): its ticket, or else its gems
		private const int REROLL_ITEM_ID = 10070;
		private const int REROLL_GEMS = 5;
		private const int MAX_CORRECTION = 10;
		// CharacterDefine.SKILL_RECORD_TYPE
		private const int SKILL_ACTION = 1;
		private const int SKILL_PASSIVE = 2;
		private static readonly Random s_random = new Random();

		[Api("api/user_belongings/list_info")]
		public static object ListInfo(Request request)
		{
			return _Lists(request.User);
		}

		/// <summary>Each piece sold leaves the user, who is paid its sell_money; a piece a hero wears is not sold.</summary>
		[Api("api/user_belongings/sell")]
		public static object Sell(Request request)
		{
			User user = request.User;
			List<Dictionary<string, string>> goods = System.Text.Json.JsonSerializer.Deserialize<List<Dictionary<string, string>>>(request.Form.GetValueOrDefault("goods_list") ?? "[]");
			int money = 0;
			foreach (Dictionary<string, string> piece in goods)
			{
				int category = User.Int(piece.GetValueOrDefault("category")), id = User.Int(piece.GetValueOrDefault("id")), count = User.Int(piece.GetValueOrDefault("count"));
				if (category < 1 || category > 3 || count < 1 || (category > 1 && _Worn(user, id)))
				{
					throw new ApiException(ApiException.TO_TOP, "this cannot be sold");
				}
				Dictionary<string, object> row = user.Find(SELL_TABLES[category], id);
				if (category == 1 ? !user.TakeItem(User.Int(row["item_id"]), count) : !user.Table(SELL_TABLES[category]).Remove(row))
				{
					throw new ApiException(ApiException.TO_TOP, "fewer than that");
				}
				money += User.Int(HeroApi.Master(SELL_MASTERS[category], User.Int(row[SELL_KEYS[category]]))["sell_money"]) * count;
			}
			user.Row["money"] = User.Int(user.Row["money"]) + money;
			return _Lists(user);
		}

		/// <summary>More belongings frames, for gems (free ones first).</summary>
		[Api("api/user_belongings/frame_extend")]
		public static object FrameExtend(Request request)
		{
			User user = request.User;
			if (User.Int(user.Row["max_item_num"]) + FRAMES_PER_EXTENSION > MAX_FRAMES)
			{
				throw new ApiException(ApiException.TO_TOP, "the frames cannot be extended");
			}
			user.PayGems(GEMS_PER_EXTENSION);
			user.Row["max_item_num"] = User.Int(user.Row["max_item_num"]) + FRAMES_PER_EXTENSION;
			return _Lists(user);
		}

		/// <summary>Raises the equipment's strengthening by one, for the next strengthening row's items and price.</summary>
		[Api("api/user_equipment/enhance")]
		public static object Enhance(Request request)
		{
			User user = request.User;
			Dictionary<string, object> row = _Equipment(request, out bool weapon);
			Dictionary<string, object> equipment = HeroApi.Master(weapon ? "weapon" : "armor", User.Int(row[weapon ? "weapon_id" : "armor_id"]));
			int next = User.Int(row["strengthening"]) + 1;
			Dictionary<string, object> step = MasterData.Rows(weapon ? "weapon_strengthening" : "armor_strengthening").FirstOrDefault(r =>
				User.Int(r["group_id"]) == User.Int(equipment[weapon ? "weapon_strengthening_group_id" : "armor_strengthening_group_id"]) && User.Int(r["strengthening"]) == next);
			if (step == null || next > User.Int(equipment["max_strengthening"]) || User.Int(user.Row["money"]) < User.Int(step["price"])
				|| Enumerable.Range(1, 5).Any(i => User.Int(step["item_id_" + i]) != 0 && !user.Table("user_item").Any(item => User.Int(item["item_id"]) == User.Int(step["item_id_" + i]) && User.Int(item["count"]) >= User.Int(step["item_id_" + i + "_count"]))))
			{
				throw new ApiException(ApiException.TO_TOP, "this cannot be upgraded");
			}
			for (int i = 1; i <= 5; i++)
			{
				user.TakeItem(User.Int(step["item_id_" + i]), User.Int(step["item_id_" + i + "_count"]));
			}
			user.Pay(User.Int(step["price"]));
			row["strengthening"] = next;
			return _Lists(user);
		}

		/// <summary>One more skill frame of a weapon (up to four), for a frame stone (BelongingsSkillFrameChangeWindow).</summary>
		[Api("api/user_equipment/change_skill_frame")]
		public static object ChangeSkillFrame(Request request)
		{
			User user = request.User;
			Dictionary<string, object> weapon = user.Find("user_weapon", User.Int(request.Form.GetValueOrDefault("user_weapon_id")));
			if (User.Int(weapon["skill_frame_num"]) >= MAX_SKILL_FRAMES || !user.TakeItem(FRAME_ITEM_ID, 1))
			{
				throw new ApiException(ApiException.TO_TOP, "no frame to add");
			}
			weapon["skill_frame_num"] = User.Int(weapon["skill_frame_num"]) + 1;
			return _Lists(user);
		}

		/// <summary>A new correction value drawn for the weapon (1) or armour (2), for a correction stone.</summary>
		[Api("api/user_equipment/change_correction_value")]
		public static object ChangeCorrectionValue(Request request)
		{
			User user = request.User;
			Dictionary<string, object> row = _Equipment(request, out _);
			if (!user.TakeItem(CORRECTION_ITEM_ID, 1))
			{
				throw new ApiException(ApiException.TO_TOP, "no correction stone");
			}
			row["correction_value"] = s_random.Next(-MAX_CORRECTION, MAX_CORRECTION + 1);
			return _Lists(user);
		}

		/// <summary>
		/// A skill ticket's skill (ItemParam skill_type and skill_id) into a weapon's open frame (skill_index, from 1) or, an
		/// action skill only for a weapon, a passive one only for armour (category 1 weapon, 2 armour).
		/// </summary>
		[Api("api/user_equipment/grant_skill")]
		public static object GrantSkill(Request request)
		{
			User user = request.User;
			Dictionary<string, object> row = _Equipment(request, out bool weapon);
			Dictionary<string, object> ticket = HeroApi.Master("item", User.Int(request.Form.GetValueOrDefault("item_id")));
			int index = User.Int(request.Form.GetValueOrDefault("skill_index"));
			if (User.Int(ticket["skill_type"]) != (weapon ? SKILL_ACTION : SKILL_PASSIVE) || (weapon && (index < 1 || index > User.Int(row["skill_frame_num"])))
				|| !user.TakeItem(User.Int(ticket["id"]), 1))
			{
				throw new ApiException(ApiException.TO_TOP, "this skill cannot go there");
			}
			row[weapon ? "action_skill_id_" + index : "passive_skill_id"] = User.Int(ticket["skill_id"]);
			row[weapon ? "action_skill_id_" + index + "_use" : "passive_skill_id_use"] = 1;
			return _Lists(user);
		}

		/// <summary>What a re-roll of a weapon's skill (AlchemySkillSlotComponent) can land on: the master's action skills of
		/// the weapon's rarity or below (id: the master weapon).</summary>
		[Api("api/user_equipment/get_skill_list")]
		public static object GetSkillList(Request request)
		{
			if (request.Form.GetValueOrDefault("category") != "1")
			{
				throw new ApiException(ApiException.TO_TOP, "only a weapon's skills are drawn again");
			}
			return new Dictionary<string, object> { { "target_skill_id_list", _RerollSkills(User.Int(request.Form.GetValueOrDefault("id"))) } };
		}

		/// <summary>A weapon's skill in an open frame (skill_index, from 1) drawn again from those, for a re-roll ticket
		/// (cost_type 1) or gems (2).</summary>
		[Api("api/user_equipment/change_skill")]
		public static object ChangeSkill(Request request)
		{
			User user = request.User;
			Dictionary<string, object> weapon = user.Find("user_weapon", User.Int(request.Form.GetValueOrDefault("id")));
			int index = User.Int(request.Form.GetValueOrDefault("skill_index"));
			if (request.Form.GetValueOrDefault("category") != "1" || index < 1 || index > User.Int(weapon["skill_frame_num"])
				|| (request.Form.GetValueOrDefault("cost_type") == "1" && !user.TakeItem(REROLL_ITEM_ID, 1)))
			{
				throw new ApiException(ApiException.TO_TOP, "this skill cannot be drawn again");
			}
			if (request.Form.GetValueOrDefault("cost_type") != "1")
			{
				user.PayGems(REROLL_GEMS);
			}
			List<int> skills = _RerollSkills(User.Int(weapon["weapon_id"]));
			weapon["action_skill_id_" + index] = skills[s_random.Next(skills.Count)];
			Dictionary<string, object> answer = _Lists(user);
			answer["premium"] = 0;
			answer["expectation"] = 0;
			return answer;
		}

		// the user's weapon (category 1) or armour that the request names by its id
		private static Dictionary<string, object> _Equipment(Request request, out bool weapon)
		{
			weapon = request.Form.GetValueOrDefault("category") == "1";
			return request.User.Find(weapon ? "user_weapon" : "user_armor", User.Int(request.Form.GetValueOrDefault("id")));
		}

		private static List<int> _RerollSkills(int weaponId)
		{
			int rarity = User.Int(HeroApi.Master("weapon", weaponId)["rarity"]);
			return MasterData.Rows("action_skill").Where(skill => User.Int(skill["rarity"]) <= rarity).Select(skill => User.Int(skill["id"])).ToList();
		}

		private static bool _Worn(User user, int id)
		{
			return user.Table("user_hero").Any(hero => new[] { "user_weapon_id", "user_head_armor_id", "user_body_armor_id", "user_accessory_id", "user_attachment_id" }.Any(slot => User.Int(hero[slot]) == id));
		}

		// what BelongingsMenuComponent reads: the lists, the user, the gems and the frame extension's terms
		private static Dictionary<string, object> _Lists(User user)
		{
			return new Dictionary<string, object> {
				{ "user", user.Row }, { "user_magic_stone", user.MagicStone }, { "user_hero_list", user.Table("user_hero") }, { "user_item_list", user.Table("user_item") },
				{ "user_weapon_list", user.Table("user_weapon") }, { "user_armor_list", user.Table("user_armor") },
				{ "need_magic_stone_count_for_frame_extend", GEMS_PER_EXTENSION }, { "frame_extend_count", FRAMES_PER_EXTENSION } };
		}
	}
}
