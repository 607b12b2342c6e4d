/// <summary>
/// Holds the schema version and destiny_card_rate rows: a destiny card id with its draw rate inside
/// one draw group.
/// </summary>
public class DestinyCardRateParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class DestinyCardRateParam
{
	public const string TABLE_NAME = "destiny_card_rate";

	public int number;		// 1. テーブル内シーケンス
	public int id;		// 2. id
	public int group_id;		// 3. 抽選グループ
	public int destiny_card_id;		// 4. デスティニーカードID
	public int rate;		// 5. 抽選率
}
