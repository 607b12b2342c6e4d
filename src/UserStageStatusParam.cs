/*
 * Holds one user_stage_status row: a user, a dungeon stage ID and an integer status, with
 * timestamps held as strings.
 */
using UnityEngine;

public class UserStageStatusParamDefine
{
	public int version = 1;
}

/** user_stage_statusテーブルクラス **/
public class UserStageStatusParam {

	public  const string TABLE_NAME = "user_stage_status";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// ステージマスタID 
	public int dungeon_stage_id;

	// ステージステータス 
	public int status;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
