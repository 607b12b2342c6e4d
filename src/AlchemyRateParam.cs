/// <summary>
/// Holds the schema version and alchemy_rate rows: for one material item, a separate appearance
/// rate for each rarity from 1 to 4.
/// </summary>
public class AlchemyRateParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class AlchemyRateParam
{
	public const string TABLE_NAME = "alchemy_rate";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. 素材ID
	public int item_id;			// 3.  素材マスタID
	public int rarity1_rate;			// 4. レアリティ1アイテム出現率
	public int rarity2_rate;			// 5. レアリティ2アイテム出現率
	public int rarity3_rate;			// 6. レアリティ3アイテム出現率
	public int rarity4_rate;			// 7. レアリティ4アイテム出現率
}
