public class BannerParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class BannerParam
{
	public const string TABLE_NAME = "banner";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. バナーID
	public string resource;			// 3. バナー画像
	public int transition_type;			// 4. 遷移タイプ
	/// <summary>
	/// The window bounds are strings. Parsing them is up to the reader.
	/// </summary>
	public string start_at;			// 5. 開始日時
	public string end_at;			// 6. 終了日時
}
