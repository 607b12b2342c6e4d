/*
 * Plain record for one user_dungeon_item_history row: integer IDs and a pickup order, timestamps
 * kept as strings, and a separate companion class holding version 1.
 */
using UnityEngine;

public class UserDungeonItemHistoryParamDefine
{
	public int version = 1;
}

/** user_dungeon_item_historyテーブルクラス **/
public class UserDungeonItemHistoryParam {

	public  const string TABLE_NAME = "user_dungeon_item_history";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// ダンジョンアイテムマスタID 
	public int item_id;

	// ダンジョンアイテム取得順序 
	public int user_dungeon_item_history_order;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
