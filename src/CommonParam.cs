public class CommonParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class CommonParam
{
	public const string TABLE_NAME = "common";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. 定義用ＩＤ
	/// <summary>
	/// Five HP-rate steps, listed from 5 down to 1.
	/// </summary>
	public int hp_rate_5;			// 3. 現在ＨＰ割合変化　５
	public int hp_rate_4;			// 4. 現在ＨＰ割合変化　４
	public int hp_rate_3;			// 5. 現在ＨＰ割合変化　３
	public int hp_rate_2;			// 6. 現在ＨＰ割合変化　２
	public int hp_rate_1;			// 7. 現在ＨＰ割合変化　１
	public int hp_default_value;			// 8. ＨＰ開始値
	/// <summary>
	/// Points per event type. total_get_point is its own stored column, so nothing here makes it
	/// equal the sum of the others.
	/// </summary>
	public int attack_get_point;			// 9. 攻撃取得ポイント
	public int arrow_get_point;			// 10. 杖取得ポイント
	public int bom_get_point;			// 11. 暴弾発動取得ポイント
	public int kill_get_point;			// 12. 倒撃破取得ポイント
	public int silver_star_get_point;			// 13. 銀星ブラボー取得ポイント
	public int gold_star_get_point;			// 14. 金星ブラボー取得ポイント
	public int total_get_point;			// 15. 合計取得ポイント
	/// <summary>
	/// Axis maxima for five result graphs: crushing, death, point, action seconds and disconnect.
	/// </summary>
	public int max_graph_axis_crushing;			// 16. グラフ最大値（連撃数）
	public int max_graph_axis_death;			// 17. グラフ最大値（被撃数）
	public int max_graph_axis_point;			// 18. グラフ最大値（ポイント）
	public int max_graph_axis_action_seconds;			// 19. グラフ最大値（行動時間）
	public int max_graph_axis_disconnect;			// 20. グラフ最大値（切断数）
}
