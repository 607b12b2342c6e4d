/*
 * Plain record for one user_dungeon_item row, shaped like the history record: integer IDs and
 * acquisition order, with timestamps left as strings.
 */
using UnityEngine;

public class UserDungeonItemParamDefine
{
	public int version = 1;
}

/** user_dungeon_itemテーブルクラス **/
public class UserDungeonItemParam {

	public  const string TABLE_NAME = "user_dungeon_item";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// ダンジョンアイテムマスタID 
	public int item_id;

	// ダンジョンアイテム取得順序 
	public int user_dungeon_item_order;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
