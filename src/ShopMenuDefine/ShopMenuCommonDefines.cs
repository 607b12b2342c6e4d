using UnityEngine;


namespace ShopMenuDefine
{
	/// <summary>
	/// 市場の種類を表します
	/// </summary>
	public enum MARKET_TYPE
	{
		/// <summary>
		/// NONE is 0, so it is the value of an unset MARKET_TYPE field.
		/// </summary>
		MARKET_TYPE_NONE,			// 指定なし
		MARKET_TYPE_SHOP,			// ショップ
		MARKET_TYPE_BLACKMARKET,    // 闇市場
	}

	/// <summary>
	/// 闇市場のオープン状態を表します
	/// </summary>
	public enum BLACKMARKET_STATUS
	{
		/// <summary>
		/// Both members here are explicitly or implicitly 0.
		/// </summary>
		BLACKMARKET_STATUS_NONE	,		// 指定なし
		BLACKMARKET_STATUS_PURCHASE = 0,//開催中（シロ）
	}
}
