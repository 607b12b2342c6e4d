using UnityEngine;

//-------------------------------------------------
// ダンジョンセレクトメニュー用構造体宣言

namespace DungeonSelectMenuDefines
{
	///<summary>
	///ダンジョンセレクトメニューに使う定数
	///</summary>
	static class Constants
	{
		/// <summary>
		/// フロア選択用APIメソッドのpath
		/// </summary>
		public const string API_PATH_DUNGEON_LIST = "api/dungeon/list_info";

		///<summary>
		///ダンジョンパネルのパス
		///</summary>
		public const string DUNGEON_PANEL_PATH = "Scene/DungeonSelect/DungeonPanel";

		///<summary>
		///ステージパネルのパス
		///</summary>
		public const string STAGE_PANEL_PATH = "Scene/DungeonSelect/StagePanel";
	};

	/// <summary>
	/// ダンジョン用構造体
	/// </summary>
	public struct DUNGEON_ELEMENT
	{
		public int handle;							//!< ハンドル
		/// <summary>
		/// Links the dungeon to the chapter it belongs to.
		/// </summary>
		public int parentChapterHandle;             //!<親チャプターのハンドル
		public string texturePath;					//!< リソースパス
		public string title;						//!< ダンジョン名
		public string subTitle;						//!< 説明文
		public STATE_TYPE state;					//!< ダンジョンの状態
	};

	///<summary>
	///ダンジョンのタイプ
	///</summary>
	public enum DUNGEON_TYPE
	{
		DUNGEON_TYPE_NONE = 0,			//!< なし
		DUNGEON_TYPE_NORMAL = 1,			//!< メインクエスト
		DUNGEON_TYPE_EVENT = 2,			//!< イベントクエスト
		DUNGEON_TYPE_BATTLE = 3,			//!< バトルステージ
		DUNGEON_TYPE_BEGEINNER = 4,		//!< 初心者クエスト
		/// <summary>
		/// The numbers must match the dungeon type IDs the server returns.
		/// </summary>
		DUNGEON_TYPE_AUTO_BATTLE = 5,	//!< オート戦闘
		DUNGEON_TYPE_TUTORIAL = 6,		//!< チュートリアル
	};

	/// <summary>
	/// ステージ用構造体
	/// </summary>
	public struct STAGE_ELEMENT
	{
		public int handle;							//!< ハンドル
		/// <summary>
		/// Links the stage to the dungeon it belongs to.
		/// </summary>
		public int parentDungeonHandle;             //!< 親ダンジョンハンドル
		public string texturePath;					//!< リソースパス
		public string title;						//!< ステージ名
		public string subTitle;						//!< 説明文
		public STATE_TYPE state;					//!< ステージの状態
	};

	/// <summary>
	/// チャプター種類
	/// </summary>
	public enum CHAPTER_TYPE
	{
		CHAPTER_TYPE_NONE = 0,	//!< なし
		CHAPTER_TYPE_MAIN = 1,	//!< メインクエスト
		CHAPTER_TYPE_EVENT = 2,	//!< イベントクエスト
	};

	/// <summary>
	/// ダンジョン・ステージの状態
	/// </summary>
	public enum STATE_TYPE
	{
		STATE_TYPE_NONE = 0,	//!< 装飾なし
		STATE_TYPE_NEW = 1,		//!< 新規のデータ
		STATE_TYPE_CLEAR = 2,	//!< クッリア済みのデータ
	};

	/// <summary>
	/// ユーザが指定したステージのステータス
	/// </summary>
	public enum USER_STAGE_STATUS
	{
		/// <summary>
		/// Has a NORMAL value that STATE_TYPE lacks, so CLEAR is 3 here but 2 there; convert by
		/// name, not by number.
		/// </summary>
		USER_STAGE_STATUS_NONE = 0,		//!< 装飾なし
		USER_STAGE_STATUS_NEW = 1,		//!< 新規のデータ
		USER_STAGE_STATUS_NORMAL = 2,	//!< 通常のデータ
		USER_STAGE_STATUS_CLEAR = 3,	//!< クッリア済みのデータ
	};
}
