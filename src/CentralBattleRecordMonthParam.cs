public class CentralBattleRecordMonthParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// Monthly form of the day record, with the same counters and the same base class.
/// </summary>
public class CentralBattleRecordMonthParam : CentralBattleRecordData
{
	public const string TABLE_NAME = "central_battle_record_month";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int battle_type;		// 3. （複数定義）1: メイン、2: サブ
	/// <summary>
	/// Six-digit yyyyMM, not the eight-digit ymd of the day tables, so the two cannot be compared
	/// directly. Dividing a ymd by 100 gives its ym.
	/// </summary>
	public int ym;			// 4. 日付(yyyyMM)
	public int user_id;			// 5. ユーザーID
	public int rating;			// 6. 戦闘評価点
	public int rank_1;			// 7. 順位１回数
	public int rank_2;			// 8. 順位２回数
	public int rank_3;			// 9. 順位３回数
	public int rank_4;			// 10. 順位４回数
	public int attack_skill_count;			// 11. アタッカーの行動種類回数
	public int auxiliary_skill_count;			// 12. アシストの行動種類回数
	public int recovery_skill_count;			// 13. 回復の行動種類回数
	public int other_skill_count;			// 14. その他のスキル回数
	public int main_move_count;			// 15. 戦闘行動の種類回数
	public int main_attack_count;			// 16. 攻撃する回数
	public int main_skill_count;			// 17. スキルを使用する回数
	public int main_mission_count;			// 18. 回復する回数
	public int main_idle_count;			// 19. パスする回数
	public int tactical_point;			// 20. 戦術ポイント
	public int turn_count;			// 21. ターン数
	public int bad_count;			// 22. ブラボー（BAD）回数
	public int good_count;			// 23. ブラボー（GOOD）回数
	public int cool_count;			// 24. ブラボー（COOL）回数
	public int fantastic_count;			// 25. ブラボー（FANTASTIC）回数
	public int excellent_count;			// 26. ブラボー（EXCELLENT）回数
	public string create_at;			// 27. 作成日時
	public string update_at;			// 28. 更新日時
}
