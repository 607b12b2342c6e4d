using UnityEngine;

namespace TitleChangeDefine
{
	/// <summary>
	/// API paths have no leading slash. API_KEY_TITLE_ID names the request key for the title ID.
	/// </summary>
	public class Constants
	{
        /// <summary>
        /// APIパス
        /// 取得
        /// </summary>
        public const string API_PATH_LIST_INFO = "api/title/list_info";

        /// <summary>
        /// APIパス
        /// 変更
        /// </summary>
        public const string API_PATH_CHANGE = "api/title/change";

		/// <summary>
		/// API_PARAM キー
		/// 称号ID
		/// </summary>
		public const string API_KEY_TITLE_ID = "title_id";
	}
}
