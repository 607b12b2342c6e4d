public class ArmorParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// Serializable lets Unity's serializer store instances. The attribute is not inherited, so
/// ArmorParamEx does not carry it.
/// </summary>
[System.Serializable]
public class ArmorParam
{
	public const string TABLE_NAME = "armor";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. 防具ID
	public string name;			// 3. 防具名
	public string model_id;			// 4. モデル
	public string texture_id;			// 5. テクスチャ
	public string guri_texture_id;			// 6. グリテクスチャ
	public int icon_id;			// 7. アイコンID
	public int armor_type;			// 8. 防具タイプ
	/// <summary>
	/// Each base stat from column 9 to 17 has a max_ twin nine columns later. For example,
	/// physical_power at 9 pairs with max_physical_power at 18.
	/// </summary>
	public int physical_power;			// 9. 物理攻撃力
	public int magical_power;			// 10. 魔法攻撃力
	public int physical_defence;			// 11. 物理防御力
	public int magical_defence;			// 12. 魔法防御力
	public int critical;			// 13. クリティカル率
	public int evasion;			// 14. 回避率
	public int dexterity;			// 15. 手先の器用さ
	public int hp;			// 16. ＨＰ
	public int sp;			// 17. ＳＰ
	public int max_physical_power;			// 18. (最大値)物理攻撃力
	public int max_magical_power;			// 19. (最大値)魔法攻撃力
	public int max_physical_defence;			// 20. (最大値)物理防御力
	public int max_magical_defence;			// 21. (最大値)魔法防御力
	public int max_critical;			// 22. (最大値)クリティカル率
	public int max_evasion;			// 23. (最大値)回避率
	public int max_dexterity;			// 24. (最大値)手先の器用さ
	public int max_hp;			// 25. (最大値)ＨＰ
	public int max_sp;			// 26. (最大値)ＳＰ
	public int sell_money;			// 27. 売値
	public int rarity;			// 28. レアリティ
	/// <summary>
	/// str to dex are flat values and change_str to change_dex are their deltas. The stat is called
	/// intelligence here but change_int in its delta.
	/// </summary>
	public int str;			// 29. 力
	public int intelligence;			// 30. 知力
	public int vit;			// 31. 体力
	public int agi;			// 32. 速さ
	public int dex;			// 33. 技
	public string text;			// 34. コメント記載
	public int max_strengthening;			// 35. 強化値
	public int skill_group_id;			// 36. スキルグループ
	public int sex;			// 37. 性別
	public string joint_name;			// 38. 装着部位
	public int change_str;			// 39. 力変化量
	public int change_int;			// 40. 知力変化量
	public int change_vit;			// 41. 体力変化量 
	public int change_agi;			// 42. 速さ変化量
	public int change_dex;			// 43. 技変化量
	/// <summary>
	/// Carries the same group id label as ArmorStrengtheningParam.group_id, whose rows list the
	/// costs for each step.
	/// </summary>
	public int armor_strengthening_group_id;			// 44. 防具強化グループＩＤ
	public bool hair_hidden_flag;			// 45. 防具装着時の髪非表示フラグ
}
