using UnityEngine;
using System;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserSupportWeaponParamDefine
{
	public int version = 1;
}

/** user_support_weaponテーブルクラス **/
[Serializable]
public class UserSupportWeaponParam {

	/// <summary>
	/// Name of the server table this record mirrors. It has exactly 30 weapon slot fields, suffixed
	/// 1 to 30, and slot lookups must stay within that range.
	/// </summary>
	public  const string TABLE_NAME = "user_support_weapon";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// サポートしてくれる 武器 ID 1枠目 
	public int support_weapon_id_1;

	// サポートしてくれる 武器 ID 2枠目 
	public int support_weapon_id_2;

	// サポートしてくれる 武器 ID 3枠目 
	public int support_weapon_id_3;

	// サポートしてくれる 武器 ID 4枠目 
	public int support_weapon_id_4;

	// サポートしてくれる 武器 ID 5枠目 
	public int support_weapon_id_5;

	// サポートしてくれる 武器 ID 6枠目 
	public int support_weapon_id_6;

	// サポートしてくれる 武器 ID 7枠目 
	public int support_weapon_id_7;

	// サポートしてくれる 武器 ID 8枠目 
	public int support_weapon_id_8;

	// サポートしてくれる 武器 ID 9枠目 
	public int support_weapon_id_9;

	// サポートしてくれる 武器 ID 10枠目 
	public int support_weapon_id_10;

	// サポートしてくれる 武器 ID 11枠目 
	public int support_weapon_id_11;

	// サポートしてくれる 武器 ID 12枠目 
	public int support_weapon_id_12;

	// サポートしてくれる 武器 ID 13枠目 
	public int support_weapon_id_13;

	// サポートしてくれる 武器 ID 14枠目 
	public int support_weapon_id_14;

	// サポートしてくれる 武器 ID 15枠目 
	public int support_weapon_id_15;

	// サポートしてくれる 武器 ID 16枠目 
	public int support_weapon_id_16;

	// サポートしてくれる 武器 ID 17枠目 
	public int support_weapon_id_17;

	// サポートしてくれる 武器 ID 18枠目 
	public int support_weapon_id_18;

	// サポートしてくれる 武器 ID 19枠目 
	public int support_weapon_id_19;

	// サポートしてくれる 武器 ID 20枠目 
	public int support_weapon_id_20;

	// サポートしてくれる 武器 ID 21枠目 
	public int support_weapon_id_21;

	// サポートしてくれる 武器 ID 22枠目 
	public int support_weapon_id_22;

	// サポートしてくれる 武器 ID 23枠目 
	public int support_weapon_id_23;

	// サポートしてくれる 武器 ID 24枠目 
	public int support_weapon_id_24;

	// サポートしてくれる 武器 ID 25枠目 
	public int support_weapon_id_25;

	// サポートしてくれる 武器 ID 26枠目 
	public int support_weapon_id_26;

	// サポートしてくれる 武器 ID 27枠目 
	public int support_weapon_id_27;

	// サポートしてくれる 武器 ID 28枠目 
	public int support_weapon_id_28;

	// サポートしてくれる 武器 ID 29枠目 
	public int support_weapon_id_29;

	// サポートしてくれる 武器 ID 30枠目 
	public int support_weapon_id_30;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
