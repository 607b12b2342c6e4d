using UnityEngine;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserTitleParamDefine
{
	public int version = 1;
}

/** user_titleテーブルクラス **/
public class UserTitleParam {

	/// <summary>
	/// Name of the server table this record mirrors; it must match that table exactly.
	/// </summary>
	public  const string TABLE_NAME = "user_title";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// 称号ID 
	public int title_id;

	// 通知フラグ 
	public bool is_get_notice;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
