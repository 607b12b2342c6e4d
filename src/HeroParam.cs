public class HeroParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// Serializable lets Unity's serializer store instances of this row.
/// </summary>
[System.Serializable]
public class HeroParam
{
	public const string TABLE_NAME = "hero";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. キャラIＤ
	public int hero_type;				// 3. 戦闘キャラ識別タイプ
	public string name;			// 4. キャラ名
	public int face_model_id;			// 5. 顔モデルＩＤ
	public string face_texture_id;			// 6. 顔テクスチャＩＤ
	public int hair_model_id;			// 7. 髪モデルＩＤ
	public string hair_texture_id;			// 8. 髪テクスチャＩＤ
	public int weapon_type;			// 9. 攻撃方法
	public int max_level;			// 10. キャラ最大レベル
	public int action_skill_id;			// 11. 技ＩＤ
	/// <summary>
	/// Stats here run str, vit, intelligence, agi, dex, unlike ArmorParam's str, intelligence, vit.
	/// Match stats by name, not by position.
	/// </summary>
	public int str;			// 12.  力
	public int vit;			// 13. .  体
	public int intelligence;             // 14.  知
	public int agi;			// 15. . 速
	public int dex;			// 16. . 技
	public int passive_skill_id;			// 17. パッシブスキル
	public int personality_id;			// 18. 性格
	public int chr_anim_id;			// 19. アニメーションＩＤ
	public int hero_mission_dissable_rate;			// 20. ミッション拒否確率
	public int initial_weapon_id;			// 21. 初期装備・杖
	public string initial_head_model;			// 22. 初期装備・兜のモデル
	public string initial_head_texture;			// 23. 初期装備・兜のテクスチャ
	public string initial_body_model;			// 24. 初期装備・身体のモデル
	public string initial_body_texture;			// 25. 初期装備・身体のテクスチャ
	public string initial_attachment_model;			// 26. 初期装備・マントのモデル
	public string initial_attachment_texture;			// 27. 初期装備・マントのテクスチャ
	public int hero_icon_id;			// 28. アイコンＩＤ
	public int sex;			// 29. 性別
	/// <summary>
	/// swim_model_id is an int, while swim_texture is a string.
	/// </summary>
	public int swim_model_id;			// 30. 水着モデルＩＤ
	public string swim_texture;			// 31. 水着テクスチャＩＤ
	public int wallpaper_id;			// 32. 待機アニメ用壁紙
	public int wallpaper_icon_id;			// 33. 待機アニメ用壁紙
	public string wallpaper_name;			// 34. 待機アニメ用壁紙
	public int voice_group_id;			// 35. ボイスグループ
	/// <summary>
	/// is_guri sits beside ArmorParam.guri_texture_id, which uses the same guri term.
	/// </summary>
	public bool is_guri;			// 36. グリフラグ
	public int rarity;			// 37. レアリティ(インベントリ背景色変更用)
	public string text;                              // 38. テキスト
	public int action_skill_id_sp;			// 39. ＳＰ技ＩＤ
}
