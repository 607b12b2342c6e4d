public class CentralBattleRecordDayWeaponParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// One use count per user, day, battle_type and weapon_type. Here user_id comes before ymd, the
/// reverse of the day record.
/// </summary>
public class CentralBattleRecordDayWeaponParam
{
	public const string TABLE_NAME = "central_battle_record_day_weapon";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int battle_type;		// 3. （複数定義）1: メイン、2: サブ
	public int user_id;			// 4. ユーザーID
	public int ymd;			// 5. 年月日(yyyyMMdd)
	public int weapon_type;			// 6. 武器タイプ
	public int use_count;			// 7. 使用した回数
	public string create_at;			// 8. 作成日時
	public string update_at;			// 9. 更新日時
}
