/*
 * Holds the battle menu's record type enum and string constants: a title text key, two server API
 * paths and resource paths for the menu button, reward window and list item, enemy analysis, enemy
 * camera and defeat effect.
 */
namespace BattleMenuDefine
{
	/// <summary>
	/// Starts at 1, so default(BATTLE_RECORD_TYPE), which is 0, names no member; AI_BATTLE is
	/// implicitly 2.
	/// </summary>
	public enum BATTLE_RECORD_TYPE
	{
		NORMAL_BATTLE = 1,	// 通常対戦
		AI_BATTLE		// AI対戦
	}

	/// <summary>
	/// (Add Only District)
	/// 
	/// </summary>
	internal static class Constants
	{
		public const string MSG_KEY_TITLE = "IDC_TEXT_0000230";				// 戦闘

		// APIパス
		public const string API_PATH_LIST_INFO = "api/online/battle/list_info";
		public const string API_PATH_REWARD_LIST_INFO = "api/online/battle/reward_list_info";

		public const string PATH_BATTLE_MENU_BUTTON = "Scene/Battle/BattleMenuButton";		// 対戦メニューボタン設定ファイルのパス
		public const string PATH_BATTLE_REWARD_WINDOW = "Scene/BattleRecord/BattleRewardWindow";		// 報酬ウインドウ
		public const string PATH_BATTLE_REWARD_LIST_ITEM = "Scene/BattleRecord/BattleRewardListItem";		// 報酬リストのアイテム

		public const string PATH_ENEMY_ANALYZE = "Scene/Battle/EnemyAnalyzeWindow";

		public const string PATH_ENEMY_VIEW_CAMERA = "Scene/Battle/EnemyViewCamera";

		public const string PATH_PLAYER_DEFEAT = "Defeat/Defeat";							// 敗北時演出
	};
}
