public class CentBattleRecordTotalWeaponParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// All-time weapon use per user, battle_type and weapon_type, with no date key. Its define class
/// also uses the Cent prefix.
/// </summary>
public class CentralBattleRecordTotalWeaponParam
{
	public const string TABLE_NAME = "central_battle_record_total_weapon";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int battle_type;		// 3. （複数定義）1: メイン、2: サブ
	public int user_id;			// 4. ユーザーID
	public int weapon_type;			// 5. 武器タイプ
	public int use_count;			// 6. 使用した回数
	public string create_at;			// 7. 作成日時
	public string update_at;			// 8. 更新日時
}
