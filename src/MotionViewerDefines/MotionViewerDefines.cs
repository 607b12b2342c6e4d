/*
 * Fixed data for the motion viewer: a built-in map as a JSON string, plus enums for playback
 * status, view mode, the attack phase being shown and which editor window is meant. The enums use
 * implicit values except where noted.
 */
using UnityEngine;

namespace MotionViewerDefines
{
    internal static class Constants
    {
        /// <summary>
        /// A 7 by 7 map with an empty lightWallInfo and one pointInfo entry per cell, 49 in all,
        /// each giving x, y and a panelId. Ids such as 500 to 503, 600 and 700 match PANEL_TYPE
        /// values. Three cells, (5,3), (6,3) and (6,4), also carry hero_order 1 to 3 with
        /// player_order 1 and a playerDirType.
        /// </summary>
        public const string MAP_DATA_JSON = "{\"width\":7,\"height\":7,\"lightWallInfo\":[],\"pointInfo\":[{\"panelId\":10001,\"x\":0,\"y\":0},{\"panelId\":503,\"x\":0,\"y\":1},{\"panelId\":10001,\"x\":0,\"y\":2},{\"panelId\":700,\"x\":0,\"y\":3},{\"panelId\":10001,\"x\":0,\"y\":4},{\"panelId\":500,\"x\":0,\"y\":5},{\"panelId\":10001,\"x\":0,\"y\":6},{\"panelId\":501,\"x\":1,\"y\":0},{\"panelId\":10001,\"x\":1,\"y\":1},{\"panelId\":700,\"x\":1,\"y\":2},{\"panelId\":10001,\"x\":1,\"y\":3},{\"panelId\":700,\"x\":1,\"y\":4},{\"panelId\":10001,\"x\":1,\"y\":5},{\"panelId\":501,\"x\":1,\"y\":6},{\"panelId\":10001,\"x\":2,\"y\":0},{\"panelId\":700,\"x\":2,\"y\":1},{\"panelId\":10001,\"x\":2,\"y\":2},{\"panelId\":600,\"x\":2,\"y\":3},{\"panelId\":10001,\"x\":2,\"y\":4},{\"panelId\":700,\"x\":2,\"y\":5},{\"panelId\":10001,\"x\":2,\"y\":6},{\"panelId\":700,\"x\":3,\"y\":0},{\"panelId\":10001,\"x\":3,\"y\":1},{\"panelId\":600,\"x\":3,\"y\":2},{\"panelId\":10001,\"x\":3,\"y\":3},{\"panelId\":600,\"x\":3,\"y\":4},{\"panelId\":10001,\"x\":3,\"y\":5},{\"panelId\":700,\"x\":3,\"y\":6},{\"panelId\":10001,\"x\":4,\"y\":0},{\"panelId\":700,\"x\":4,\"y\":1},{\"panelId\":10001,\"x\":4,\"y\":2},{\"panelId\":600,\"x\":4,\"y\":3},{\"panelId\":10001,\"x\":4,\"y\":4},{\"panelId\":700,\"x\":4,\"y\":5},{\"panelId\":10001,\"x\":4,\"y\":6},{\"panelId\":502,\"x\":5,\"y\":0},{\"panelId\":10001,\"x\":5,\"y\":1},{\"panelId\":700,\"x\":5,\"y\":2},{\"hero_order\":2,\"panelId\":10001,\"playerDirType\":5,\"player_order\":1,\"x\":5,\"y\":3},{\"panelId\":700,\"x\":5,\"y\":4},{\"panelId\":10001,\"x\":5,\"y\":5},{\"panelId\":502,\"x\":5,\"y\":6},{\"panelId\":10001,\"x\":6,\"y\":0},{\"panelId\":503,\"x\":6,\"y\":1},{\"panelId\":10001,\"x\":6,\"y\":2},{\"hero_order\":1,\"panelId\":700,\"playerDirType\":5,\"player_order\":1,\"x\":6,\"y\":3},{\"hero_order\":3,\"panelId\":10001,\"playerDirType\":5,\"player_order\":1,\"x\":6,\"y\":4},{\"panelId\":500,\"x\":6,\"y\":5},{\"panelId\":10001,\"x\":6,\"y\":6}]}";
    }

    public enum PLAY_STATUS
    {
        PLAY_STATUS_NO_PLAY,                // 再生されていない
        PLAY_STATUS_PLAYING,                // 再生中
        PLAY_STATUS_FINISH,                 // 再生が終わった
    }

    public enum MOTION_VIEW_STATE
    {
        MOTION_VIEW_STATE_NONE,
        MOTION_VIEW_STATE_BATTLE,           // 通常ターン制
        MOTION_VIEW_STATE_CHANGE,           // チェンジアニメーション用
    }

    /// <summary>
    /// Here NONE is the ordinary attack case, not an absent mode. The ONLY_ members are the special
    /// critical, excellent and chant effects.
    /// </summary>
    public enum ACTION_MODE
    {
        ACTION_MODE_NONE,                   // 通常の攻撃時
        ACTION_MODE_SKILL,                  // スキル発動開始時
        ACTION_MODE_ONLY_CRITICAL,          // クリティカル発動専用の演出時
        ACTION_MODE_ONLY_EXCELLENT,         // エクセレント発動専用の演出時
        ACTION_MODE_ONLY_CHANT,             // チャント発動専用の演出時
    }

    /// <summary>
    /// UI is pinned at 4, so the values are SKILL 0, CAMERA 1, CHR 2, UI 4, STAGE 5 and TASK 6, and
    /// no member has 3.
    /// </summary>
    public enum MOTION_VIEWER_WINDOW
    {
        MOTION_VIEWER_WINDOW_SKILL,         // スキルオニオン
        MOTION_VIEWER_WINDOW_CAMERA,        // カメラパス編集
        MOTION_VIEWER_WINDOW_CHR,           // キャラクター状態
        MOTION_VIEWER_WINDOW_UI = 4,        // UI表示
        MOTION_VIEWER_WINDOW_STAGE,         // 地形
        MOTION_VIEWER_WINDOW_TASK,          // タスク
    }
}
