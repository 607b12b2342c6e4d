/// <summary>
/// Holds the schema version and online_matching rows; its fields match online_matching_member
/// exactly, and only the table name differs.
/// </summary>
public class OnlineMatchingParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class OnlineMatchingParam
{
	public const string TABLE_NAME = "online_matching";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int online_matching_id;				// 3. 対戦ID
	public int user_id;			// 4. ユーザーID
	public string create_at;			// 5. 作成日時
	public string update_at;			// 6. 更新日時
}
