public class ArmorStrengtheningParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class ArmorStrengtheningParam
{
	public const string TABLE_NAME = "armor_strengthening";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. 強化値 
	/// <summary>
	/// This field is listed second but numbered 29 in its comment. The column numbers in this class
	/// do not follow field order.
	/// </summary>
	public int group_id;			// 29. 防具強化グループＩＤ
	/// <summary>
	/// One step's cost is the strengthening value, up to five item id and count pairs, and a price.
	/// </summary>
	public int strengthening;			// 3. 防具強化に必要な強化値
	public int item_id_1;			// 4. 強化に必要なアイテム１ＩＤ
	public int item_id_1_count;			// 5. 強化に必要なアイテム１個数
	public int item_id_2;			// 6. 強化に必要なアイテム２ＩＤ
	public int item_id_2_count;			// 7. 強化に必要なアイテム２個数
	public int item_id_3;			// 8. 強化に必要なアイテム３ＩＤ
	public int item_id_3_count;			// 9. 強化に必要なアイテム３個数
	public int item_id_4;			// 10. 強化に必要なアイテム４ＩＤ
	public int item_id_4_count;			// 11. 強化に必要なアイテム４個数
	public int item_id_5;			// 12. 強化に必要なアイテム５ＩＤ
	public int item_id_5_count;			// 13. 強化に必要なアイテム５個数
	public int price;			// 14. 価格
}
