public class DamageParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class DamageParam
{
	public const string TABLE_NAME = "damage";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. ダメージＩＤ
	/// <summary>
	/// parent_id points to a parent row in the same damage tree.
	/// </summary>
	public int parent_id;			// 3. 親ルート
	public int element_type;			// 4. 属性タイプ
	public int value;			// 5. ダメージ値
	public int calc_type;			// 6. 計算タイプ
	public int speffect_id;			// 7. 特殊エフェクトＩＤ
	public int sfx_id;			// 8. 発動側エフェクトＩＤ
	public int damage_sfx_id;			// 9. ダメージ値増減ＩＤ
	public int direction_type;			// 10. 指定方向
	/// <summary>
	/// offset_x and offset_z are int start offsets on the ground plane. There is no y offset.
	/// </summary>
	public int offset_x;			// 11. 開始位置_x
	public int offset_z;			// 12. 開始位置_z
	/// <summary>
	/// rate_min and rate_max are floats that bound the random spread of the damage.
	/// </summary>
	public float rate_min;			// 13. ばらつき・最小値
	public float rate_max;			// 14. ばらつき・最大値
	public int sound_id;			// 15. ＳＥ
	public int filter_group;			// 16. 対象フィルター
	public bool cross_calc;			// 17. ダメージ自体の交差対象時処理
	public int knockback_value;			// 18. ノックバック影響値
	public int stun_rate;			// 19. スタン発生率
	/// <summary>
	/// override_tile is a count of tiles broken through.
	/// </summary>
	public int override_tile;			// 20. 突き破りタイル数
	public int knockback_type;			// 21. ノックバック指定方向
	public bool is_replace;			// 22. ID書き換えフラグ
	public int condition_id;			// 23. 状態異常ダメージ値
	public bool surely_flg;			// 24. スタン確率
	public int chr_add_value_rate;			// 25. キャラステータスによる補正(物理)
	public int group_id;			// 26. 計算条件
	public int damage_order;			// 27. 特殊燃焼状態参照フラグ(火)
	public bool is_electric_shock;			// 28. 状態異常効果付与率で設定するか
	public int condition_rate;			// 29. 状態異常効果付与率
}
