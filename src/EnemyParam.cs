public class EnemyParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class EnemyParam
{
	public const string TABLE_NAME = "enemy";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. id
	public string model_id;			// 3. モデル
	public string texture_id;			// 4. テクスチャ
	public string name;			// 5. 名前
	public int enemy_type;			// 6. モンスタータイプ
	public int height;			// 7. 敵座標ＩＤ
	public int hp;			// 8. ＨＰ
	public int exp;			// 9. 経験値
	public int money;			// 10. ゴールド
	public int physical_power;			// 11. 物理攻撃力
	public int magical_power;			// 12. 魔法攻撃力
	/// <summary>
	/// critical_power_rate is an int multiplier, while critical_rate is a float.
	/// </summary>
	public int critical_power_rate;			// 13. クリティカル攻撃力倍率
	public int avoid;			// 14. 回避の値
	public int hit;			// 15. 命中の値
	/// <summary>
	/// Spelled deffence here but defence in ArmorParam, so a search should use both spellings.
	/// </summary>
	public int physical_deffence;			// 16. 物理防御力
	public int magical_deffence;			// 17. 魔法防御力
	public float critical_rate;			// 18. クリティカル率
	public bool is_disallow_knockback;			// 19. ノックバック可否フラグ
	public int anime_id;			// 20. アニメーションＩＤ
	public int ai_id;			// 21. ＡＩＩｄ
	/// <summary>
	/// Five action skill slots, one more than the four skill slots in the reward tables.
	/// </summary>
	public int action_skill_id_1;			// 22. 行動スキルＩｄ１
	public int action_skill_id_2;			// 23. 行動スキルＩｄ２
	public int action_skill_id_3;			// 24. 行動スキルＩｄ３
	public int action_skill_id_4;			// 25. 行動スキルＩｄ４
	public int action_skill_id_5;			// 26. 行動スキルＩｄ５
	public int sp;			// 27. ＳＰ
	public int deflection;			// 28. 偏差値
	public int passive_skill_1;			// 29. パッシブスキル1
	public int passive_skill_2;			// 30. パッシブスキル2
	public int appeared_sfx_id;			// 31. 初期出現時エフェクトＩＤ
	public int treasure_drop_rate;			// 32. 宝箱を落とす確率
	public int treasure_rate_group_id;			// 33. 宝箱の抽選出現率
	public float scale;			// 34. モデルの大きさ
	/// <summary>
	/// icon_id is a string here, while the other tables shown use int icon ids.
	/// </summary>
	public string icon_id;			// 35. モンスター画像アイコン
	public int event_type;			// 36. (初回)
	public string introduction_text;			// 37. 図鑑説明文
	public int introduction_power;			// 38. 図鑑説明ステータス力
	public int introduction_magic;			// 39. 図鑑説明ステータス知
	public int introduction_defense;			// 40. 図鑑説明ステータス体
	public int introduction_stamina;			// 41. 図鑑説明ステータス早
	public int introduction_speed;			// 42. 図鑑説明ステータス力
	public int introduction_technique;			// 43. 図鑑説明ステータス技
}
