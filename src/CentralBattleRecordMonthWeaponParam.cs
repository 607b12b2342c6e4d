public class CentBattleRecordMonthWeaponParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// Monthly weapon use per user, battle_type and weapon_type. Its define class is spelled with a
/// Cent prefix, so a search on the Central prefix misses it.
/// </summary>
public class CentralBattleRecordMonthWeaponParam
{
	public const string TABLE_NAME = "central_battle_record_month_weapon";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int battle_type;		// 3. （複数定義）1: メイン、2: サブ
	public int user_id;			// 4. ユーザーID
	public int ym;			// 5. 年月
	public int weapon_type;			// 6. 武器タイプ
	public int use_count;			// 7. 使用した回数
	public string create_at;			// 8. 作成日時
	public string update_at;			// 9. 更新日時
}
