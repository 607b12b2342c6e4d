/*
 * Holds one user_magic_stone row keeping paid and free stone counts apart, plus a purchase total,
 * all as int, with string timestamps.
 */
using UnityEngine;

public class UserMagicStoneParamDefine
{
	public int version = 1;
}

/** user_magic_stoneテーブルクラス **/
public class UserMagicStoneParam {

	public  const string TABLE_NAME = "user_magic_stone";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// 課金魔法石 
	public int charge_magic_stone;

	// 無料魔法石 
	public int free_magic_stone;

	// 魔力購入合計値 
	public int magic_stone_total_purchase_price;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
