/*
 * Holds the notice window's prefab paths, list API path, category sprite names and one response
 * key.
 */
namespace NoticeMenuDefine
{

	/// <summary>お知らせメニュー定義情報</summary>

	public class Constants
    {
		/// <summary>
		/// Path of the window prefab; the next two lines hold its list items.
		/// </summary>
		public const string NOTICE_PATH                = "Scene/Notice/NoticeWindow";
		public const string NOTICE_ITEM_PATH		   = "Scene/Notice/NoticeListItem";
		public const string NOTICE_DETAIL_PATH		   = "Scene/Notice/NoticeDetailListItem";
        public const string API_PATH                   = "api/notice/list_info";

		/// <summary>
		/// Fixed at index zero.
		/// </summary>
		public const int MAX_DATE_INDEX = 0;

        /// <summary>
        /// These sprite names are used exactly as written.
        /// </summary>
        public const string CAMPAIGN_IMG               = "002_1p";   //キャンペーン
        public const string EVENT                      = "002_2p";   //イベント
        public const string IMPORTANT                  = "002_3p";   //重要なお知らせ
        public const string FAULT                      = "002_4p";   //不具合情報
        public const string UPDATE                     = "001_turn"; //アップデート情報
        public const string MAINTENANCE                = "002_camera_reset"; //メンテナンス

        /// <summary>
        /// Blocks instantiation from outside.
        /// </summary>
        private Constants()
        {
        }
    }

	// APIパラメータのキー定義
	public class ResponseKey
	{
		/// <summary>
		/// Response field holding the notice list.
		/// </summary>
		public const string NOTICE_INFO_LIST = "notice_info_list";
	}

	/// <summary>
	/// No request keys are defined yet.
	/// </summary>
	public class RequestKey
	{
		/// <summary>
		/// An empty public constructor.
		/// </summary>
		public RequestKey()
		{
		}
	}
}
