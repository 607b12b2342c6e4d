/// <summary>
/// Holds the schema version and chr_anim rows, each mapping an animation id to an animator binding
/// name and to clip names for character states. The state clips appear twice in the same order: a
/// plain set, then an _ae_ set described as the left-right asymmetric variant, so each state has
/// one field in each set.
/// </summary>
public class ChrAnimParamDefine
{
	public int version = 1;				// 1. バージョン
}

/// <summary>
/// The attribute lets serializers such as Unity's store and show this row's public fields.
/// </summary>
[System.Serializable]
public class ChrAnimParam
{
	public const string TABLE_NAME = "chr_anim";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. アニメーションID
	/// <summary>
	/// This belongs to neither clip set, because it names the animator binding rather than a clip.
	/// </summary>
	public string animator_name;			// 3. アニメーター紐付け名
	/// <summary>
	/// This is the first of the plain set: idle_name through killed_name are 26 fields, matched in
	/// order by idle_ae_name through killed_ae_name.
	/// </summary>
	public string idle_name;			// 4. 待機アニメーション
	public string walk_name;			// 5. 歩行アニメーション
	public string damage_name;			// 6. ダメージアニメーション
	public string dead_name;			// 7. 死亡アニメーション
	public string knockback_name;			// 8. のけぞりアニメーション
	public string condition_start_name;			// 9. 状態異常始動アニメーション
	public string condition_loop_name;			// 10. 状態異常ループアニメーション
	public string use_item_name;			// 11. アイテム使用アニメーション
	public string victory_name;			// 12. 勝利アニメーション
	public string instruction_name;			// 13. 行動アニメーション
	public string pray_start_name;			// 14. 祈る始動アニメーション
	public string pray_loop_name;			// 15. 祈るループアニメーション
	public string pray_end_name;			// 16. 祈り終了アニメーション
	public string unique_skill_name;			// 17. 固有スキルアニメーション
	public string squatting_name;			// 18. しゃがみアニメーション
	public string emotion_name;			// 19. 感情表現アニメーション
	public string result_name;			// 20. リザルトアニメーション
	public string skill_trigger_name;			// 21. スキル発動アニメーション
	public string skill_warning_name;			// 22. スキル警戒アニメーション
	public string ranking_1st_name;			// 23. ランキング１アニメーション
	public string ranking_2nd_name;			// 24. ランキング２アニメーション
	public string ranking_3rd_name;			// 25. ランキング３アニメーション
	public string ranking_4th_name;			// 26. ランキング４アニメーション
	public string menu_idle_name;			// 27. メニュー用待機アニメーション(左右対称)
	public string kill_name;			// 28. 撃破アニメーション
	public string killed_name;			// 29. 被撃破アニメーション
	/// <summary>
	/// This is the asymmetric counterpart of idle_name. A new state needs one field in each set at
	/// the same position to keep the pairing.
	/// </summary>
	public string idle_ae_name;			// 30. 待機アニメーション(左右非対称)
	public string walk_ae_name;			// 31. 歩行アニメーション(左右非対称)
	public string damage_ae_name;			// 32. ダメージアニメーション(左右非対称)
	public string dead_ae_name;			// 33. 死亡アニメーション(左右非対称)
	public string knockback_ae_name;			// 34. のけぞりアニメーション(左右非対称)
	public string condition_start_ae_name;			// 35. 状態異常始動アニメーション(左右非対称)
	public string condition_loop_ae_name;			// 36. 状態異常中ループアニメーション(左右非対称)
	public string use_item_ae_name;			// 37. アイテム使用アニメーション(左右非対称)
	public string victory_ae_name;			// 38. 勝利アニメーション(左右非対称)
	public string instruction_ae_name;			// 39. 行動アニメーション(左右非対称)
	public string pray_start_ae_name;			// 40. 祈る始動アニメーション(左右非対称)
	public string pray_loop_ae_name;			// 41. 祈るループアニメーション(非対称)
	public string pray_end_ae_name;			// 42. 祈り終了アニメーション(左右非対称)
	public string unique_skill_ae_name;			// 43. 固有スキルアニメーション(左右非対称)
	public string squatting_ae_name;			// 44. しゃがみアニメーション(左右非対称)
	public string emotion_ae_name;			// 45. 感情表現アニメーション(左右非対称)
	public string result_ae_name;			// 46. リザルトアニメーション(左右非対称)
	public string skill_trigger_ae_name;			// 47. スキル発動アニメーション(左右非対称)
	public string skill_warning_ae_name;			// 48. スキル警戒アニメーション(左右非対称)
	public string ranking_1st_ae_name;			// 49. ランキング１アニメーション(左右非対称)
	public string ranking_2nd_ae_name;			// 50. ランキング２アニメーション(左右非対称)
	public string ranking_3rd_ae_name;			// 51. ランキング３アニメーション(左右非対称)
	public string ranking_4th_ae_name;			// 52. ランキング４アニメーション(左右非対称)
	public string menu_idle_ae_name;			// 53. メニュー用待機アニメーション(左右非対称)
	public string kill_ae_name;			// 54. 撃破アニメーション(左右非対称)
	/// <summary>
	/// This is the last field, so the _ae_ set ends at the same state as the plain set.
	/// </summary>
	public string killed_ae_name;			// 55. 被撃破アニメーション(左右非対称)
}
