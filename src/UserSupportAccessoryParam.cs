using UnityEngine;
using System;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserSupportAccessoryParamDefine
{
	public int version = 1;
}

/** user_support_accessoryテーブルクラス **/
[Serializable]
public class UserSupportAccessoryParam {

	/// <summary>
	/// Name of the server table this record mirrors. It has exactly 30 slot fields, suffixed 1 to
	/// 30. Code that builds a field name from a slot number must stay inside that range, and adding
	/// a slot means adding a field here as well as a server column.
	/// </summary>
	public  const string TABLE_NAME = "user_support_accessory";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// サポートしてくれる アクセサリ ID 1枠目 
	public int support_accessory_id_1;

	// サポートしてくれる アクセサリ ID 2枠目 
	public int support_accessory_id_2;

	// サポートしてくれる アクセサリ ID 3枠目 
	public int support_accessory_id_3;

	// サポートしてくれる アクセサリ ID 4枠目 
	public int support_accessory_id_4;

	// サポートしてくれる アクセサリ ID 5枠目 
	public int support_accessory_id_5;

	// サポートしてくれる アクセサリ ID 6枠目 
	public int support_accessory_id_6;

	// サポートしてくれる アクセサリ ID 7枠目 
	public int support_accessory_id_7;

	// サポートしてくれる アクセサリ ID 8枠目 
	public int support_accessory_id_8;

	// サポートしてくれる アクセサリ ID 9枠目 
	public int support_accessory_id_9;

	// サポートしてくれる アクセサリ ID 10枠目 
	public int support_accessory_id_10;

	// サポートしてくれる アクセサリ ID 11枠目 
	public int support_accessory_id_11;

	// サポートしてくれる アクセサリ ID 12枠目 
	public int support_accessory_id_12;

	// サポートしてくれる アクセサリ ID 13枠目 
	public int support_accessory_id_13;

	// サポートしてくれる アクセサリ ID 14枠目 
	public int support_accessory_id_14;

	// サポートしてくれる アクセサリ ID 15枠目 
	public int support_accessory_id_15;

	// サポートしてくれる アクセサリ ID 16枠目 
	public int support_accessory_id_16;

	// サポートしてくれる アクセサリ ID 17枠目 
	public int support_accessory_id_17;

	// サポートしてくれる アクセサリ ID 18枠目 
	public int support_accessory_id_18;

	// サポートしてくれる アクセサリ ID 19枠目 
	public int support_accessory_id_19;

	// サポートしてくれる アクセサリ ID 20枠目 
	public int support_accessory_id_20;

	// サポートしてくれる アクセサリ ID 21枠目 
	public int support_accessory_id_21;

	// サポートしてくれる アクセサリ ID 22枠目 
	public int support_accessory_id_22;

	// サポートしてくれる アクセサリ ID 23枠目 
	public int support_accessory_id_23;

	// サポートしてくれる アクセサリ ID 24枠目 
	public int support_accessory_id_24;

	// サポートしてくれる アクセサリ ID 25枠目 
	public int support_accessory_id_25;

	// サポートしてくれる アクセサリ ID 26枠目 
	public int support_accessory_id_26;

	// サポートしてくれる アクセサリ ID 27枠目 
	public int support_accessory_id_27;

	// サポートしてくれる アクセサリ ID 28枠目 
	public int support_accessory_id_28;

	// サポートしてくれる アクセサリ ID 29枠目 
	public int support_accessory_id_29;

	// サポートしてくれる アクセサリ ID 30枠目 
	public int support_accessory_id_30;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
