/// <summary>
/// Holds the schema version and chicken_egg_rate rows: within one group, an egg type, its reward
/// group and its draw rate.
/// </summary>
public class ChickenEggRateParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class ChickenEggRateParam
{
	public const string TABLE_NAME = "chicken_egg_rate";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int group_id;			// 3. 採卵機テーブルＩＤ
	public int egg_type;				// 4. 卵種類
	public int treasure_item_rate_group_id;			// 5. 報酬集合
	public int rate;			// 6. 抽選率
}
