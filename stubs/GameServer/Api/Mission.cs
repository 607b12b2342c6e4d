// The game server stand-in's api/mission paths: the missions of master data "mission" and "mission_detail", each
// detail's progress counted from what the user has done (draws, buys, heroes held), as MissionWindow._LoadByJSON
// reads it; a cleared mission's reward is received once (one, or all of a mission type).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		private readonly Dictionary<int, int> m_menuCounts = new Dictionary<int, int>();

		/// <summary>Counts what the user did toward a mission condition (MissionApi.CONDITION_*).</summary>
		public void MenuCount(int condition, int count)
		{
			m_menuCounts[condition] = m_menuCounts.GetValueOrDefault(condition) + count;
			MissionApi.Refresh(this);
		}

		public int MenuCounted(int condition) => condition == MissionApi.CONDITION_HEROES ? Table("user_hero").Count : m_menuCounts.GetValueOrDefault(condition);
	}

	public static class MissionApi
	{
		// MissionDetailParam.conditions
		public const int CONDITION_GACHA_DRAW = 1;
		public const int CONDITION_SHOP_BUY = 2;
		public const int CONDITION_HEROES = 3;
		// UserMissionDetailParam.status (MISSION_STATE): in progress, cleared, reward received
		public const int IN_PROGRESS = 0;
		public const int CLEARED = 1;
		public const int RECEIVED = 2;

		[Api("api/mission/list_info")]
		public static object ListInfo(Request request)
		{
			Refresh(request.User);
			return new Dictionary<string, object> {
				{ "mission_list", MasterData.Rows("mission") },
				{ "mission_detail_list", MasterData.Rows("mission_detail") },
				{ "user_mission_detail_list", request.User.Table("user_mission_detail") } };
		}

		[Api("api/mission/receive_reward")]
		public static object ReceiveReward(Request request)
		{
			int detailId = User.Int(request.Form.GetValueOrDefault("mission_detail_id"));
			Refresh(request.User);
			Dictionary<string, object> mission = request.User.Table("user_mission_detail").FirstOrDefault(row => User.Int(row["mission_detail_id"]) == detailId && User.Int(row["status"]) == CLEARED)
				?? throw new ApiException(ApiException.TO_TOP, "the mission is not cleared, or its reward was received");
			_Receive(request.User, mission);
			return new Dictionary<string, object> { { "user", request.User.Row }, { "user_magic_stone", request.User.MagicStone } };
		}

		[Api("api/mission/receive_reward_multi")]
		public static object ReceiveRewardMulti(Request request)
		{
			int missionType = User.Int(request.Form.GetValueOrDefault("mission_type"));
			Refresh(request.User);
			List<Dictionary<string, object>> cleared = request.User.Table("user_mission_detail").Where(row => User.Int(row["status"]) == CLEARED
				&& User.Int(MenuRewards.Master("mission", User.Int(_Detail(row)["mission_id"]))["mission_type"]) == missionType).ToList();
			if (cleared.Count == 0)
			{
				throw new ApiException(ApiException.TO_TOP, "no reward to receive");
			}
			cleared.ForEach(mission => _Receive(request.User, mission));
			return new Dictionary<string, object> { { "user", request.User.Row }, { "user_magic_stone", request.User.MagicStone } };
		}

		/// <summary>Each mission detail's row of the user, its count and status from the user's counts.</summary>
		public static void Refresh(User user)
		{
			List<Dictionary<string, object>> rows = user.Table("user_mission_detail");
			foreach (Dictionary<string, object> detail in MasterData.Rows("mission_detail"))
			{
				Dictionary<string, object> row = rows.FirstOrDefault(mission => User.Int(mission["mission_detail_id"]) == User.Int(detail["id"]))
					?? user.AddRow("user_mission_detail", new Dictionary<string, object> { { "mission_detail_id", User.Int(detail["id"]) }, { "count", 0 }, { "status", IN_PROGRESS }, { "achieve_at", "" } });
				int need = User.Int(detail["count"]);
				if (User.Int(row["status"]) == IN_PROGRESS)
				{
					row["count"] = Math.Min(need, user.MenuCounted(User.Int(detail["conditions"])));
					if (User.Int(row["count"]) >= need)
					{
						row["status"] = CLEARED;
						row["achieve_at"] = Users.Now();
					}
				}
			}
		}

		// the detail's reward (MISSION_REWARD_TYPE: item, gems, gold), and the mission's reward is taken
		private static void _Receive(User user, Dictionary<string, object> mission)
		{
			Dictionary<string, object> detail = _Detail(mission);
			MenuRewards.Give(user, MenuRewards.OfRewardType(User.Int(detail["reward_type"])), User.Int(detail["item_id"]), User.Int(detail["reward_count"]));
			mission["status"] = RECEIVED;
			mission["update_at"] = Users.Now();
		}

		private static Dictionary<string, object> _Detail(Dictionary<string, object> mission) => MenuRewards.Master("mission_detail", User.Int(mission["mission_detail_id"]));
	}
}
