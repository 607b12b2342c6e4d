/// <summary>
/// Holds the schema version and online_matching_member rows linking a user id to a match id, with
/// creation and update times as strings.
/// </summary>
public class OnlineMatchingMemberParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class OnlineMatchingMemberParam
{
	public const string TABLE_NAME = "online_matching_member";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int online_matching_id;				// 3. 対戦ID
	public int user_id;			// 4. ユーザーID
	public string create_at;			// 5. 作成日時
	public string update_at;			// 6. 更新日時
}
