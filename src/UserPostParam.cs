using UnityEngine;
using System;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserPostParamDefine
{
	public int version = 1;
}

/** user_postテーブルクラス **/
[Serializable]
public class UserPostParam {

	/// <summary>
	/// Name of the server table this record mirrors. Attachment rows in the user_post_* tables
	/// point back to this id.
	/// </summary>
	public  const string TABLE_NAME = "user_post";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// 郵便ID 
	public int post_id;

	// プレゼント管理者ID 
	public int post_admin_id;

	// 郵便埋め込み文章 
	public string post_embed;

	// ユーザーへ送付したアイテム数 
	public int count;

	// メッセージ識別ID 
	public int message_type;

	// アイテム同時付与ID 
	public int appended_item_type;

	// プレゼント管理者のプレゼント期限値 
	public bool expiry_type;

	// 期限時間 
	public string end_time;

	// 受け取り日時 
	public string recived_at;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
