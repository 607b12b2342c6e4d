/*
 * Constants for the resource download scene: two prefab paths under Scene/ResourceDownload, a
 * radio depth value, a stored key name, and a phase enum with TUTORIAL 0 and MAIN 1.
 */
namespace ResourceDownloadDefine
{
    internal static class Constants
    {
        public const string PATH_PREFAB_TIPS_LIST_ITEM = "Scene/ResourceDownload/TipsListItem";
        public const string PATH_PREFAB_TUTORIAL_LIST_ITEM = "Scene/ResourceDownload/ResourceTutorialListItem";
        public const int DEPTH_RADIO = 5;
        public const string KEY_PLAYER_PREFS_RESOURCE_JSON = "RESOURCE_JSON";
    }

    // フェーズ
    public enum PHASE
    {
        TUTORIAL = 0,       // チュートリアル
        MAIN,               // メイン
    }
}
