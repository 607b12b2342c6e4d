/*
 * Static logging helper that sends messages to the Unity console and appends lines to log files
 * under Application.persistentDataPath. The one-argument Log, the two-argument Log and the
 * one-argument LogWarning are compiled only into DEBUG builds, while LogError and the two-argument
 * LogWarning always log. Per-player logging needs SetEnablePlayerLog(true) before
 * InitializePlayerLog; otherwise no file name is created and OutputEachPlayerLog writes nothing.
 * Asset path logging needs no setup, because it creates its file name on the first call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Diagnostics;

public static class DebugLog
{
    #region ログ用Dict
    private static bool m_enableAiLog = false;

    static string m_aiFileName = null;
    static bool m_isStartOutput = false;

    /// <summary>
    /// Null means player logging is not initialized; both OutputEachPlayerLog and
    /// IsInitializePlayerLog check this field.
    /// </summary>
    static string m_playerFileName = null;

    // ランダムの動作確認用フラグ
    static bool m_enableRandLog = false;

    // アセットパスログの書き込みファイル
    static string m_assetLogFileName = null;
    #endregion
    #region デバッグログインフォを取得するディクショナリー
    // デバッグログデータ
    static Dictionary<int, string> m_dbgActionMap = null;
    static Dictionary<int, string> m_dbgFlowMap = null;
    static Dictionary<string, string> m_dbgSubStateMap = null;
    #endregion

    /// <summary>
    /// With ConditionalAttribute, the compiler drops every call to this method, including
    /// evaluation of its argument, when the DEBUG symbol is not defined.
    /// </summary>
    [Conditional("DEBUG")]
    public static void Log(object message) 
    {
        UnityEngine.Debug.Log(message);
    }

    public static void AILog(object message)
    {
    }

    /// <summary>
    /// The context object is not passed to Unity, so the console entry is not linked to it.
    /// </summary>
    [Conditional("DEBUG")]
    public static void Log(object message, UnityEngine.Object context) 
    {
        UnityEngine.Debug.Log(message);
    }

    [Conditional("DEBUG")]
    public static void LogWarning(object message) 
    {
        UnityEngine.Debug.LogWarning(message);
    }

    /// <summary>
    /// Unlike the one-argument overload, this one has no Conditional attribute, so it logs in
    /// release builds too.
    /// </summary>
    public static void LogWarning(object message, UnityEngine.Object context)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    /// <summary>
    /// Errors have no DEBUG condition and always reach the console.
    /// </summary>
    public static void LogError(object message) 
    {
        UnityEngine.Debug.LogError(message);
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        UnityEngine.Debug.LogError(message);
    }

    public static void WriteAiStart()
    {
    }

    public static void WriteAiEnd()
    {
        m_isStartOutput = false;
    }

    private static void _WriteLog(object msg)
    {
    }

    public static void SetEnableAiLog(bool enable)
    {
        m_enableAiLog = enable;
    }

    #region プレイヤーログ関係
    /// <summary>
    /// 各プレイヤーのログの初期化
    /// </summary>
    /// <param name="type">PLAYER_TYPE</param>
    public static void InitializePlayerLog(CharacterDefine.PLAYER_TYPE type)
    {
        // The enable flag must already be set, so call SetEnablePlayerLog(true) first or the file
        // name stays null.
        if (!m_enableRandLog) return;

        // The timestamp has 14 digits with second resolution, giving names like PlayerLog<14
        // digits>_p1.log for type value 1; two initializations of the same type within one second
        // share a file and append to it.
        m_playerFileName = "PlayerLog" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_p" + (int)type + ".log";
    }
    /// <summary>
    /// 各プレイヤーの動作ログ
    /// </summary>
    /// <param name="msg">メッセージ</param>
    public static void OutputEachPlayerLog(string msg)
    {
        if (m_playerFileName == null) return;

        // The file opens in append mode and closes after each line, so every message is flushed at
        // once.
        using (StreamWriter w = new StreamWriter(Application.persistentDataPath + "/" + m_playerFileName, true))
        {
            w.WriteLine(msg);
        }
    }

    /// <summary>
    /// プレイヤーの動作ログの出力をするかのセット
    /// </summary>
    /// <param name="isOutput">出力ならtrue</param>
    public static void SetEnablePlayerLog(bool isOutput)
    {
        m_enableRandLog = isOutput;
    }
    /// <summary>
    /// ログの初期化したかどうか
    /// </summary>
    /// <returns>初期化してあったらTrue</returns>
    public static bool IsInitializePlayerLog()
    {
        // True only when both the flag and the file name are set; disabling after initialization
        // makes this false, but OutputEachPlayerLog still writes because it checks only the name.
        return (m_enableRandLog && m_playerFileName != null) ? true : false;
    }
    #endregion

    #region アクション確認ログ
    public static string GetActionName(int actionId)
    {
        return null;
    }
    #endregion

    #region フロー確認ログ
    public static string GetFlowName(int flowId)
    {
        return null;
    }
    #endregion

    #region サブステートのファイル名の取得
    public static string GetSubStateName(string fileName)
    {
        return null;
    }
    #endregion

    /// <summary>
    /// 引数で渡したターゲット、現在使用しているAI、自身のキャラクターハンドルの情報取得
    /// </summary>
    /// <param name="target">ターゲット</param>
    /// <param name="ai">使用しているAI</param>
    /// <param name="ownerHandle">このキャラの持っているハンドル</param>
    /// <returns>対象の情報を文字列で取得</returns>
    public static string GetTargetInfo(TargetCtrl target, ChrAI ai, int ownerHandle)
    {
       return "なし";
    }

    /// <summary>
    /// アセットパスのログ出力
    /// </summary>
    public static void LogAssetPath(string path)
    {
        // The file name is created lazily on the first call, and every later call in the process
        // appends to that same file.
        if (m_assetLogFileName == null)
        {
            m_assetLogFileName = "AssetLog" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
        }

        // ログの出力先をStreamWriterで定義
        StreamWriter streamWriter = new StreamWriter(Application.persistentDataPath + "/" + m_assetLogFileName, true);
        // The finally block disposes the writer even if WriteLine throws, which flushes and closes
        // the file.
        try
        {
            //ファイルに書き込む
            streamWriter.WriteLine(path);
        }
        finally
        {
            if (!ReferenceEquals(streamWriter, null)) ((IDisposable)streamWriter).Dispose();
        }
    }
}
