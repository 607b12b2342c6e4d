public class GachaRateParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class GachaRateParam
{
	public const string TABLE_NAME = "gacha_rate";

	public int number;		// 1. テーブル内シーケンス
	public int id;		// 2. ID
	public int gacha_id;		// 3. ガチャID
	public int result_type;		// 4. ガチャ結果
	/// <summary>
	/// result_id refers to whichever master result_type selects.
	/// </summary>
	public int result_id;		// 5. result_typeに該当するマスタのID
	public int rate;		// 6. 抽選割合
}
