using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BelongingsMenuDefines
{
	/// <summary>
	/// 持ち物メニュー定数ソースファイル.
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// Belongings menu endpoints and item master ids.
		/// </summary>
		public const string API_PATH_LIST_INFO = "api/user_belongings/list_info";				//持ち物リスト取得

		public const string API_PATH_GRANT_SKILL      = "api/user_equipment/grant_skill";		//カスタマイズアイテム使用関連API
		public const string API_PATH_CHANGE_SKILL     = "api/user_equipment/change_skill";
		public const string API_PATH_CHANGE_SKILL_USE = "api/user_equipment/change_skill_use";
		public const string API_PATH_GET_SKILL_LIST   = "api/user_equipment/get_skill_list";
		public const string API_PATH_CHANGE_CORRECTION_VALUE   = "api/user_equipment/change_correction_value";
		public const string API_PATH_CHANGE_SKILL_FRAME        = "api/user_equipment/change_skill_frame";
		public const string API_PATH_ENHANCE				   = "api/user_equipment/enhance";
		
		public const string API_PATH_FRAME_EXTEND = "api/user_belongings/frame_extend";			//フレーム拡張API
		
		public const string API_PATH_SELL = "api/user_belongings/sell";							//売却API
		
		//アイテムのマスタID
		public const int ITEM_ID_REDRILLING = 10060; // 錬成の儀
		public const int ITEM_ID_SKILLCHANGE = 10070; // スキルの儀
		public const int ITEM_ID_SKILL_FRAME_CHANGE = 	10040;//フレーム拡張の儀
		public const int ITEM_ID_CORRECTION_VALUE_CHANGE = 14;		// 補正値の儀
		
		/// <summary>
		/// ソート対象ラベル
		/// </summary>
		public static readonly ReadOnlyCollection<string> BELONGINGS_SORT_LABEL_ARRAY = Array.AsReadOnly(new string[]{
			string.Empty,            //ソート有効時のデフォルト
			string.Empty,            //未ソート
	        "IDC_TEXT_0001066",      //名前
			string.Empty,            //希少度
			"IDC_TEXT_0001080",      //左手ステータス、武器のみ
			string.Empty,            //左手スキル
			"IDC_TEXT_0001081",      //右手ステータス、武器のみ
	        "IDC_TEXT_0001078",      //右手スキル1
			"IDC_TEXT_0001079",      //右手スキル2
			string.Empty,            //College設定
			string.Empty,            //BuildUp回数
			"IDC_TEXT_0002008",      //ソート区分ショップ独自ソート（Forg＞武器）
	        "IDC_TEXT_0002009",      //ソート区分ショップ独自ソート（Forg＞防具）
			string.Empty,            //武器タイプ
			string.Empty,            //防具タイプ
			string.Empty,            //強化記録
			"IDC_TEXT_0001082",      //取得日時 新しい順
			"IDC_TEXT_0001094",      //戦闘回数 多い順
			"IDC_TEXT_0001093",      //調和値の高い順
		});
	}
	
	/// <summary>
	/// 装備・アイテム要素数情報.
	/// </summary>
	public struct BELONGINGS_ELEMENT_COUNT_INFO
	{
		/// <summary>
		/// Id and count only; the constructor sets category to 0, the unset state.
		/// </summary>
		public int id;		/// アイテムID
		public int count;	/// 個数
		public int category;	// カテゴリ CommonDefine.BELONGINGS_CATEGORY_TYPE
		
		public BELONGINGS_ELEMENT_COUNT_INFO (int id,int count)
		{
			this.id = id;
			this.count = count;
			this.category = 0;		// 何もしていない状態
		}
	}
	
	/// <summary>
	/// スキル関係のチケット化アイテム
	/// </summary>
	public class SKILL_TICKET_ITEM
	{
		public string ticketName;	// チケット名
		public int itemId;			// アイテムID
		
		public SKILL_TICKET_ITEM()
		{
			
		}
	}
	
	/// <summary>
	/// Parsed result of the belongings list info call.
	/// </summary>
	public class Response
	{
		/// <summary>
		/// 持ち物情報リスト(アイテム用).
		/// </summary>
		public List<UserItemParam> userItemList;
		/// <summary>
		/// 持ち物情報リスト(武器用).
		/// </summary>
		public List<UserWeaponParam> userWeaponList;
		/// <summary>
		/// 持ち物情報リスト(防具用).
		/// </summary>
		public List<UserArmorParam> userArmorList;
		/// <summary>
		/// フレーム拡張ジェム料金情報.
		/// </summary>
		public int needGemCountForFrameExtend;
		/// <summary>
		/// フレーム拡張数.
		/// </summary>
		public int frameExtendCount;
	}
}
