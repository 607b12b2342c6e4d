using UnityEngine;
using System;

/// <summary>
/// Schema version of this record layout.
/// </summary>
public class UserParamDefine
{
	public int version = 1;
}

/** userテーブルクラス **/
[Serializable]
public class UserParam {

	/// <summary>
	/// Name of the server table this record mirrors. Dates here are kept as strings, just as the
	/// server sends them.
	/// </summary>
	public  const string TABLE_NAME = "user";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザー名 
	public string name;

	// アイテム所持数上限 
	public int max_item_num;

	// ダンジョンアイテム所持数上限 
	public int max_dungeon_item_num;

	// ユーザーステータス 
	public int user_status;

	// 待機画面テクスチャID 
	public int wallpaper_id;

	// ホーム画面アイコンID 
	public int hero_picture_id;

	// 利用規約バージョン 
	public int agreed_terms_of_version;

	// アプリ課金利用規約バージョン 
	public int agreed_billing_terms_of_version;

	// 所持金 
	public int money;

	// 言語設定 
	public int language_type;

	// ユーザーレスポンスデータレーティングレベル 
	public int rating;

	// チュートリアル進行状況 
	public int tutorial_chapter;

	// アカウントバン状態 
	public int account_ban_type;

	// ジョブ修行の成果報酬受け取り日時 
	public string battle_reward_recived_at;

	// 合宿所ブースト状態 
	public int boost_type;

	// 合宿所ブースト終了日時 
	public string end_boost_at;

	// 装備追加表示フラグ 
	public bool support_equipment_notice;

	// 広告連続視聴回数 
	public int ad_continue_count;

	// 広告視聴可能判定フラグ 
	public bool still_ad_disp_flag;

	// 最終ログイン日時 
	public string last_login_at;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
