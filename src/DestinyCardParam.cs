public class DestinyCardParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class DestinyCardParam
{
	public const string TABLE_NAME = "destiny_card";

	public int number;		// 1. テーブル内シーケンス
	public int id;		// 2. id
	public string name;		// 3. カード名
	public string message;		// 4. カードの説明文
	public string resource;		// 5. リソースid
	public int destiny_type;		// 6. デスティニーの種別
	/// <summary>
	/// For example, a value of 50 raises experience by half, and -100 removes the gain entirely.
	/// </summary>
	public int value;		// 7. 効果量 destiny_type == 1 ならば、「経験値の増減割合」　- 100 以上が可能
}
