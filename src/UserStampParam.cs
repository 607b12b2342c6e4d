using UnityEngine;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserStampParamDefine
{
	public int version = 1;
}

/** user_stampテーブルクラス **/
public class UserStampParam {

	/// <summary>
	/// Name of the server table this record mirrors; it must match that table exactly.
	/// </summary>
	public  const string TABLE_NAME = "user_stamp";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// スタンプ報酬マスタID 
	public int stamp_reward_id;

	// スタンプ所持数 
	public int count;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
