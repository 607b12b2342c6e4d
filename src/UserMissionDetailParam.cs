/*
 * Plain record for one user_mission_detail row: progress count and status as integers, with
 * achievement, creation and update times kept as strings.
 */
using UnityEngine;

public class UserMissionDetailParamDefine
{
	public int version = 1;
}

/** user_mission_detailテーブルクラス **/
public class UserMissionDetailParam {

	public  const string TABLE_NAME = "user_mission_detail";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// ミッション詳細マスタID 
	public int mission_detail_id;

	// ミッション進捗回数 
	public int count;

	// ミッションステータス 
	public int status;

	// 達成日時 
	public string achieve_at;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
