using UnityEngine;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserTrainingParamDefine
{
	public int version = 1;
}

/** user_trainingテーブルクラス **/
public class UserTrainingParam {

	/// <summary>
	/// Name of the server table this record mirrors. calc_boost_date is a string, so treat it as a
	/// date text rather than a bool.
	/// </summary>
	public  const string TABLE_NAME = "user_training";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// 修行ID 
	public int training_id;

	// 修行メニューID 
	public int training_menu_id;

	// ユーザー所持勇者ID 
	public int user_hero_id;

	// 修行終了日時 
	public string finish_date;

	// ブースト済みフラグ 
	public string calc_boost_date;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
