public class GachaParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class GachaParam
{
	public const string TABLE_NAME = "gacha";

	public int number;		// 1. テーブル内シーケンス
	public int id;		// 2. ガチャID
	public int gacha_type;		// 3. ガチャタイプ
	public string title;		// 4. ガチャ名
	public string description_text;		// 5. ガチャ解説
	public string appearance_text;		// 6. ガチャ内容の見た目テキスト
	/// <summary>
	/// resource_id is numbered 8 and detail_resource_id 7, the reverse of their field order.
	/// </summary>
	public int resource_id;		// 8. 一覧用resource_id
	public int detail_resource_id;		// 7. 詳細用resource_id
	public string sprite_studio_name;		// 9. sprite_studioの名前
	public int gacha_order;		// 10. ガチャ表示順
	public string result_text;		// 11. OPを見た後に表示する抽選結果
	public string start_at;		// 12. 開始日時
	public string end_at;		// 13. 終了日時
}
