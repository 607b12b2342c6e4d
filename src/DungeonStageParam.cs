public class DungeonStageParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class DungeonStageParam
{
	public const string TABLE_NAME = "dungeon_stage";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. ダンジョン画面ID
	public int dungeon_id;			// 3. 親ダンジョンシーケンス
	public string name;			// 4. ステージ名
	public string detail;			// 5. 概要
	public int stage_order;			// 6. 表示順
	public int banner_id;			// 7. バナー画像ＩＤ
	/// <summary>
	/// Numbered 23 in its comment even though it sits eighth. The column numbers here do not follow
	/// field order.
	/// </summary>
	public int dungeon_stage_treasure_item_group_id;			// 23. ダンジョン報酬アイテムグループＩＤ
	/// <summary>
	/// Links to the stage that follows, so stages form a chain by id.
	/// </summary>
	public int next_dungeon_stage_id;			// 26. 次のダンジョンステージID
	public int clear_exp;			// 8. クリア報酬経験値
	public int clear_money;			// 9. クリア報酬ゴールド
	public int dungeon_stage_reward_rate_group_id;			// 10. 特典グループ
	public int jail_appear_rate;			// 11. 牢獄発見率
	public int jail_rate_group_id;			// 12. 牢獄抽選テーブル
	public int destiny_card_rate_group_id;			// 47. デスティニーカード抽選テーブル
	/// <summary>
	/// frame_texture_id is a string, while banner_id is an int.
	/// </summary>
	public string frame_texture_id;			// 13. 特典画像
	public int treasure_item_type;			// 14. 報酬アイテム番号
	public int item_id;			// 15. アイテムID
	public int category;			// 16. カテゴリー
	public int count;			// 17. 数量
	public int post_id;			// 18. 定型文ID
	public bool expiry_type;			// 19. 有効期限指定
	public int recived_at;			// 20. プレゼント受取までの期間
}
