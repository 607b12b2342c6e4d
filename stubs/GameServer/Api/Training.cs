// The game server stand-in's api/training paths (TrainingMenuComponent and its windows): the rooms opened for gems,
// a hero's training started for money and ended on time (or at once for gems, or stopped without reward), with its
// experience and level-up points, and the boost that speeds the trainings for a while.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class TrainingApi
	{
		// the boosts offered (TrainingBoostParam: boost_type as TRAINING_BOOST_DATA's row, its gems) and how long one lasts
		private static readonly int[][] BOOSTS = { new[] { 1, 10 }, new[] { 2, 20 } };
		private static readonly TimeSpan BOOST_TIME = TimeSpan.FromHours(1);
		// the speed of a boost type (TRAINING_BOOST_DATA's first column) and the points a hero gets for each level
		private static readonly int[] BOOST_SPEED = { 1, 2, 3 };
		private const int POINTS_PER_LEVEL = 3;
		private const string DATE = "yyyy-MM-dd HH:mm:ss";

		[Api("api/training/list_info")]
		public static object ListInfo(Request request)
		{
			User user = request.User;
			user.Row.TryAdd("end_boost_at", Users.Now());
			return new Dictionary<string, object> {
				{ "user", user.Row }, { "user_hero_list", user.Table("user_hero") }, { "user_weapon_list", user.Table("user_weapon") }, { "user_armor_list", user.Table("user_armor") },
				{ "user_training_list", user.Table("user_training") }, { "now_date", Users.Now() },
				{ "boost_list", BOOSTS.Select(boost => new Dictionary<string, object> { { "boost_type", boost[0] }, { "use_magic_stone", boost[1] } }).ToList() } };
		}

		/// <summary>A room is opened once, for its gems.</summary>
		[Api("api/training/open")]
		public static object Open(Request request)
		{
			User user = request.User;
			int trainingId = User.Int(request.Form.GetValueOrDefault("training_id"));
			Dictionary<string, object> room = HeroApi.Master("training", trainingId);
			if (user.Table("user_training").Any(row => User.Int(row["training_id"]) == trainingId))
			{
				throw new ApiException(ApiException.TO_TOP, "this room is open already");
			}
			user.PayGems(User.Int(room["magic_stone_count"]));
			user.AddRow("user_training", new Dictionary<string, object> { { "training_id", trainingId }, { "training_menu_id", 0 }, { "user_hero_id", 0 }, { "finish_date", null }, { "calc_boost_date", null } });
			return _Answer(user);
		}

		/// <summary>A hero not in training starts a menu in a free room of the user's, for the menu's money.</summary>
		[Api("api/training/start")]
		public static object Start(Request request)
		{
			User user = request.User;
			Dictionary<string, object> room = _Room(user, request);
			Dictionary<string, object> menu = HeroApi.Master("training_menu", User.Int(request.Form.GetValueOrDefault("training_menu_id")));
			int heroId = User.Int(user.Find("user_hero", User.Int(request.Form.GetValueOrDefault("user_hero_id")))["id"]);
			if (User.Int(room["training_menu_id"]) != 0 || user.Table("user_training").Any(row => User.Int(row["user_hero_id"]) == heroId))
			{
				throw new ApiException(ApiException.TO_TOP, "the room or the hero is busy");
			}
			user.Pay(User.Int(menu["money"]));
			DateTime now = DateTime.Now;
			double minutes = User.Int(menu["minute"]) / (double)(_Boosted(user, now) ? BOOST_SPEED[User.Int(user.Row["boost_type"])] : 1);
			room["training_menu_id"] = User.Int(menu["id"]);
			room["user_hero_id"] = heroId;
			room["finish_date"] = now.AddMinutes(minutes).ToString(DATE);
			room["calc_boost_date"] = now.ToString(DATE);
			return _Answer(user);
		}

		/// <summary>A boost for its gems; the trainings under way end sooner by its speed.</summary>
		[Api("api/training/boost")]
		public static object Boost(Request request)
		{
			User user = request.User;
			int[] boost = BOOSTS.FirstOrDefault(b => b[0] == User.Int(request.Form.GetValueOrDefault("boost_type")));
			DateTime now = DateTime.Now;
			if (boost == null || _Boosted(user, now))
			{
				throw new ApiException(ApiException.TO_TOP, "no such boost now");
			}
			user.PayGems(boost[1]);
			user.Row["boost_type"] = boost[0];
			user.Row["end_boost_at"] = now.Add(BOOST_TIME).ToString(DATE);
			foreach (Dictionary<string, object> room in user.Table("user_training").Where(row => row["finish_date"] != null))
			{
				DateTime finish = DateTime.Parse((string)room["finish_date"]);
				room["finish_date"] = (finish > now ? now.AddTicks((finish - now).Ticks / BOOST_SPEED[boost[0]]) : finish).ToString(DATE);
				room["calc_boost_date"] = now.ToString(DATE);
			}
			return _Answer(user);
		}

		/// <summary>A training stopped frees the room and the hero, with no reward and no money back.</summary>
		[Api("api/training/stop")]
		public static object Stop(Request request)
		{
			Dictionary<string, object> room = _Busy(request.User, request);
			_Free(room);
			return _Answer(request.User);
		}

		[Api("api/training/finish")]
		public static object Finish(Request request)
		{
			Dictionary<string, object> room = _Busy(request.User, request);
			if (DateTime.Parse((string)room["finish_date"]) > DateTime.Now)
			{
				throw new ApiException(ApiException.TO_TOP, "the training is not over yet");
			}
			return _Reward(request.User, room);
		}

		/// <summary>A training ended at once, for the menu's gems.</summary>
		[Api("api/training/quick_finish")]
		public static object QuickFinish(Request request)
		{
			Dictionary<string, object> room = _Busy(request.User, request);
			request.User.PayGems(User.Int(HeroApi.Master("training_menu", User.Int(room["training_menu_id"]))["magic_stone_count"]));
			return _Reward(request.User, room);
		}

		// the menu's experience to the hero, with the levels (hero_level) it reaches up to the hero's max and their points
		private static Dictionary<string, object> _Reward(User user, Dictionary<string, object> room)
		{
			Dictionary<string, object> menu = HeroApi.Master("training_menu", User.Int(room["training_menu_id"]));
			Dictionary<string, object> hero = user.Find("user_hero", User.Int(room["user_hero_id"]));
			int maxLevel = User.Int(HeroApi.Master("hero", User.Int(hero["hero_id"]))["max_level"]);
			int beforeLevel = User.Int(hero["level"]), beforeExp = User.Int(hero["experience_point"]);
			int afterExp = beforeExp + User.Int(menu["exp"]);
			int afterLevel = MasterData.Rows("hero_level").Where(row => User.Int(row["exp"]) <= afterExp).Select(row => User.Int(row["level"])).DefaultIfEmpty(beforeLevel).Max();
			afterLevel = Math.Min(maxLevel, Math.Max(beforeLevel, afterLevel));
			int points = (afterLevel - beforeLevel) * POINTS_PER_LEVEL;
			hero["experience_point"] = afterExp;
			hero["level"] = afterLevel;
			hero["levelup_point"] = User.Int(hero["levelup_point"]) + points;
			_Free(room);
			Dictionary<string, object> answer = _Answer(user);
			answer["user_hero_list"] = user.Table("user_hero");
			answer["hero_id"] = hero["hero_id"];
			answer["before_level"] = beforeLevel;
			answer["after_level"] = afterLevel;
			answer["before_exp"] = beforeExp;
			answer["after_exp"] = afterExp;
			answer["level_up_point"] = points;
			answer["levelup_point_detail"] = Enumerable.Repeat(POINTS_PER_LEVEL, afterLevel - beforeLevel).ToList();
			return answer;
		}

		private static Dictionary<string, object> _Room(User user, Request request)
		{
			int trainingId = User.Int(request.Form.GetValueOrDefault("training_id"));
			return user.Table("user_training").FirstOrDefault(row => User.Int(row["training_id"]) == trainingId) ?? throw new ApiException(ApiException.TO_TOP, "this room is not open");
		}

		private static Dictionary<string, object> _Busy(User user, Request request)
		{
			Dictionary<string, object> room = _Room(user, request);
			return User.Int(room["training_menu_id"]) != 0 ? room : throw new ApiException(ApiException.TO_TOP, "no training in this room");
		}

		private static void _Free(Dictionary<string, object> room)
		{
			room["training_menu_id"] = room["user_hero_id"] = 0;
			room["finish_date"] = room["calc_boost_date"] = null;
		}

		private static bool _Boosted(User user, DateTime now)
		{
			return user.Row.GetValueOrDefault("end_boost_at") is string end && DateTime.Parse(end) > now;
		}

		private static Dictionary<string, object> _Answer(User user)
		{
			return new Dictionary<string, object> { { "user", user.Row }, { "user_magic_stone", user.MagicStone }, { "user_training_list", user.Table("user_training") }, { "now_date", Users.Now() } };
		}
	}
}
