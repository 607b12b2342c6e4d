public class ChickenParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class ChickenParam
{
	public const string TABLE_NAME = "chicken";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public int chicken_type;				// 3. 採卵機テーブルＩＤ
	public int rate;			// 4. ターゲット抽選率
	public int chicken_egg_rate_group_id;				// 5. 卵テーブルＩＤ
	public int chicken_exit_rate_group_id;				// 6. 退場抽選テーブルＩＤ
	public string texture;				// 7. テクスチャ
	/// <summary>
	/// There are two min and max pairs: a turn range before the explosion, and an attack-count
	/// range. The max comments are worded differently from the min ones.
	/// </summary>
	public int explode_turn_min;			// 8. 爆発までのターン数１ターン目
	public int explode_turn_max;			// 9. 爆発までのターン数２ターン目
	public int explode_attack_count_min;			// 10. 爆発許容攻撃回数
	public int explode_attack_count_max;			// 11. 攻撃許容攻撃回数
	public int explode_sfx_id;			// 12. 爆破エフェクトＩＤ
	public int damage_id;			// 13. ダメージＩＤ
}
