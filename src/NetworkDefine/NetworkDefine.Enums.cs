/*
 * Network enums: how a communication error is handled, which server environment is targeted, the
 * outcome of a response, the scenes listed in AD_SCENE_TYPE and the client platform. The second
 * EnumMeta argument gives a short code or label for each member.
 */
using UnityEngine;
using Network = NetworkDefine;

namespace NetworkDefine
{
    /// <summary>
    /// Codes T1 to T6 follow declaration order from TO_TITLE to SILENT, and NULL has an empty
    /// string.
    /// </summary>
    public enum ERR_HANDLE_TYPE
    {
        [EnumMeta(null, "")]
        NULL,               // 空

        [EnumMeta(null, "T1")]
        TO_TITLE,           // 「通信エラーが発生しました。　おそれいりますがタイトルに戻ってください。」

        [EnumMeta(null, "T2")]
        TO_TOP,             // 「通信エラーが発生しました。　おそれいりますが初期画面からやり直してください。」

        [EnumMeta(null, "T3")]
        RELOAD,             // 「通信エラーが発生しました。　おそれいりますが画面をリロードしてください」

        [EnumMeta(null, "T4")]
        RETRY,              // 「通信エラーが発生しました。　おそれいりますが操作を再開してください」

        [EnumMeta(null, "T5")]
        RELOGIN,            // 「通信エラーが発生しました。　おそれいりますが再ログインしてください」

        [EnumMeta(null, "T6")]
        SILENT,             // 特にメッセージを出さない
    }

    public enum NETWORK_TYPE
    {
        [EnumMeta(null, "不明")]
        NETWORK_TYPE_NONE = 0,

        [EnumMeta(null, "DEV1(開発用)")]
        NETWORK_TYPE_DEV1 = 1,

        [EnumMeta(null, "DEV2(企画調整用)")]
        NETWORK_TYPE_DEV2,

        [EnumMeta(null, "Testing(デバッグ会社用)")]
        NETWORK_TYPE_TESTING,

        [EnumMeta(null, "Staging")]
        NETWORK_TYPE_STAGING,

        [EnumMeta(null, "Production")]
        NETWORK_TYPE_PRODUCTION,
    }

    public enum RESPONSE_RESULT
    {
         SUCCESS = 0,		// 成功
         ERROR,				// エラー
         RETRY,				// リトライ
		 RELOGIN,			// 再ログイン
    }

    public enum AD_SCENE_TYPE
    {
        /// <summary>
        /// Numbering starts at 1, so DOWNLOAD is 1 and CONTINUE is 4, and the default value 0 names
        /// no member.
        /// </summary>
        DOWNLOAD = 1,   // ダウンロード終了時
        TERMS,          // 利用規約(初回起動時)
        MATCHING,       // レーティング戦・非レーティング戦のマッチング始時
        CONTINUE,       // コンテニュー画面開始時
    }

	public enum PLAT_FORM_TYPE
	{
		PLAT_FORM_TYPE_COMMON = 0,
		PLAT_FORM_TYPE_ANDROID,
		PLAT_FORM_TYPE_IOS,
		PLAT_FORM_TYPE_WIN,
	}
}
