/*
 * Constants for posting battle results: the result API path plus the JSON key names. ResponseKey
 * lists fields read back, and RequestKey lists the fields sent, grouped under comments naming the
 * source that fills each group.
 */
using UnityEngine;

namespace BattleResultDefine
{
	/// <summary>
	/// Static holder for the result API path; the constructor below is private, so the class cannot
	/// be instantiated.
	/// </summary>
	public class Constants
	{
		public const string API_PATH = "api/online/battle/result";
		
		private Constants()
		{
		}
	}
	
	/// <summary>
	/// USER_ID here and USER_ID in RequestKey are separate constants that hold the same string, so
	/// code must qualify them by class name.
	/// </summary>
	public class ResponseKey
	{
		public const string LOG_BATTLE_LIST = "log_battle_list";

		//BattleResult.cs
		public const string USER_ID = "user_id";
		public const string RATING = "rating";
	}


	/// <summary>
	/// Keys for the result request body; only the string values reach the server, so identifiers
	/// and wire names can differ.
	/// </summary>
	public class RequestKey
	{
		public const string BATTLE_DATA = "battle_data";

		//BattleResult.cs
		public const string USER_ID = "user_id";
		public const string RANK = "rank";

		//GameDefines.cs
		public const string ATTACK_SKILL_COUNT = "attack_skill_count";
		public const string AUXILIARY_SKILL_COUNT = "auxiliary_skill_count";
		public const string RECOVERY_SKILL_COUNT = "recovery_skill_count";
		public const string OTHER_SKILL_COUNT = "other_skill_count";
		public const string MAIN_MOVE_COUNT = "main_move_count";
		public const string MAIN_ATTACK_COUNT = "main_attack_count";
		public const string MAIN_SKILL_COUNT = "main_skill_count";
		public const string MAIN_MISSION_COUNT = "main_mission_count";
		public const string MAIN_IDLE_COUNT = "main_idle_count";
		public const string KILL_COUNT = "kill_count";
		public const string DEAD_COUNT = "dead_count";
		public const string POINT = "point";
		public const string TACTICAL_POINT = "tactical_point";
		public const string TURN_COUNT = "turn_count";
		public const string SUM_SECONDS = "sum_seconds";
		public const string DISCONNECT = "disconnect";
		public const string TACTICAL_RANK_TYPE = "tactical_rank_type";

		//PracticeManager.cs
		public const string GOOD_COUNT = "good_count";
		public const string COOL_COUNT = "cool_count";
		public const string FANTASTIC_COUNT = "fantastic_count";
		public const string EXCELLENT_COUNT = "excellent_count";
		

		//ItemDropResult.cs
		public const string ITEM_LIST = "item_list";
		public const string TREASURE_ITEM_RATE_ID = "treasure_item_rate_id";
		public const string COUNT = "count";
		/// <summary>
		/// The identifier is HT_DATA but the key sent is "hp_data", so a search by wire name must
		/// look for "hp_data".
		/// </summary>
		public const string HT_DATA = "hp_data";

		//JsonManager_BattleLog.cs
		public const string LEADER = "leader";
		public const string BUDDY_1 = "buddy_1";
		public const string BUDDY_2 = "buddy_2";
	}
}
