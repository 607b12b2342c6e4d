using UnityEngine;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserItemParamDefine
{
	public int version = 1;
}

/** user_itemテーブルクラス **/
public class UserItemParam {

	/// <summary>
	/// Name of the server table this record mirrors; it must match that table exactly.
	/// </summary>
	public  const string TABLE_NAME = "user_item";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// アイテムマスタID 
	public int item_id;

	// アイテム識別 
	public int item_type;

	// 所持数 
	public int count;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
