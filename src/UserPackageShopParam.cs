using UnityEngine;
using System;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserPackageShopParamDefine
{
	public int version = 1;
}

/** user_package_shopテーブルクラス **/
[Serializable]
public class UserPackageShopParam {

	/// <summary>
	/// Name of the server table this record mirrors. The flags below are ints, not bools, so keep
	/// them as ints to match the server data.
	/// </summary>
	public  const string TABLE_NAME = "user_package_shop";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// パッケージID 
	public int package_shop_id;

	// 購入状態フラグ 
	public int is_purchased;

	// 購入可能フラグ 
	public int can_purchase;

	// 期限 
	public int limit_days;

	// 購入日時 
	public string purchased_at;

	// ギフトを受け取ったタイミング 
	public string gift_at;

	// ギフトを受け取った時のレベル 
	public int receive_level;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
