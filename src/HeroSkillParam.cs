public class HeroSkillParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class HeroSkillParam
{
	public const string TABLE_NAME = "hero_skill";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. スキルｉｄ
	public string name;			// 3. スキル名
	public string text;			// 4. 説明
	public int icon_id;			// 5. アイコン画像ＩＤ
	/// <summary>
	/// speffect_id names the SP effect used by this skill.
	/// </summary>
	public int speffect_id;			// 6. 使用SPエフェクト
}
