/*
 * Gathers the prefab paths for the help list window, detail window and list item, and the help
 * categories as an enum whose members each carry an EnumMeta attribute taking a text key string
 * and two null arguments.
 */
using UnityEngine;

//-------------------------------------------------
// ヘルプ用定数、構造体宣言

namespace HelpDefine
{
	/// <summary>
	/// ヘルプで使用する定数
	/// </summary>
	static class Constants
	{
		/// <summary>
		/// ヘルプの詳細ウインドウのパス
		/// </summary>
		public const string PATH_HELP_DETAIL_WINDOW = "Scene/Help/HelpDetailWindow";
		
		/// <summary>
		/// ヘルプ一覧ウインドウのパス
		/// </summary>
		public const string PATH_HELP_LIST_WINDOW = "Scene/Help/HelpListWindow";
		
		/// <summary>
		/// ヘルプ内のアイテムのパス
		/// </summary>
		public const string PATH_HELP_LIST_ITEM = "Scene/Help/HelpItem";
	};

	/// <summary>
	/// ヘルプシーン構造用
	/// </summary>
	public enum SCENE_TYPE
	{
		/// <summary>
		/// Only this member is set explicitly; the rest count up by one, so SCENE_TYPE_DUNGEON is 1
		/// and SCENE_TYPE_RESOURCE_DOWNLOAD is 15. This shares its name with GameDefines.SCENE_TYPE
		/// but not its numbering, where SCENE_TYPE_DUNGEON is 16.
		/// </summary>
		[EnumMeta("", null, null)] SCENE_TYPE_NONE = 0,	//!< なし
		[EnumMeta("IDC_TEXT_0000082", null, null)] SCENE_TYPE_DUNGEON			,	//!< ダンジョン
		[EnumMeta("IDC_TEXT_0000081", null, null)] SCENE_TYPE_BATTLE				,	//!< クエスト
		[EnumMeta("IDC_TEXT_0001103", null, null)] SCENE_TYPE_CHARACTER			,	//!< ユニット
		[EnumMeta("IDC_TEXT_0000084", null, null)] SCENE_TYPE_ALCHEMY			,	//!< 錬金
		[EnumMeta("IDC_TEXT_0000106", null, null)] SCENE_TYPE_TRAINING			,	//!< 闘技場
		[EnumMeta("IDC_TEXT_0000088", null, null)] SCENE_TYPE_MISSION			,	//!< ミッション
		[EnumMeta("IDC_TEXT_0000089", null, null)] SCENE_TYPE_ITEM				,	//!< アイテム
		[EnumMeta("IDC_TEXT_0000091", null, null)] SCENE_TYPE_SHOP				,	//!< ショップ
		[EnumMeta("IDC_TEXT_0000092", null, null)] SCENE_TYPE_GACHA				,	//!< ガチャ
		[EnumMeta("IDC_TEXT_0000090", null, null)] SCENE_TYPE_POST				,	//!< アンケート
		[EnumMeta("IDC_TEXT_0001002", null, null)] SCENE_TYPE_SUBEQUIP			,	//!< 剥ぎ取りキャラセレクト
		[EnumMeta("IDC_TEXT_0000083", null, null)] SCENE_TYPE_PARTY				,	//!< 編成
		[EnumMeta("IDC_TEXT_0001112", null, null)] SCENE_TYPE_STORY				,	//!< あらすじ
		[EnumMeta("IDC_TEXT_0000077", null, null)] SCENE_TYPE_BATTLE_RECORD		,	//!< バトル履歴
		/// <summary>
		/// Like SCENE_TYPE_NONE, this member passes an empty first EnumMeta argument where the
		/// other members pass a text key.
		/// </summary>
		[EnumMeta("", null, null)] SCENE_TYPE_RESOURCE_DOWNLOAD	,	//!< リソースダウンロード
	};
}
