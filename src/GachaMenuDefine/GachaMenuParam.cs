using UnityEngine;

//-------------------------------------------------
// ガチャメニュー用構造体宣言

namespace GachaMenuDefine
{
	/// <summary>
	/// ガチャ系の種類
	/// </summary>
	public enum GACHA_TYPE
	{
		GACHA_TYPE_NORMAL = 1,   //!< 通常ガチャ
		GACHA_TYPE_EVENT = 2 ,   //!< イベントガチャ
		GACHA_TYPE_BEGINER = 3 ,   //!< 初心者ガチャ
		/// <summary>
		/// Gacha that can be drawn free once a day.
		/// </summary>
		GACHA_TYPE_LIMIT = 4,    //!< 1日1回無料施策用ガチャ
	};

	/// <summary>
	/// ガチャ購入結果の種類
	/// </summary>
	public enum GachaResultType
	{
		NEW_CHARA = 1,	//!< 新規キャラ
		/// <summary>
		/// An already owned character with merit at the maximum, so nothing more is gained.
		/// </summary>
		HAD_CHARA_MAX_MERIT = 2,	//!< 既存キャラ(メリットMAX済み)
		HAD_CHARA_ADD_MERIT = 3,	//!< 既存キャラ(追加でメリットを獲得した場合)
		WEAPON = 4,	//!< 武器
		ARMOR = 5,	//!< 防具
		ATTACHMENT = 6,	//!< アタッチメント(装飾品的扱い)
	};
}
