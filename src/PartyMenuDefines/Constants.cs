namespace PartyMenuDefines {

	using System;
	using System.Collections.ObjectModel;

	/// <summary>パーティメニュー定義情報</summary>
	internal static class Constants {
		/* **********************
		 *  ソートラベル
		 * ********************** */
		/// <summary>ソートのラベル配列を生成</summary>
		public static readonly ReadOnlyCollection<string> PARTY_SORT_LABEL_ARRAY =
			Array.AsReadOnly( new string[] { 
				string.Empty,			// NONE
				"IDC_TEXT_0001064",		// LEVEL
				"IDC_TEXT_0001065",		// HP
				"IDC_TEXT_0001066",		// ATTACK
			} );

		/* **********************
		 *		API系
		 * ********************** */
		/// <summary> ユーザーヒーロー取得API名 </summary>
		public const string API_PATH_USER_HERO = "api/user_hero_info/get_user_hero_info";
		/// <summary> パーティー編集API名 </summary>
		public const string API_PATH_EDIT_PARTY = "api/party/edit_party";
		/// <summary> 編成メニューのドラッグ移動用項目のプレハブ </summary>
		public const string ASSIGN_CHR_PATH = "Scene/Party/AssignChr";
		/// <summary> 編成メニューの待機キャラ項目のプレハブ </summary>
		public const string WAIT_CHR_PATH = "Scene/Party/WaitChr";
	}
}
