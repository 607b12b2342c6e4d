// The game server stand-in's api/dungeon paths: the dungeon list (DungeonSelectMenuComponent), a stage's start with
// its floors and maps (DungeonScene), the stage clear with its rewards and experience (StageClearComponent), the
// game over and the continue with gems (GameOverComponent). The user's dungeons and stages open as they are cleared.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public partial class User
	{
		/// <summary>The stage being played (api/dungeon/start), 0 when none.</summary>
		public int PlayingStageId;
	}

	public static class DungeonApi
	{
		/// <summary>USER_STAGE_STATUS: NEW, PLAYED (not cleared) and CLEAR.</summary>
		public const int STATUS_NEW = 1, STATUS_PLAYED = 2, STATUS_CLEAR = 3;
		/// <summary>The gems that a continue costs.</summary>
		public const int CONTINUE_MAGIC_STONE = 150;
		/// <summary>The growth points that a level gained gives a hero.</summary>
		public const int LEVEL_UP_POINT = 3;

		private static Dictionary<string, object> _Row(string table, int id) => MasterData.Rows(table).FirstOrDefault(row => User.Int(row["id"]) == id);

		/// <summary>The user's record of a stage (or dungeon), made with status NEW on the first look.</summary>
		private static Dictionary<string, object> _Record(User user, string table, string key, int id, int dungeonId)
		{
			return user.Table(table).FirstOrDefault(row => User.Int(row[key]) == id)
				?? user.AddRow(table, new Dictionary<string, object> { ["dungeon_id"] = dungeonId, [key] = id, ["status"] = STATUS_NEW });
		}

		/// <summary>The dungeons and stages open to the user (_Open).</summary>
		[Api("api/dungeon/list_info")]
		public static object ListInfo(Request request)
		{
			User user = request.User;
			List<Dictionary<string, object>> dungeons = TopApi.Current(MasterData.Rows("dungeon"));
			List<Dictionary<string, object>> stages = MasterData.Rows("dungeon_stage");
			_Open(user);
			return new Dictionary<string, object> {
				{ "dungeon_list", dungeons }, { "dungeon_stage_list", stages },
				{ "dungeon_stage_treasure_item_list", MasterData.Rows("dungeon_stage_treasure_item") },
				{ "user_dungeon_list", user.Table("user_dungeon") }, { "user_dungeon_stage_list", user.Table("user_dungeon_stage") } };
		}

		/// <summary>
		/// A dungeon (its record and its first stage) opens when it is the first of its type by dungeon_order or when a
		/// stage of the one before it is cleared, so dungeons 200300 and 200500 (whose opening the main menu's top/init
		/// reads as the battles' unlock) open by play; a dungeon's next stages open as their previous stage is cleared.
		/// </summary>
		private static void _Open(User user)
		{
			List<Dictionary<string, object>> stages = MasterData.Rows("dungeon_stage");
			foreach (IGrouping<int, Dictionary<string, object>> type in TopApi.Current(MasterData.Rows("dungeon")).GroupBy(dungeon => User.Int(dungeon["dungeon_type"])))
			{
				int before = 0;
				foreach (Dictionary<string, object> dungeon in type.OrderBy(dungeon => User.Int(dungeon["dungeon_order"])))
				{
					Dictionary<string, object> first = stages.Where(stage => User.Int(stage["dungeon_id"]) == User.Int(dungeon["id"])).OrderBy(stage => User.Int(stage["stage_order"])).FirstOrDefault();
					if (first != null && (before == 0 || user.Table("user_dungeon_stage").Any(row => User.Int(row["dungeon_id"]) == before && User.Int(row["status"]) == STATUS_CLEAR)))
					{
						_Record(user, "user_dungeon", "dungeon_id", User.Int(dungeon["id"]), User.Int(dungeon["id"]));
						_Record(user, "user_dungeon_stage", "dungeon_stage_id", User.Int(first["id"]), User.Int(dungeon["id"]));
					}
					before = User.Int(dungeon["id"]);
				}
			}
		}

		/// <summary>A stage the user has opened: its floors, each floor's map by its order, and the user's party as it plays.</summary>
		[Api("api/dungeon/start")]
		public static object Start(Request request)
		{
			User user = request.User;
			int stageId = User.Int(request.Form.GetValueOrDefault("dungeon_stage_id"));
			Dictionary<string, object> record = user.Table("user_dungeon_stage").FirstOrDefault(row => User.Int(row["dungeon_stage_id"]) == stageId)
				?? throw new ApiException(ApiException.TO_TOP, "the stage is not open");
			if (User.Int(record["status"]) == STATUS_NEW)
			{
				record["status"] = STATUS_PLAYED;
			}
			user.PlayingStageId = stageId;
			List<Dictionary<string, object>> floors = MasterData.Rows("dungeon_stage_floor").Where(floor => User.Int(floor["dungeon_stage_id"]) == stageId).ToList();
			return new Dictionary<string, object> {
				{ "user", user.Row }, { "user_party", user.Table("user_party").FirstOrDefault(party => User.Int(party["party_number"]) == 1) ?? new Dictionary<string, object>() },
				{ "user_hero_list", user.Table("user_hero") }, { "user_weapon_list", user.Table("user_weapon") }, { "user_armor_list", user.Table("user_armor") },
				{ "user_dungeon_item_list", user.Table("user_dungeon_item") }, { "user_recipe_list", user.Table("user_recipe") }, { "user_collection_list", user.Table("user_collection") },
				{ "dungeon_stage_floor_list", floors }, { "dungeon_continue_need_magic_stone_num", CONTINUE_MAGIC_STONE },
				{ "map_list", floors.ToDictionary(floor => floor["floor_order"].ToString(), floor => JsonSerializer.Deserialize<JsonElement>((string)_Row("dungeon_stage_floor_map", User.Int(floor["dungeon_stage_floor_map_group_id"]))["map_data"])) } };
		}

		/// <summary>
		/// The stage played is cleared and the next one opens; the stage's money and experience go to the user and to
		/// each of the party's heroes, who level up by the hero level table; the treasures opened (item_list: each
		/// treasure_item_rate row and the times it came) go to the user by their type (item, weapon, armor, money); the
		/// dungeon item slots keep the items left.
		/// </summary>
		[Api("api/dungeon/result")]
		public static object Result(Request request)
		{
			User user = request.User;
			Dictionary<string, object> stage = _Played(user, User.Int(request.Form.GetValueOrDefault("dungeon_stage_id")));
			int next = User.Int(stage["next_dungeon_stage_id"]);
			if (_Row("dungeon_stage", next) is Dictionary<string, object> nextStage)
			{
				_Record(user, "user_dungeon_stage", "dungeon_stage_id", next, User.Int(nextStage["dungeon_id"]));
			}
			foreach (JsonElement got in JsonSerializer.Deserialize<JsonElement>(request.Form.GetValueOrDefault("item_list") ?? "[]").EnumerateArray())
			{
				Dictionary<string, object> rate = _Row("treasure_item_rate", got.GetProperty("treasure_item_rate_id").GetInt32());
				int kind = User.Int(rate["treasure_item_type"]), id = User.Int(rate[kind == MenuRewards.WEAPON ? "weapon_id" : kind == MenuRewards.ARMOR ? "armor_id" : "item_id"]);
				for (int time = 0; time < got.GetProperty("count").GetInt32(); time++)
				{
					MenuRewards.Give(user, kind == MenuRewards.WEAPON || kind == MenuRewards.ARMOR || kind == MenuRewards.GOLD ? kind : MenuRewards.ITEM, id, User.Int(rate["count"]));
				}
			}
			// the items brought that are left (user_dungeon_item_id_list) stay in their slots; the ones used are gone
			List<int> left = DungeonItemApi.ItemIds(request.Form.GetValueOrDefault("user_dungeon_item_id_list"));
			user.Table("user_dungeon_item").RemoveAll(slot => !left.Remove(User.Int(slot["item_id"])));
			int exp = User.Int(stage["clear_exp"]), money = User.Int(stage["clear_money"]);
			user.Row["money"] = User.Int(user.Row["money"]) + money;
			Dictionary<string, object> party = user.Table("user_party").FirstOrDefault(row => User.Int(row["party_number"]) == 1);
			List<object> heroes = new List<object>();
			foreach (Dictionary<string, object> hero in user.Table("user_hero").Where(hero => party != null && new[] { "leader_hero_id", "first_party_hero_id", "second_party_hero_id" }.Any(key => User.Int(party[key]) == User.Int(hero["hero_id"]))))
			{
				int before = User.Int(hero["level"]), beforeExp = User.Int(hero["experience_point"]);
				hero["experience_point"] = beforeExp + exp;
				hero["level"] = MasterData.Rows("hero_level").Where(level => User.Int(level["exp"]) <= User.Int(hero["experience_point"])).Max(level => User.Int(level["level"]));
				// each level gained gives its growth points (the clear screen's level-up roulette shows each)
				List<int> points = Enumerable.Repeat(LEVEL_UP_POINT, User.Int(hero["level"]) - before).ToList();
				hero["levelup_point"] = User.Int(hero["levelup_point"]) + points.Sum();
				heroes.Add(new Dictionary<string, object> { { "hero_id", hero["hero_id"] }, { "before_level", before }, { "after_level", hero["level"] }, { "before_exp", beforeExp }, { "after_exp", hero["experience_point"] }, { "level_up_point", points.Sum() }, { "levelup_point_detail", points } });
			}
			user.Table("user_dungeon_stage").First(row => User.Int(row["dungeon_stage_id"]) == user.PlayingStageId)["status"] = STATUS_CLEAR;
			_Open(user);
			TutorialApi.StageCleared(user, user.PlayingStageId);
			user.PlayingStageId = 0;
			return new Dictionary<string, object> { { "hero_list", heroes }, { "sum_exp", exp }, { "sum_money", money }, { "user", user.Row } };
		}

		/// <summary>The stage played ends unfinished; it keeps its status.</summary>
		[Api("api/dungeon/failed")]
		public static object Failed(Request request)
		{
			_Played(request.User, request.User.PlayingStageId);
			request.User.PlayingStageId = 0;
			return new Dictionary<string, object> { { "user", request.User.Row } };
		}

		/// <summary>A continue costs gems, free ones first; with too few the continue is refused.</summary>
		[Api("api/dungeon/continue_magic_stone")]
		public static object ContinueMagicStone(Request request)
		{
			User user = request.User;
			_Played(user, user.PlayingStageId);
			int free = User.Int(user.MagicStone["free_magic_stone"]), charged = User.Int(user.MagicStone["charge_magic_stone"]);
			if (free + charged < CONTINUE_MAGIC_STONE)
			{
				throw new ApiException(ApiException.TO_TOP, "not enough gems to continue");
			}
			user.MagicStone["free_magic_stone"] = System.Math.Max(0, free - CONTINUE_MAGIC_STONE);
			user.MagicStone["charge_magic_stone"] = charged - System.Math.Max(0, CONTINUE_MAGIC_STONE - free);
			return new Dictionary<string, object> { { "user_magic_stone", user.MagicStone } };
		}

		private static Dictionary<string, object> _Played(User user, int stageId)
		{
			if (user.PlayingStageId == 0 || stageId != user.PlayingStageId)
			{
				throw new ApiException(ApiException.TO_TOP, "no such stage being played");
			}
			return _Row("dungeon_stage", stageId);
		}
	}
}
