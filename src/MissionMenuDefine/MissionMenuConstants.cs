/*
 * Holds the mission screen's prefab paths, tab sprite names, API paths and request key names as
 * string constants.
 */
namespace MissionMenuDefine
{
    /// <summary>
    /// Only fixed values live here.
    /// </summary>
    public class Constants
    {
        public const string MISSION_ITEM_PATH          = "Scene/Mission/MissionListItem";
        /// <summary>
        /// Prefab path for the confirm window opened from a list item.
        /// </summary>
        public const string MISSION_ITEM_CONFRM_WINDOW_PATH = "Scene/Mission/MissionItemConfirmWindow"; 
        /// <summary>
        /// Sprite for the selected tab; the next line is its unselected pair.
        /// </summary>
        public const string TAB_ACTIVE_IMG_NAME        = "btn_green";
        public const string TAB_INACTIVE_IMG_NAME      = "bg_3";

        // 一覧情報取得API
        public const string API_PATH_LIST_INFO         = "api/mission/list_info";
        // 報酬受け取りAPI
        public const string API_PATH_RECEIVE_REWARD    = "api/mission/receive_reward";
        // 報酬一括受け取りAPI
        public const string API_PATH_RECEIVE_REWARD_MULTI    = "api/mission/receive_reward_multi";

        // API送信パラメータの定義
        public const string API_KEY_MISSION_TYPE       = "mission_type";


        /// <summary>
        /// A private constructor stops outside code from creating instances; members are read
        /// through the type name.
        /// </summary>
        private Constants()
        {
        }
    }

    
    // APIパラメータのキー定義
    public class ResponseKey
    {
        /// <summary>
        /// Holds no keys yet.
        /// </summary>
        public ResponseKey()
        {
        }
    }

    /// <summary>
    /// Keys sent with the reward request.
    /// </summary>
    public class RequestKey
    {
        // 報酬受け取りのリクエストパラメータ定義
        public const string REQUEST_KEY_MISSION_DETAIL_ID = "mission_detail_id";
    }
}
