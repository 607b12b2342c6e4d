// The game server stand-in's users: each user's state in memory (the user record, gems, points and the tables of
// heroes, equipment, belongings, party and stories, each row in the fields the game's Param classes read), and the
// store that signs users up and in and finds them by session id.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		// what a new user starts with
		private const int START_MONEY = 10000;
		private const int START_FREE_GEMS = 100;
		private const int START_ITEM_FRAMES = 100;
		/// <summary>TUTORIAL_CHAPTER.BEGIN_BATTLE: a new user starts the tutorial.</summary>
		public const int TUTORIAL_FIRST_CHAPTER = 1;

		public string LoginId;
		public string Password;
		public string SessionId;
		/// <summary>The battle points (sign-in's "point").</summary>
		public long Point;
		/// <summary>The user record as UserParam reads it: id, name, money, language_type, tutorial_chapter, ...</summary>
		public readonly Dictionary<string, object> Row = new Dictionary<string, object>();
		/// <summary>The gems as UserMagicStoneParam reads them.</summary>
		public readonly Dictionary<string, object> MagicStone = new Dictionary<string, object>();
		/// <summary>The user's tables under the game's names (user_hero, user_weapon, user_armor, user_item, user_party, user_hero_story, user_dungeon, ...).</summary>
		public readonly Dictionary<string, List<Dictionary<string, object>>> Tables = new Dictionary<string, List<Dictionary<string, object>>>();
		private int m_lastRowId;

		public int Id => Int(Row["id"]);

		public User(int id, string loginId, string password, string name, int languageType)
		{
			LoginId = loginId;
			Password = password;
			string now = Users.Now();
			// ad_continue_count: the continues by an ad the user has, as many as the ads shown in an hour (the ad's max_count)
			foreach (KeyValuePair<string, object> field in new Dictionary<string, object> {
				{ "id", id }, { "name", name }, { "max_item_num", START_ITEM_FRAMES }, { "max_dungeon_item_num", START_ITEM_FRAMES },
				{ "user_status", 0 }, { "wallpaper_id", 0 }, { "hero_picture_id", 0 }, { "agreed_terms_of_version", 0 },
				{ "agreed_billing_terms_of_version", 0 }, { "money", START_MONEY }, { "language_type", languageType }, { "rating", 0 },
				{ "tutorial_chapter", TUTORIAL_FIRST_CHAPTER }, { "account_ban_type", 0 }, { "boost_type", 0 }, { "support_equipment_notice", 0 },
				{ "ad_continue_count", TopApi.Current(MasterData.Rows("ad")).Select(ad => Int(ad["max_count"])).FirstOrDefault() }, { "still_ad_disp_flag", 0 }, { "last_login_at", now }, { "create_at", now }, { "update_at", now } })
			{
				Row[field.Key] = field.Value;
			}
			foreach (KeyValuePair<string, object> field in new Dictionary<string, object> {
				{ "id", id }, { "user_id", id }, { "charge_magic_stone", 0 }, { "free_magic_stone", START_FREE_GEMS },
				{ "magic_stone_total_purchase_price", 0 }, { "create_at", now }, { "update_at", now } })
			{
				MagicStone[field.Key] = field.Value;
			}
			_GiveStarterBelongings();
		}

		public List<Dictionary<string, object>> Table(string name)
		{
			if (!Tables.TryGetValue(name, out List<Dictionary<string, object>> rows))
			{
				Tables[name] = rows = new List<Dictionary<string, object>>();
			}
			return rows;
		}

		/// <summary>Adds a row to one of the user's tables, with a new id, the user's id and the times.</summary>
		public Dictionary<string, object> AddRow(string table, Dictionary<string, object> row)
		{
			row["id"] = ++m_lastRowId;
			row["user_id"] = Id;
			row["create_at"] = row["update_at"] = Users.Now();
			Table(table).Add(row);
			return row;
		}

		/// <summary>
		/// Gives the user a hero of the master data at level 1, with its initial weapon carrying the hero's skill, and
		/// the hero's stories that open at that level, not yet seen (status 0), or locked until bought when they cost.
		/// </summary>
		public Dictionary<string, object> AddHero(int heroId)
		{
			Dictionary<string, object> hero = MasterData.Rows("hero").FirstOrDefault(row => Int(row.GetValueOrDefault("id")) == heroId)
				?? throw new ApiException(ApiException.TO_TOP, "no hero " + heroId);
			Dictionary<string, object> weapon = AddRow("user_weapon", new Dictionary<string, object> {
				{ "weapon_id", Int(hero.GetValueOrDefault("initial_weapon_id")) }, { "skill_frame_num", 1 },
				{ "action_skill_id_1", Int(hero.GetValueOrDefault("action_skill_id")) }, { "action_skill_id_2", 0 }, { "action_skill_id_3", 0 }, { "action_skill_id_4", 0 },
				{ "action_skill_id_1_use", 1 }, { "action_skill_id_2_use", 0 }, { "action_skill_id_3_use", 0 }, { "action_skill_id_4_use", 0 },
				{ "strengthening", 0 }, { "correction_value", 0 }, { "date_of_acquisition", Users.Now() } });
			Dictionary<string, object> userHero = AddRow("user_hero", new Dictionary<string, object> {
				{ "hero_id", heroId }, { "level", 1 }, { "experience_point", 0 }, { "levelup_point", 0 }, { "re_levelup_point", 0 },
				{ "str_point", Int(hero.GetValueOrDefault("str")) }, { "vit_point", Int(hero.GetValueOrDefault("vit")) }, { "int_point", Int(hero.GetValueOrDefault("intelligence")) },
				{ "agi_point", Int(hero.GetValueOrDefault("agi")) }, { "dex_point", Int(hero.GetValueOrDefault("dex")) },
				{ "merit_str_point", 0 }, { "merit_vit_point", 0 }, { "merit_int_point", 0 }, { "merit_agi_point", 0 }, { "merit_dex_point", 0 },
				{ "user_weapon_id", weapon["id"] }, { "user_head_armor_id", 0 }, { "user_body_armor_id", 0 }, { "user_accessory_id", 0 },
				{ "user_attachment_id", 0 }, { "head_armor_hidden_flag", 0 } });
			foreach (Dictionary<string, object> story in MasterData.Rows("hero_story").Where(row => Int(row.GetValueOrDefault("hero_id")) == heroId && Int(row.GetValueOrDefault("unlock_level")) <= 1))
			{
				AddRow("user_hero_story", new Dictionary<string, object> { { "story_id", Int(story["id"]) }, { "status", Int(story.GetValueOrDefault("money_price")) > 0 ? STORY_LOCKED : 0 } });
			}
			return userHero;
		}

		public static int Int(object value) => value == null ? 0 : int.Parse(value.ToString());
	}

	public static class Users
	{
		private static readonly Dictionary<string, User> s_byLoginId = new Dictionary<string, User>();
		private static int s_lastUserId;

		public static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

		/// <summary>Makes a new user with a new session; null when the login id is taken.</summary>
		public static User SignUp(string loginId, string password, string name, int languageType)
		{
			if (s_byLoginId.ContainsKey(loginId))
			{
				return null;
			}
			User user = new User(++s_lastUserId, loginId, password, name, languageType) { SessionId = Guid.NewGuid().ToString("N") };
			s_byLoginId[loginId] = user;
			return user;
		}

		/// <summary>The user of that login id and password, with a new session; null for a wrong id or password.</summary>
		public static User SignIn(string loginId, string password)
		{
			if (!s_byLoginId.TryGetValue(loginId, out User user) || user.Password != password)
			{
				return null;
			}
			user.SessionId = Guid.NewGuid().ToString("N");
			user.Row["last_login_at"] = Now();
			return user;
		}

		public static IEnumerable<User> All() => s_byLoginId.Values;

		public static User ById(int id) => s_byLoginId.Values.FirstOrDefault(user => user.Id == id);

		public static User BySession(string sessionId) => string.IsNullOrEmpty(sessionId) ? null : s_byLoginId.Values.FirstOrDefault(user => user.SessionId == sessionId);
	}
}
