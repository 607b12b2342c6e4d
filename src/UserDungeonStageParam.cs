/*
 * Plain record for one user_dungeon_stage row, holding both the dungeon and stage IDs with an
 * integer status; the companion Define class carries version 1.
 */
using UnityEngine;

public class UserDungeonStageParamDefine
{
	public int version = 1;
}

/** user_dungeon_stageテーブルクラス **/
public class UserDungeonStageParam {

	public  const string TABLE_NAME = "user_dungeon_stage";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// ダンジョンマスタID 
	public int dungeon_id;

	// ダンジョンステージマスタID 
	public int dungeon_stage_id;

	// ダンジョンステージステータス 
	public int status;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
