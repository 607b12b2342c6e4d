/// <summary>
/// Holds the schema version and hero_level rows: for a hero id and level, the experience value
/// stored for the next level.
/// </summary>
public class HeroLevelParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class HeroLevelParam
{
	public const string TABLE_NAME = "hero_level";

	public int number;		// 1. テーブル内シーケンス
	public int id;		// 2. ID
	public int hero_id;		// 3. キャラマスタID
	public int level;		// 4. キャラの現在のレベル
	public int exp;		// 5. 次のレベルとなる経験値
}
