using UnityEngine;
using System;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserSupportBodyArmorParamDefine
{
	public int version = 1;
}

/** user_support_body_armorテーブルクラス **/
[Serializable]
public class UserSupportBodyArmorParam {

	/// <summary>
	/// Name of the server table this record mirrors. It has exactly 30 body armor slot fields,
	/// suffixed 1 to 30. Slot numbers outside 1 to 30 have no field, and a new slot needs both a
	/// field here and a server column.
	/// </summary>
	public  const string TABLE_NAME = "user_support_body_armor";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// サポートしてくれる 胴装備 ID 1枠目 
	public int support_body_armor_id_1;

	// サポートしてくれる 胴装備 ID 2枠目 
	public int support_body_armor_id_2;

	// サポートしてくれる 胴装備 ID 3枠目 
	public int support_body_armor_id_3;

	// サポートしてくれる 胴装備 ID 4枠目 
	public int support_body_armor_id_4;

	// サポートしてくれる 胴装備 ID 5枠目 
	public int support_body_armor_id_5;

	// サポートしてくれる 胴装備 ID 6枠目 
	public int support_body_armor_id_6;

	// サポートしてくれる 胴装備 ID 7枠目 
	public int support_body_armor_id_7;

	// サポートしてくれる 胴装備 ID 8枠目 
	public int support_body_armor_id_8;

	// サポートしてくれる 胴装備 ID 9枠目 
	public int support_body_armor_id_9;

	// サポートしてくれる 胴装備 ID 10枠目 
	public int support_body_armor_id_10;

	// サポートしてくれる 胴装備 ID 11枠目 
	public int support_body_armor_id_11;

	// サポートしてくれる 胴装備 ID 12枠目 
	public int support_body_armor_id_12;

	// サポートしてくれる 胴装備 ID 13枠目 
	public int support_body_armor_id_13;

	// サポートしてくれる 胴装備 ID 14枠目 
	public int support_body_armor_id_14;

	// サポートしてくれる 胴装備 ID 15枠目 
	public int support_body_armor_id_15;

	// サポートしてくれる 胴装備 ID 16枠目 
	public int support_body_armor_id_16;

	// サポートしてくれる 胴装備 ID 17枠目 
	public int support_body_armor_id_17;

	// サポートしてくれる 胴装備 ID 18枠目 
	public int support_body_armor_id_18;

	// サポートしてくれる 胴装備 ID 19枠目 
	public int support_body_armor_id_19;

	// サポートしてくれる 胴装備 ID 20枠目 
	public int support_body_armor_id_20;

	// サポートしてくれる 胴装備 ID 21枠目 
	public int support_body_armor_id_21;

	// サポートしてくれる 胴装備 ID 22枠目 
	public int support_body_armor_id_22;

	// サポートしてくれる 胴装備 ID 23枠目 
	public int support_body_armor_id_23;

	// サポートしてくれる 胴装備 ID 24枠目 
	public int support_body_armor_id_24;

	// サポートしてくれる 胴装備 ID 25枠目 
	public int support_body_armor_id_25;

	// サポートしてくれる 胴装備 ID 26枠目 
	public int support_body_armor_id_26;

	// サポートしてくれる 胴装備 ID 27枠目 
	public int support_body_armor_id_27;

	// サポートしてくれる 胴装備 ID 28枠目 
	public int support_body_armor_id_28;

	// サポートしてくれる 胴装備 ID 29枠目 
	public int support_body_armor_id_29;

	// サポートしてくれる 胴装備 ID 30枠目 
	public int support_body_armor_id_30;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
