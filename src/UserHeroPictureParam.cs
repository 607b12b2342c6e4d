/*
 * Holds one user_hero_picture row linking a user to a hero picture ID, with timestamps kept as
 * strings.
 */
using UnityEngine;

public class UserHeroPictureParamDefine
{
	public int version = 1;
}

/** user_hero_pictureテーブルクラス **/
public class UserHeroPictureParam {

	public  const string TABLE_NAME = "user_hero_picture";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// 勇者絵柄マスタID 
	public int hero_picture_id;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
