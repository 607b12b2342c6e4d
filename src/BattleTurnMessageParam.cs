/// <summary>
/// Holds the schema version and battle_turn_message rows, each pairing a turn count with a message
/// string.
/// </summary>
public class BattleTurnMessageParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class BattleTurnMessageParam
{
	public const string TABLE_NAME = "battle_turn_message";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. ターンメッセージＩＤ
	public int turn_count;			// 3. ターン数
	public string message;			// 4. メッセージ内容
}
