public class BattleRatingRewardParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class BattleRatingRewardParam
{
	public const string TABLE_NAME = "battle_rating_reward";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. 対戦ランク報酬id
	public int battle_type;				// 3. 対戦タイプ
	/// <summary>
	/// start_range and end_range bound the rating band that earns this reward within battle_type.
	/// </summary>
	public int start_range;			// 4. 対戦レーティング(開始)
	public int end_range;			// 5. 対戦レーティング(終了)
	public int treasure_item_type;			// 6. 報酬アイテム番号
	public int item_id;			// 7. アイテムID
	public int category;			// 8. カテゴリー
	public int count;			// 9. 数量
	/// <summary>
	/// These weapon, skill and armor columns share one layout with BlackMarketRateParam and
	/// DungeonStageRewardRateParam. skill_frame_num goes with the four skill ids.
	/// </summary>
	public int weapon_id;			// 10. 杖id
	public int skill_frame_num;			// 11. 技枠数
	public int action_skill_id_1;			// 12. 技1id
	public int action_skill_id_2;			// 13. 技2id
	public int action_skill_id_3;			// 14. 技3id
	public int action_skill_id_4;			// 15. 技4id
	public int weapon_strengthening;			// 16. 杖強化値
	public int armor_type;			// 17. 防具タイプ
	public int armor_id;			// 18. 防具id
	public int passive_skill_id;			// 19. パッシブスキル
	public int armor_strengthening;			// 20. 防具強化値
	public int post_id;			// 21. 定型文ID
	/// <summary>
	/// expiry_type is a bool, while recived_at is an int period before the present can be received.
	/// </summary>
	public bool expiry_type;			// 22. 有効期限指定
	public int recived_at;			// 23. プレゼント受取までの期間
	public string start_at;			// 24. 開始日時
	public string end_at;			// 25. 終了日時
}
