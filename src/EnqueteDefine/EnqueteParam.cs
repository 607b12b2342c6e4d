using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------
// アンケート用構造体宣言

namespace EnqueteDefine
{
	/// <summary>
	/// アンケートに使う定数
	/// </summary>
	static class Constants
	{
		///<summary>
		///アンケート一覧取得用APIメソッドのpath
		///</summary>
		public const string API_PATH_LIST_INFO = "api/question/list_info";

		///<summary>
		///アンケート回答送信用APIメソッドのpath
		///</summary>
		public const string API_PATH_ANSWER = "api/question/answer";

		///<summary>
		/// xの座標の加算値
		///</summary>
		public const float xInterval = 0.7f;

		///<summary>
		/// チェックボックスのタイプ
		///</summary>		
		public const string CHECK_BOX = "checkbox";

		///<summary>
		/// ラジオボックスのタイプ
		///</summary>
		public const string RADIO_BUTTON = "radiobutton";

		///<summary>
		/// プルダウンのタイプ
		///</summary>
		public const string PULL_DOWN = "pulldown";

		///<summary>
		/// 一覧アイテムのPrefabのパス
		///</summary>
		public const string PATH_ENQUETE_LIST_ITEM_PREFAB = "Scene/Enquete/EnqueteListItem";

		///<summary>
		/// 一覧ウィンドウのPrefabのパス
		///</summary>
		public const string PATH_ENQUETE_LIST_WINDOW_PREFAB = "Scene/Enquete/EnqueteListWindow";

		///<summary>
		/// アンケート詳細ウィンドウのPrefabのパス
		///</summary>
		public const string PATH_ENQUETE_DETAIL_WINDOW_PREFAB = "Scene/Enquete/EnqueteDetailWindow";

		///<summary>
		/// FirstEnqueteDetailWindowのパス
		///</summary>
		public const string PATH_FIRST_ENQUETE_DETAIL_WINDOW_PREFAB = "Scene/Enquete/FirstEnqueteDetailWindow";

		///<summary>
		/// ラジオボタンで使用するアイテムのパス
		///</summary>
		public const string PATH_ENQUETE_RADIO_LIST_ITEM = "Scene/Enquete/EnqueteRadioListItem";

		///<summary>
		/// プルダウンで使用するアイテムのパス
		///</summary>
		public const string PATH_ENQUETE_PULL_LIST_ITEM = "Scene/Enquete/EnquetePullListItem";

		///<summary>
		/// チェックボックスで使用するアイテムのパス
		///</summary>
		public const string PATH_ENQUETE_CHECK_LIST_ITEM = "Scene/Enquete/EnqueteCheckListItem";

		///<summary>
		/// チェックボックス情報用の保存キー
		///</summary>
		public const string PREF_KEY_ENQUATE_CHECKED = "Scene/Enquete/EnqueteCheckListItem{0}";

		///<summary>
		/// 回答確認アラートメッセージ
		///</summary>
		public const string MSG_ANSWER_ALERT = "IDC_TEXT_0000208";
	};

	/// <summary>
	/// アンケートの情報
	/// </summary>
	public struct ENQUETE_INFO
	{
		public QuestionGroupParam questionGroup;			//!< アンケート情報
		/// <summary>
		/// Answers of the group in questionGroup.
		/// </summary>
		public List<QuestionAnswerParam> answerList;		//!< アンケート回答情報
	};

	/// <summary>
	/// アンケート内のアイテム情報
	/// </summary>
	public struct ENQUETE_ITEM_INFO
	{
		/// <summary>
		/// The UI object that holds one answer choice.
		/// </summary>
		public GameObject obj;								//!< アイテムのオブジェクト
		public QuestionGroupParam questionGroup;			//!< アンケート情報
		public QuestionAnswerParam answerParam;				//!< アンケート回答情報
	};

	/// <summary>
	/// アンケートのタイプ
	/// </summary>
	public enum ENQUTE_TYPE
	{
		ENQUTE_TYPE_NONE = 0,		//!< 指定なし
		ENQUTE_TYPE_RADIO_BUTTON = 1,		//!< ラジオボタン
		ENQUTE_TYPE_PULL_DOWN = 2,		//!< プルダウン
		ENQUTE_TYPE_CHECK_BOX = 3,		//!< チェックボックス
	};

	/// <summary>
	/// アンケート報酬のタイプ
	/// web側と紐付け
	/// </summary>
	public enum REWARD_TYPE
	{
		/// <summary>
		/// The numbers are shared with the web side, so changing them breaks reward handling.
		/// </summary>
		REWARD_TYPE_NONE = 0,		//!< 報酬なし
		REWARD_TYPE_ITEM = 1,		//!< アイテム
		REWARD_TYPE_GEM = 2,		//!< ジェム
		REWARD_TYPE_MONEY = 3,      //!< マネー
	};
}
