public class CentralAdParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// Same fields as OnlineMatchingParam and OnlineMatchingMemberParam: a match id and a user id, with
/// create and update stamps kept as strings.
/// </summary>
public class CentralAdParam
{
	public const string TABLE_NAME = "central_ad";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int online_matching_id;				// 3. 対戦ID
	public int user_id;			// 4. ユーザーID
	public string create_at;			// 5. 作成日時
	public string update_at;			// 6. 更新日時
}
