namespace GameDefines
{
	/// <summary>
	/// 購入メニューのタイプ(GEM_DATA_INFO.shop_type、サーバーへ shop_type として送る)
	/// </summary>
	public enum ShopType
	{
		MagicStone = 1,	// 魔法石
		Package = 2,	// パッケージ
	}
}
