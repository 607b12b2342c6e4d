// The game server stand-in's api/online paths: the battle menu's stages, the matching of two waiting users into a
// room of four seats (the seats left are filled with other users' stored parties, which play by themselves), the
// online battle server's address on this machine, the auto battle, and the result, which changes the players'
// ratings and records and sends a rating reward reached to the user's posts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace GameServer
{
	public partial class User
	{
		/// <summary>The room of the user's last auto battle (its result comes without a matching id).</summary>
		public int AutoBattleRoom;
	}

	public static class OnlineApi
	{
		public const int BATTLE_TYPE_NORMAL = 1;
		public const int BATTLE_TYPE_AUTO = 2;
		/// <summary>The seats of a battle (the game's four player types) and the players that a matching pairs.</summary>
		public const int SEATS = 4;
		public const int PLAYERS = 2;
		/// <summary>A rank's rating change: 10 times the places above the middle (4 seats: +30, +10, -10, -30).</summary>
		public const int RATING_STEP = 10;
		private const int DUNGEON_TYPE_BATTLE = 3;
		private const int DUNGEON_TYPE_AUTO_BATTLE = 5;

		public sealed class Room
		{
			public int Id;
			public int BattleType;
			public int StageId;
			/// <summary>The users that play (matched, or the auto battle's player), in the order they came.</summary>
			public List<int> Players = new List<int>();
			/// <summary>All seats in the action order: the players, then the stored parties filling the rest.</summary>
			public List<int> Seats = new List<int>();
			/// <summary>The answer to the result, once given: each seat's rating after it.</summary>
			public List<Dictionary<string, object>> Log;
		}

		public static readonly Dictionary<int, Room> Rooms = new Dictionary<int, Room>();

		/// <summary>The online battle server's port on this machine (ONLINE_SERVER_PORT; 3000, the game's, without it).</summary>
		public static string NodePort => Environment.GetEnvironmentVariable("ONLINE_SERVER_PORT") ?? "3000";

		[Api("api/online/battle/list_info")]
		public static object ListInfo(Request request)
		{
			List<Dictionary<string, object>> dungeons = MasterData.Rows("dungeon").Where(row => User.Int(row["dungeon_type"]) == DUNGEON_TYPE_BATTLE || User.Int(row["dungeon_type"]) == DUNGEON_TYPE_AUTO_BATTLE).ToList();
			return new Dictionary<string, object> {
				{ "dungeon_list", dungeons },
				{ "dungeon_stage_list", MasterData.Rows("dungeon_stage").Where(stage => dungeons.Any(dungeon => dungeon["id"].Equals(stage["dungeon_id"]))).ToList() } };
		}

		[Api("api/online/battle/record")]
		public static object Record(Request request)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			foreach (string table in new[] { "central_battle_record_day", "central_battle_record_month", "central_battle_record_total" })
			{
				answer[table + "_list"] = request.User.Table(table);
				answer[table + "_weapon_list"] = request.User.Table(table + "_weapon");
			}
			return answer;
		}

		[Api("api/online/battle/reward_list_info")]
		public static object RewardListInfo(Request request)
		{
			return new Dictionary<string, object> { { "battle_rating_reward_list", TopApi.Current(MasterData.Rows("battle_rating_reward")) } };
		}

		/// <summary>The online battle server's address, in the form the game hands to its Socket.IO client.</summary>
		[Api("api/online/matching/get_node_server_address")]
		public static object GetNodeServerAddress(Request request)
		{
			return new Dictionary<string, object> { { "node_server_address", "ws://127.0.0.1:" + NodePort + "/socket.io/?EIO=4&transport=websocket" } };
		}

		/// <summary>
		/// Puts the user in the room of the stage that waits for a player, or opens one. The room that gets its second
		/// player has its other seats filled with stored parties, and the online battle server is told its seats.
		/// </summary>
		[Api("api/online/matching/start")]
		public static object Start(Request request)
		{
			int stageId = User.Int(request.Form.GetValueOrDefault("dungeon_stage_id"));
			_Stage(stageId);
			Room room = Rooms.Values.FirstOrDefault(open => open.BattleType == BATTLE_TYPE_NORMAL && open.StageId == stageId && open.Players.Count < PLAYERS && !open.Players.Contains(request.User.Id))
				?? _Open(BATTLE_TYPE_NORMAL, stageId);
			room.Players.Add(request.User.Id);
			room.Seats.Add(request.User.Id);
			if (room.Players.Count == PLAYERS)
			{
				_Fill(room);
				_TellOnlineServer(room);
			}
			return new Dictionary<string, object> { { "online_matching_id", room.Id } };
		}

		/// <summary>The battle of the full room: the stage's map, the action order and each seat's party.</summary>
		[Api("api/online/matching/finish")]
		public static object Finish(Request request)
		{
			Room room = _Room(request);
			if (room.Seats.Count < SEATS)
			{
				throw new ApiException(ApiException.TO_TOP, "the room is not full");
			}
			return _Battle(room, false);
		}

		/// <summary>An auto battle: the player and other users' stored parties, all playing by themselves.</summary>
		[Api("api/online/matching/auto_battle")]
		public static object AutoBattle(Request request)
		{
			int stageId = User.Int(request.Form.GetValueOrDefault("dungeon_stage_id"));
			_Stage(stageId);
			if (_Party(request.User, BATTLE_TYPE_AUTO) == null)
			{
				throw new ApiException(ApiException.TO_TOP, "no party");
			}
			Room room = new Room { Id = Rooms.Count + 1, BattleType = BATTLE_TYPE_AUTO, StageId = stageId, Players = { request.User.Id }, Seats = { request.User.Id } };
			_Fill(room);
			if (room.Seats.Count < SEATS)
			{
				throw new ApiException(ApiException.TO_TOP, "not enough stored parties for the seats");
			}
			Rooms[room.Id] = room;
			request.User.AutoBattleRoom = room.Id;
			return _Battle(room, true);
		}

		/// <summary>
		/// The result of a room's battle, sent by each of its players: the first changes the players' ratings (by
		/// rank) and records and sends each a rating reward newly reached; each gets the seats' ratings after it.
		/// </summary>
		[Api("api/online/battle/result")]
		public static object Result(Request request)
		{
			int battleType = User.Int(request.Form.GetValueOrDefault("battle_type"));
			Room room = battleType == BATTLE_TYPE_AUTO ? Rooms.GetValueOrDefault(request.User.AutoBattleRoom) : _Room(request);
			if (room == null || room.BattleType != battleType || !room.Players.Contains(request.User.Id))
			{
				throw new ApiException(ApiException.TO_TOP, "not a battle of the user's");
			}
			if (room.Log == null)
			{
				List<Dictionary<string, object>> results = JsonSerializer.Deserialize<List<Dictionary<string, object>>>(request.Form.GetValueOrDefault("battle_data") ?? "[]");
				foreach (Dictionary<string, object> result in results)
				{
					User player = Users.ById(User.Int(result.GetValueOrDefault("user_id")?.ToString()));
					if (player != null && room.Players.Contains(player.Id))
					{
						int rank = User.Int(result["rank"].ToString());
						int before = Rating(player, battleType);
						int after = Math.Max(0, before + RATING_STEP * (results.Count + 1 - 2 * rank));
						_SetRating(player, battleType, after);
						_AddRecord(player, battleType, rank, after, result);
						_SendReward(player, battleType, before, after);
					}
				}
				room.Log = room.Seats.Select(id => new Dictionary<string, object> { { "user_id", id }, { "rating", Rating(Users.ById(id), battleType) } }).ToList();
			}
			return new Dictionary<string, object> { { "log_battle_list", room.Log } };
		}

		public static int Rating(User user, int battleType)
		{
			return battleType == BATTLE_TYPE_AUTO ? User.Int(AiMatching(user)["ai_rating"]) : User.Int(user.Row["rating"]);
		}

		private static void _SetRating(User user, int battleType, int rating)
		{
			Dictionary<string, object> row = battleType == BATTLE_TYPE_AUTO ? AiMatching(user) : user.Row;
			row[battleType == BATTLE_TYPE_AUTO ? "ai_rating" : "rating"] = rating;
			row["update_at"] = Users.Now();
		}

		/// <summary>The user's auto battle rating (CentralAiMatchingParam), made at the first.</summary>
		public static Dictionary<string, object> AiMatching(User user)
		{
			List<Dictionary<string, object>> rows = user.Table("central_ai_matching");
			return rows.Count > 0 ? rows[0] : user.AddRow("central_ai_matching", new Dictionary<string, object> { { "ai_rating", 0 }, { "last_battle_date", Users.Now() } });
		}

		private static Room _Open(int battleType, int stageId)
		{
			Room room = new Room { Id = Rooms.Count + 1, BattleType = battleType, StageId = stageId };
			Rooms[room.Id] = room;
			return room;
		}

		private static Room _Room(Request request)
		{
			Room room = Rooms.GetValueOrDefault(User.Int(request.Form.GetValueOrDefault("online_matching_id")));
			if (room == null || !room.Players.Contains(request.User.Id))
			{
				throw new ApiException(ApiException.TO_TOP, "not a room of the user's");
			}
			return room;
		}

		private static Dictionary<string, object> _Stage(int stageId)
		{
			return MasterData.Rows("dungeon_stage").FirstOrDefault(row => User.Int(row["id"]) == stageId)
				?? throw new ApiException(ApiException.TO_TOP, "no stage " + stageId);
		}

		// the seats left, from the other users that have a party, the highest id (the latest) first
		private static void _Fill(Room room)
		{
			foreach (User other in Users.All().Where(user => !room.Seats.Contains(user.Id) && _Party(user, room.BattleType) != null).OrderByDescending(user => user.Id).Take(SEATS - room.Seats.Count))
			{
				room.Seats.Add(other.Id);
			}
		}

		/// <summary>Tells the online battle server the room's seats and its players (the seats left play by themselves).</summary>
		private static void _TellOnlineServer(Room room)
		{
			string query = "room=" + room.Id + "&seats=" + string.Join(",", room.Seats) + "&players=" + string.Join(",", room.Players);
			try
			{
				using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }))
				{
					client.PostAsync("http://127.0.0.1:" + NodePort + "/room?" + query, null).Result.EnsureSuccessStatusCode();
				}
			}
			catch (Exception error)
			{
				Console.WriteLine("[game server] the online battle server was not told room " + query + ": " + error.Message);
			}
		}

		// the battle's data as OnlineBattleScene and AutoBattleScene read it
		private static Dictionary<string, object> _Battle(Room room, bool auto)
		{
			Dictionary<string, object> floor = MasterData.Rows("dungeon_stage_floor").FirstOrDefault(row => User.Int(row["dungeon_stage_id"]) == room.StageId)
				?? throw new ApiException(ApiException.TO_TOP, "no floor for stage " + room.StageId);
			Dictionary<string, object> map = MasterData.Rows("dungeon_stage_floor_map").First(row => row["id"].Equals(floor["dungeon_stage_floor_map_group_id"]));
			Dictionary<string, object> users = new Dictionary<string, object>();
			List<Dictionary<string, object>> order = new List<Dictionary<string, object>>();
			foreach (int id in room.Seats)
			{
				User user = Users.ById(id);
				order.Add(new Dictionary<string, object> { { "user_id", id }, { "order", order.Count + 1 }, { "rating", Rating(user, room.BattleType) } });
				users[id.ToString()] = _UserData(user, room.BattleType);
			}
			return new Dictionary<string, object> {
				{ "online_matching_id", room.Id }, { "map_data", JsonSerializer.Deserialize<JsonElement>((string)map["map_data"]) }, { "dungeon_stage_floor", floor },
				{ "action_order_list", order }, { "user_data_list", users } };
		}

		// the auto battle plays each seat's AI party (the party screen's in its mode), the online battle the normal party
		private static Dictionary<string, object> _Party(User user, int battleType)
		{
			int number = battleType == BATTLE_TYPE_AUTO ? TutorialApi.PARTY_AI : TutorialApi.PARTY_NORMAL;
			return user.Table("user_party").FirstOrDefault(party => User.Int(party["party_number"]) == number);
		}

		// a user's party, its heroes and their equipment, as BattleHeroBuilder reads them
		private static Dictionary<string, object> _UserData(User user, int battleType)
		{
			Dictionary<string, object> party = _Party(user, battleType);
			int[] heroIds = { User.Int(party["leader_hero_id"]), User.Int(party["first_party_hero_id"]), User.Int(party["second_party_hero_id"]) };
			List<Dictionary<string, object>> heroes = user.Table("user_hero").Where(hero => heroIds.Contains(User.Int(hero["hero_id"]))).ToList();
			Dictionary<string, object> data = new Dictionary<string, object> {
				{ "user", user.Row }, { "user_party", party }, { "user_hero_list", heroes },
				{ "user_weapon_list", user.Table("user_weapon").Where(weapon => heroes.Any(hero => hero["user_weapon_id"].Equals(weapon["id"]))).ToList() },
				{ "user_armor_list", user.Table("user_armor") } };
			foreach (string support in new[] { "head_armor", "body_armor", "weapon", "accessory", "attachment" })
			{
				data["user_support_" + support + "_list"] = user.Table("user_support_" + support);
			}
			return data;
		}

		// the day's, the month's and the total record of the battle type, each with the battle added
		private static void _AddRecord(User user, int battleType, int rank, int rating, Dictionary<string, object> result)
		{
			DateTime today = DateTime.Today;
			foreach ((string table, string dateKey, int date) in new[] { ("central_battle_record_day", "ymd", int.Parse(today.ToString("yyyyMMdd"))),
				("central_battle_record_month", "ym", int.Parse(today.ToString("yyyyMM"))), ("central_battle_record_total", "", 0) })
			{
				Dictionary<string, object> record = user.Table(table).FirstOrDefault(row => User.Int(row["battle_type"]) == battleType && (dateKey == "" || User.Int(row[dateKey]) == date));
				if (record == null)
				{
					record = user.AddRow(table, new Dictionary<string, object> { { "battle_type", battleType }, { "battle_count", 0 }, { "rank_1", 0 }, { "rank_2", 0 }, { "rank_3", 0 }, { "rank_4", 0 }, { "disconnect_count", 0 } });
					if (dateKey != "")
					{
						record[dateKey] = date;
					}
				}
				record["battle_count"] = User.Int(record["battle_count"]) + 1;
				record["rank_" + rank] = User.Int(record["rank_" + rank]) + 1;
				record["rating"] = rating;
				record["disconnect_count"] = User.Int(record["disconnect_count"]) + User.Int(result.GetValueOrDefault("disconnect")?.ToString());
				foreach (string count in new[] { "attack_skill_count", "auxiliary_skill_count", "recovery_skill_count", "other_skill_count", "main_move_count",
					"main_attack_count", "main_skill_count", "main_mission_count", "main_idle_count", "kill_count", "dead_count", "point", "tactical_point",
					"turn_count", "bad_count", "good_count", "cool_count", "fantastic_count", "excellent_count" })
				{
					record[count] = User.Int(record.GetValueOrDefault(count)) + User.Int(result.GetValueOrDefault(count)?.ToString());
				}
				record["sum_seconds"] = Convert.ToDouble(record.GetValueOrDefault("sum_seconds") ?? 0.0) + double.Parse(result.GetValueOrDefault("sum_seconds")?.ToString() ?? "0", System.Globalization.CultureInfo.InvariantCulture);
				record["update_at"] = Users.Now();
			}
		}

		/// <summary>Each reward of the battle type whose rating band the rating has newly come into goes to the user's posts.</summary>
		private static void _SendReward(User user, int battleType, int before, int after)
		{
			foreach (Dictionary<string, object> reward in TopApi.Current(MasterData.Rows("battle_rating_reward")).Where(row => User.Int(row["battle_type"]) == battleType
				&& User.Int(row["start_range"]) <= after && after <= User.Int(row["end_range"]) && !(User.Int(row["start_range"]) <= before && before <= User.Int(row["end_range"]))))
			{
				user.AddRow("user_post", new Dictionary<string, object> {
					{ "post_id", User.Int(reward["post_id"]) }, { "post_admin_id", 0 }, { "post_embed", reward["start_range"].ToString() }, { "count", User.Int(reward["count"]) },
					{ "message_type", 0 }, { "appended_item_type", User.Int(reward["treasure_item_type"]) }, { "item_id", User.Int(reward["item_id"]) },
					{ "expiry_type", User.Int(reward["expiry_type"]) }, { "end_time", DateTime.Now.AddDays(User.Int(reward["recived_at"])).ToString("yyyy-MM-dd HH:mm:ss") }, { "recived_at", "" } });
			}
		}
	}
}
