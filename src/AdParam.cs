public class AdParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class AdParam
{
	public const string TABLE_NAME = "ad";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. 質問ＩＤ
	public int resource_id;				// 3. 広告バナー画像ID
	public int ad_type;			// 4. 広告タイプ
	public int seconds;			// 5. 表示秒数
	/// <summary>
	/// seconds is how long one ad stays on screen, and max_count caps ads per hour. At 3 per hour
	/// and 30 seconds each, an hour holds 90 seconds of ads.
	/// </summary>
	public int max_count;			// 6. １時間に表示する広告数
	public string url;			// 7. 広告リンク
	public string start_at;			// 8. 広告開始日
	public string end_at;			// 9. 広告終了日
}
