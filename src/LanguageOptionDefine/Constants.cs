using UnityEngine;

//-------------------------------------------------
// 言語設定用定数、構造体宣言

namespace LanguageOptionDefine
{
	/// <summary>
	/// 言語設定に使う定数
	/// </summary>
	static class Constants
	{
		/// <summary>
		/// 中文時のフォントのパス
		/// </summary>
		public const string CHINESE_FONT_PATH = "Font/FZHT_GB18030";

		/// <summary>
		/// 中文時のフォント名
		/// </summary>
		public const string CHINESE_FONT_NAME = "FZHT_GB18030";
		
		/// <summary>
		/// 言語設定用APIメソッドのpath
		/// </summary>
		public const string API_PATH_CHANGE_LANGUAGE = "api/option/change_language";
	}
}
