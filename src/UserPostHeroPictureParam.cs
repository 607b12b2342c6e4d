/*
 * Holds one user_post_hero_picture row tying a sent post and its post_admin_id to a user and hero
 * picture ID; timestamps are strings.
 */
using UnityEngine;

public class UserPostHeroPictureParamDefine
{
	public int version = 1;
}

/** user_post_hero_pictureテーブルクラス **/
public class UserPostHeroPictureParam {

	public  const string TABLE_NAME = "user_post_hero_picture";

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

	// ユーザーへ送付した勇者絵柄マスタID 
	public int hero_picture_id;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
