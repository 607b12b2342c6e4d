/// <summary>
/// Holds the schema version and chicken_exit_rate rows: within one group, each exit turn and its
/// draw rate.
/// </summary>
public class ChickenExitRateParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class ChickenExitRateParam
{
	public const string TABLE_NAME = "chicken_exit_rate";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int group_id;			// 3. 採卵機テーブルID
	public int exit_turn;				// 4. ターン
	public int rate;			// 5. 抽選率
}
