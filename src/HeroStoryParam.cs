public class HeroStoryParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class HeroStoryParam
{
	public const string TABLE_NAME = "hero_story";

	public int number;		// 1. テーブル内シーケンス
	public int id;		// 2. ID
	public int hero_id;		// 3. キャラマスタID
	public int hero_index;		// 4. ストーリー用タブに表示する置面のインデックス
	public string title;		// 5. ストーリーのタイトル
	/// <summary>
	/// A story has both a resource_name and a resource_id, and both comments call it resource_id.
	/// </summary>
	public string resource_name;		// 6. ストーリーに該当するresource_id
	public int resource_id;		// 7. ストーリーに該当するresource_id
	public int unlock_level;		// 8. 開放のキャラレベル
	/// <summary>
	/// Two separate unlock prices, one in money and one in magic stones, next to unlock_level.
	/// </summary>
	public int money_price;		// 9. ゴールドでの解放コスト
	public int magic_stone_price;		// 10. 魔法石での解放コスト
}
