using UnityEngine;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserPostWeaponParamDefine
{
	public int version = 1;
}

/** user_post_weaponテーブルクラス **/
public class UserPostWeaponParam {

	/// <summary>
	/// Name of the server table this record mirrors. It holds four skill slots, with
	/// skill_frame_num giving how many are open.
	/// </summary>
	public  const string TABLE_NAME = "user_post_weapon";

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

	// 武器ID 
	public int weapon_id;

	// 魔法陣枠数 
	public int skill_frame_num;

	// 攻撃魔法スキルID 1 枠目 
	public int action_skill_id_1;

	// 攻撃魔法スキルID 2 枠目 
	public int action_skill_id_2;

	// 攻撃魔法スキルID 3 枠目 
	public int action_skill_id_3;

	// 攻撃魔法スキルID 4 枠目 
	public int action_skill_id_4;

	// 武器強化ID 
	public int weapon_strengthening;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
