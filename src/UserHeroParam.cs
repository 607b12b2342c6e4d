using UnityEngine;
using System;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserHeroParamDefine
{
	public int version = 1;
}

/** user_heroテーブルクラス **/
[Serializable]
public class UserHeroParam {

	/// <summary>
	/// Name of the server table this record mirrors. Field names below must keep the server's
	/// column names, because Serializable lets Unity map them by name.
	/// </summary>
	public  const string TABLE_NAME = "user_hero";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// 勇者マスタID 
	public int hero_id;

	// レベル 
	public int level;

	// 経験値 
	public int experience_point;

	// レベルアップ可能ポイント 
	public int levelup_point;

	// リセット用のレベルアップ可能ポイント 
	public int re_levelup_point;

	// 勇者の筋力 
	public int str_point;

	// 勇者の体力 
	public int vit_point;

	// 勇者の知力 
	public int int_point;

	// 勇者の精神力 
	public int agi_point;

	// 勇者の技量 
	public int dex_point;

	// 勇者の筋力功績 
	public int merit_str_point;

	// 勇者の体力功績 
	public int merit_vit_point;

	// 勇者の知力功績 
	public int merit_int_point;

	// 勇者の精神力功績 
	public int merit_agi_point;

	// 勇者の技量功績 
	public int merit_dex_point;

	// ユーザー所持武器ID 
	public int user_weapon_id;

	// ユーザー所持頭防具ID 
	public int user_head_armor_id;

	// ユーザー所持胴防具ID 
	public int user_body_armor_id;

	// ユーザー所持アクセサリID 
	public int user_accessory_id;

	// ユーザー所持のキャッチアタッチメントID 
	public int user_attachment_id;

	// ユーザー所持の頭防具装備非表示フラグ 
	public bool head_armor_hidden_flag;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
