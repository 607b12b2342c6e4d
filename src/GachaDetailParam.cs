public class GachaDetailParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class GachaDetailParam
{
	public const string TABLE_NAME = "gacha_detail";

	public int number;		// 1. テーブル内シーケンス
	public int id;		// 2. ID
	public int gacha_id;		// 3. ガチャID
	public string button_display_text;		// 4. ボタン表示テキスト
	public int gacha_detail_order;		// 5. ガチャ詳細表示順
	public int consumption_type;		// 6. 消費タイプ
	public int ticket_id;		// 7. 必要チケットマスタID
	/// <summary>
	/// One button costs number_of_consumption of its consumption_type and yields lottery_count
	/// draws.
	/// </summary>
	public int number_of_consumption;		// 8. 消費数
	public int lottery_count;		// 9. 抽選数
}
