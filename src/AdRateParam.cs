public class AdRateParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class AdRateParam
{
	public const string TABLE_NAME = "ad_rate";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. 質問ＩＤ
	public int ad_id;				// 3. 広告情報ID
	public int job_type;			// 4. 職業タイプ
	/// <summary>
	/// rate is the lottery weight of ad_id for the given job_type.
	/// </summary>
	public int rate;			// 5. 抽選レート
}
