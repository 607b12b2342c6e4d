public class BlackMarketRateParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// The item columns follow the reward layout of BattleRatingRewardParam, with name, icon_id and
/// pricing added.
/// </summary>
public class BlackMarketRateParam
{
	public const string TABLE_NAME = "black_market_rate";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int black_market_id;				// 3. 闇市機能説明
	public int rate;			// 4. ブラックマーケットで扱うアイテムリストＩＤ
	public string name;			// 5. 商品名
	public int icon_id;			// 6. 画像
	public int category;			// 7. カテゴリー
	public int item_type;			// 8. 報酬アイテム番号
	public int item_id;			// 9. アイテムID
	public int count;			// 10. 数量
	public int weapon_id;			// 11. 杖ID
	public int skill_frame_num;			// 12. 技枠数
	public int action_skill_id_1;			// 13. 技1ID
	public int action_skill_id_2;			// 14. 技2ID
	public int action_skill_id_3;			// 15. 技3ID
	public int action_skill_id_4;			// 16. 技4ID
	public int weapon_strengthening;			// 17. 杖強化値
	public int armor_type;			// 18. 防具タイプ
	public int armor_id;			// 19. 防具ID
	public int passive_skill_id;			// 20. パッシブスキル
	public int armor_strengthening;			// 21. 防具強化値
	public int price_type;			// 22. 支払い方法
	/// <summary>
	/// price_type selects the payment method, and item_price is the price of one product.
	/// </summary>
	public int item_price;			// 23. 1商品の値段
}
