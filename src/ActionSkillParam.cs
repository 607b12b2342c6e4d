public class ActionSkillParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// One skill row. The three plain animation names are looked up from the Skill root, and the three
/// _ae_ names at columns 23 to 25 are their left-right asymmetric counterparts.
/// </summary>
public class ActionSkillParam
{
	public const string TABLE_NAME = "action_skill";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. スキル識別
	public string name;			// 3. スキル名
	public int use_ap;			// 4. 使用ＡＰ
	public int cool_turn;			// 5. 冷却ターン
	public int damage_group_id;			// 6. ダメージグループＩＤ
	public int speffect_id;			// 7. 特殊エフェクトＩＤ
	public int bullet_id;			// 8. 弾ＩＤ
	public int cant_count;			// 9. キャンセル使用回数限界値
	public string begin_anim_name;			// 10. 始動スキルアニメーション（SkillルートからのAnimation名）
	public string loop_anim_name;			// 11. ループスキルアニメーション（SkillルートからのAnimation名）
	public string action_anim_name;			// 12. 行動スキルアニメーション（SkillルートからのAnimation名）
	public string text;			// 13. テキスト
	public int icon_id;			// 14. アイコン画像ＩＤ
	public int target_type;			// 15. 効果対象タイプ
	public int sfx_id;			// 16. キャラ関与エフェクトＩＤ（紐付きないもの）
	/// <summary>
	/// type and skill_type are separate columns, one for the technique type and one for its
	/// category. They are not interchangeable.
	/// </summary>
	public int type;			// 17. 技タイプ
	public int length;			// 18. 射程距離
	public int priority;			// 19. 攻撃優先順位
	public bool wall_ai_thinking;			// 20. 壁越え探査のON/OFF
	public int condition_id;			// 21. 効果付与条件ＩＤ
	public int rarity;			// 22. スキル稀少度
	public string begin_anim_ae_name;			// 23. 始動スキルアニメーション(左右非対称) 
	public string loop_anim_ae_name;			// 24. ループスキルアニメーション(左右非対称)
	public string action_ae_name;			// 25. 行動スキルアニメーション(左右非対称)
	public int skill_type;			// 26. 技カテゴリ
	public bool wait_sfx;			// 27. エフェクト待ち フラグ
	public int use_karma;			// 28. カルマ消費量
}
