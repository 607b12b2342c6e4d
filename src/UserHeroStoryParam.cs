/*
 * Plain record for one user_hero_story row: a user, a story ID and an integer unlock status, plus
 * string timestamps.
 */
using UnityEngine;

public class UserHeroStoryParamDefine
{
	public int version = 1;
}

/** user_hero_storyテーブルクラス **/
public class UserHeroStoryParam {

	public  const string TABLE_NAME = "user_hero_story";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// ストーリーマスタID 
	public int story_id;

	// ストーリー開放状態 
	public int status;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
