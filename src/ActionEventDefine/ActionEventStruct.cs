/*
 * Holds plain data types with no behaviour: an event record with three names, a hash and a list of
 * keyframes, a struct of one clip's times and end flag, and enums for timing mode, action kind and
 * facial expression.
 */
using System.Collections.Generic;

namespace ActionEventDefine
{
    public struct ACTION_EVENT_INFO
    {
        public int hash;
        public string animeName;
        public string aeName;
        public string nodeName;
        /// <summary>
        /// List&lt;T&gt; is a reference type, so copying this struct copies only the reference and
        /// both copies share one keyframe list; a default-constructed value holds null here.
        /// </summary>
        public List<ActionEventKeyFrame> timeList;
    };

    public enum ACTION_EVENT_MODE
    {
        TIME_MODE_NONE = 0,     // 番兵
        TIME_MODE_BEGIN = 1,    // 開始
        TIME_MODE_END = 2,      // 終了
    }

    /// <summary>
    /// Shares its name with BattleDefine.ACTION_TYPE, so a file importing both namespaces must
    /// qualify which one it means.
    /// </summary>
    public enum ACTION_TYPE
    {
        ACTION_TYPE_SFX = 0,            // エフェクト
        ACTION_TYPE_SFX_ATTACH = 1,     // エフェクト（アタッチ）
        ACTION_TYPE_SFX_LOOP = 2,       // エフェクト（ループ）
        ACTION_TYPE_SFX_DURATION = 3,   // エフェクト（エフェクト終了まで）
        ACTION_TYPE_SE = 4,             // SE
        ACTION_TYPE_ATTACK = 5,         // 攻撃
        ACTION_TYPE_FACE_CHANGE = 6,    // フェイス変更
        ACTION_TYPE_WEAPON_DISABLE = 7, // 武器切り替え
        ACTION_TYPE_EGG_BIRTH = 8,      // 卵孵化
        ACTION_TYPE_ZOOM_UP = 9,        // カメラズームアップ
        ACTION_TYPE_CAMERA_SHAKE = 10,  // カメラ振動
        ACTION_TYPE_TIME_SCALE = 11,    // 時間スケール調整
        ACTION_TYPE_NULL = 12           // NULL
    }

    /// <summary>
    /// クリップ情報
    /// </summary>
    public struct CLIP_INFO
    {
        public int hash;
        public string clipName;
        public float animeTime;
        public float prevAnimeTime;
        public float endTime;
        public bool endFlag;
    };

    /// <summary>
    /// フェイスタイプ
    /// </summary>
    public enum FACE_TYPE
    {
        FACE_TYPE_NORMAL = 0,    // 普通
        FACE_TYPE_JOY = 1,       // 嬉しい
        FACE_TYPE_SAD = 2,       // 悲しい
        FACE_TYPE_ANGER = 3,     // 怒り
        /// <summary>
        /// The value 4 equals the count of the four expressions declared before it.
        /// </summary>
        FACE_TYPE_MAX = 4        // 番兵
    }
}
