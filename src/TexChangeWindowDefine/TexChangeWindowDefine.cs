/*
 * Holds the API paths and request parameter keys for listing and changing options, plus a default
 * background resource path. It also declares an enum choosing character (0) or background (1)
 * selection.
 */
using UnityEngine;

namespace TexChangeWindowDefine
{
    /// <summary>
    /// 定数
    /// </summary>
    internal static class Constants
    {
        public const string API_PATH_HERO = "api/option/list_info";
        public const string API_PATH_CHANGE = "api/option/change";
        public const string API_REQUEST_SESSION_ID = "session_id";
        public const string API_REQUEST_MASTER_VERSION = "master_version";
        public const string API_REQUEST_WALLPAPER_ID = "wallpaper_id";
        public const string API_REQUEST_PICTURE_ID = "hero_picture_id";

        // デフォルト
        public const string DEFAULT_BACKGROUND = "Scene/MainMenu/Background_Alisa";
    }

    //種別の定義
    public enum SELECT_TYPE
    {
        CHARACTER,
        BACKGROUND
    }
}
