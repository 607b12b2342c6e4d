using UnityEngine;
using System;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserWeaponParamDefine
{
	public int version = 1;
}

/** user_weaponテーブルクラス **/
[Serializable]
public class UserWeaponParam {

	/// <summary>
	/// Name of the server table this record mirrors. Each of the four skill IDs has its own _use
	/// flag with the same slot number, so the two sets must change together.
	/// </summary>
	public  const string TABLE_NAME = "user_weapon";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// 武器ID 
	public int weapon_id;

	// 魔法陣枠数 
	public int skill_frame_num;

	// 攻撃魔法スキルID 1枠目 
	public int action_skill_id_1;

	// 攻撃魔法スキルID 2枠目 
	public int action_skill_id_2;

	// 攻撃魔法スキルID 3枠目 
	public int action_skill_id_3;

	// 攻撃魔法スキルID 4枠目 
	public int action_skill_id_4;

	// 攻撃魔法スキルID 1枠目使用状況 
	public bool action_skill_id_1_use;

	// 攻撃魔法スキルID 2枠目使用状況 
	public bool action_skill_id_2_use;

	// 攻撃魔法スキルID 3枠目使用状況 
	public bool action_skill_id_3_use;

	// 攻撃魔法スキルID 4枠目使用状況 
	public bool action_skill_id_4_use;

	// 強化状態 
	public int strengthening;

	// 補正値 
	public int correction_value;

	// 所持した日時 
	public string date_of_acquisition;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
