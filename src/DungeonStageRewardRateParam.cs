public class DungeonStageRewardRateParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class DungeonStageRewardRateParam
{
	public const string TABLE_NAME = "dungeon_stage_reward_rate";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int group_id;			// 3. 報酬テーブルＩＤ
	public int treasure_item_type;			// 4. 報酬アイテム番号
	public int item_id;			// 5. アイテムID
	/// <summary>
	/// Numbered 37 while its neighbours are 5 and 6.
	/// </summary>
	public int category;			// 37. カテゴリー
	public int count;			// 6. 数量
	public int weapon_id;			// 7. 杖ID
	public int skill_frame_num;			// 8. 技枠数
	public int action_skill_id_1;			// 9. 技1ID
	public int action_skill_id_2;			// 10. 技2ID
	public int action_skill_id_3;			// 11. 技3ID
	public int action_skill_id_4;			// 12. 技4ID
	public int weapon_strengthening;			// 13. 杖強化値
	public int armor_type;			// 14. 防具タイプ
	public int armor_id;			// 15. 防具ID
	public int passive_skill_id;			// 16. パッシブスキル
	public int armor_strengthening;			// 17. 防具強化値
	/// <summary>
	/// rate is the lottery weight of this reward within group_id.
	/// </summary>
	public int rate;			// 18. 抽選割合
	public int post_id;			// 19. 定型文ID
	public bool expiry_type;			// 20. 有効期限指定
	public int recived_at;			// 21. プレゼント受取までの期間
}
