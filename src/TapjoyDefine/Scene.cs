using UnityEngine;

namespace TapjoyDefine
{
	/// <summary>
	/// Each value is the Japanese label text itself, so changing the text changes the label that
	/// data is grouped under, even when the constant name stays the same.
	/// </summary>
	public class Scene
	{
		/// <summary>
		/// ダンジョンコンティニュー
		/// </summary>
		public const string DUNGEON_CONTINUE = "ダンジョンコンティニュー";
		/// <summary>
		/// ダンジョンクリア後
		/// </summary>
		public const string AFTER_DUNGEON_CLEAR = "ダンジョンクリア後";
		/// <summary>
		/// ダンジョンゲームオーバー後
		/// </summary>
		public const string AFTER_DUNGEON_GAME_OVER = "ダンジョンゲームオーバー後";
		/// <summary>
		/// 対戦後
		/// </summary>
		public const string AFTER_BATTLE = "対戦後";
		/// <summary>
		/// メインメニュー
		/// </summary>
		public const string MAIN_MENU = "メインメニュー";
	}
}
