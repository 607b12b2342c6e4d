public class ConditionsParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class ConditionsParam
{
	public const string TABLE_NAME = "conditions";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. 状態ＩＤ
	public string name;			// 3. 状態名
	public int condition_type;			// 4. 状態効果タイプ
	/// <summary>
	/// remain_turn gives the duration in turns. value_1 to value_4 are generic, unnamed effect
	/// values.
	/// </summary>
	public int remain_turn;			// 5. 残りターン
	public string icon_file_name;			// 6. アイコン画像ファイル名
	public bool condition_not_dissable_flag;			// 7. 状態効果無効フラグ
	public bool recovery_flag;			// 8. 攻撃被弾時回復フラグ
	public int value_1;			// 9. 効果値１
	public int value_2;			// 10. 効果値２
	public int value_3;			// 11. 効果値３
	public int value_4;			// 12. 効果値４
}
