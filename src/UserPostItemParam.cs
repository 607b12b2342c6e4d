using UnityEngine;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserPostItemParamDefine
{
	public int version = 1;
}

/** user_post_itemテーブルクラス **/
public class UserPostItemParam {

	/// <summary>
	/// Name of the server table this record mirrors. Rows link to a mail entry through
	/// user_post_id.
	/// </summary>
	public  const string TABLE_NAME = "user_post_item";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーへ送付した郵便ID 
	public int user_post_id;

	// プレゼント管理者ID 
	public int post_admin_id;

	// ユーザーID 
	public int user_id;

	// ユーザーへ送付したアイテムID 
	public int item_id;

	// アイテム識別 
	public int category;

	// ユーザーへ送付したアイテムの所持数 
	public int count;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
