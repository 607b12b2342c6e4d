public class BattlePointParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class BattlePointParam
{
	public const string TABLE_NAME = "battle_point";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int point_type;			// 3. スコアの種類
	public int point;			// 4. スコア数値
	public string name;			// 5. スコア加算原因
	/// <summary>
	/// point is what gets scored, value is what gets shown, and name is the reason text. The shown
	/// number can differ from the scored one.
	/// </summary>
	public int value;			// 6. 表示数値
}
