public class CentralBattleRecordTotalParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// All-time counters with no date column. From rating onward, each column number is one lower than
/// in the day and month tables.
/// </summary>
public class CentralBattleRecordTotalParam : CentralBattleRecordData
{
	public const string TABLE_NAME = "central_battle_record_total";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int battle_type;		// 3. （複数定義）1: メイン、2: サブ
	public int user_id;			// 4. ユーザーID
	public int rating;			// 5. 戦闘評価点
	public int rank_1;			// 6. 順位１回数
	public int rank_2;			// 7. 順位２回数
	public int rank_3;			// 8. 順位３回数
	public int rank_4;			// 9. 順位４回数
	public int attack_skill_count;			// 10. アタッカーの行動種類回数
	public int auxiliary_skill_count;			// 11. アシストの行動種類回数
	public int recovery_skill_count;			// 12. 回復の行動種類回数
	public int other_skill_count;			// 13. その他のスキル回数
	public int main_move_count;			// 14. 戦闘行動の種類回数
	public int main_attack_count;			// 15. 攻撃する回数
	public int main_skill_count;			// 16. スキルを使用する回数
	public int main_mission_count;			// 17. 回復する回数
	public int main_idle_count;			// 18. パスする回数
	public int tactical_point;			// 19. 戦術ポイント
	public int turn_count;			// 20. ターン数
	public int bad_count;			// 21. ブラボー（BAD）回数
	public int good_count;			// 22. ブラボー（GOOD）回数
	public int cool_count;			// 23. ブラボー（COOL）回数
	public int fantastic_count;			// 24. ブラボー（FANTASTIC）回数
	public int excellent_count;			// 25. ブラボー（EXCELLENT）回数
	public string create_at;			// 26. 作成日時
	public string update_at;			// 27. 更新日時
}
