/// <summary>
/// Holds the schema version and ad_setting rows: a scene, the magic stones earned, and a
/// forced-viewing flag.
/// </summary>
public class AdSettingParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class AdSettingParam
{
	public const string TABLE_NAME = "ad_setting";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. 質問ＩＤ
	public int scene;				// 3. シーン
	public int magic_stone_num;			// 4. 獲得魔法石数
	public bool is_forcing;			// 5. 強制視聴フラグ
}
