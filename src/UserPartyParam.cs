using UnityEngine;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserPartyParamDefine
{
	public int version = 1;
}

/** user_partyテーブルクラス **/
public class UserPartyParam {

	/// <summary>
	/// Name of the server table this record mirrors. It has three hero slots: a leader and two
	/// more.
	/// </summary>
	public  const string TABLE_NAME = "user_party";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// パーティ番号 
	public int party_number;

	// リーダースロットの勇者ID 
	public int leader_hero_id;

	// 一人目スロットの勇者ID 
	public int first_party_hero_id;

	// 二人目スロットの勇者ID 
	public int second_party_hero_id;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
