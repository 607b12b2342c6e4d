/*
 * Wraps the Tapjoy SDK to report the user id, a rating-based cohort label, tutorial completion,
 * and ad display and tap events. The ad and tutorial helpers build fixed category, event and
 * parameter strings and pass them to TrackEvent, which sends only while Tapjoy reports a
 * connection. TrackEventUserInfo sets the user id first and then the cohort variable.
 */
using TapjoyUnity;

public class TapjoyUtility
{
    /// <summary>
    /// Public but holds no state; every member is static.
    /// </summary>
    public TapjoyUtility()
    {
    }

    /// <summary>
    /// UserCohortVariableをサーバーへ送信する
    /// </summary>
    /// <param name="userData">ユーザーデータ</param>
    public static void TrackEventUserCohortVariable(GameUserData userData)
    {
        // A null userData sends nothing; userData.user itself must be non-null.
        if (userData == null)
        {
            return;
        }

        // The cohort label is always written to variable slot 1.
        int variableIndex = 1; //位階（CohortApp Variable）
        string value = string.Empty;

        // A rating of 2000 or more picks the first label, 1700 to 1999 the second, and anything
        // lower, including negatives, the third; for example, 1850 gets the second label.
        if (2000 <= userData.user.rating)
        {

            value = "ゴールド";
        }
        else if (1700 <= userData.user.rating)
        {
            value = "シルバー";
        }
        else
        {
            value = "ブロンズ";
        }
        Tapjoy.SetUserCohortVariable(variableIndex, value);
    }

    /// <summary>
    /// チュートリアル完了イベントを送信
    /// </summary>
    public static void TrackEventTutorialComplete()
    {
        // The tutorial event carries no parameters or values.
        TrackEvent("チュートリアル", "完了", null, null, null, 0, null, 0, null, 0);
    }

    /// <summary>
    /// 広告が画像で表示されたことを送信
    /// </summary>
    /// <param name="scene">遷移先シーン名</param>
    /// <param name="adId">広告ID</param>
    public static void TrackEventImageAdDisplay(string scene, long adId)
    {
        // The ad id goes into parameter 1; parameter 2 is left null for image ads.
        string paramater1 = string.Format("広告ID [{0}]", adId);
        string paramater2 = null;

        // Counts one display under the image display value name.
        TrackEvent("広告", "広告表示", paramater1, paramater2, "表示数(画像)", 1, null, 0, null, 0);
    }

    /// <summary>
    /// 広告が画像で選択されたことを送信
    /// </summary>
    /// <param name="scene">遷移先シーン名</param>
    /// <param name="adId">広告ID</param>
    public static void TrackEventImageAdTransition(string scene, long adId)
    {
        string paramater1 = string.Format("広告ID [{0}]", adId);
        string paramater2 = null;

        TrackEvent("広告", "広告タップ", paramater1, paramater2, "タップ数(画像)", 1, null, 0, null, 0);
    }

    /// <summary>
    /// 広告が動画で表示されたことを送信
    /// </summary>
    /// <param name="scene">遷移先シーン名</param>
    /// <param name="adId">広告ID</param>
    /// <param name="duration">動画の総再生時間[msec]</param>
    public static void TrackEventMovieAdDisplay(string scene, long adId, long duration)
    {
        string paramater1 = string.Format("広告ID [{0}]", adId);
        string paramater2 = null;

        // A movie display also sends the total duration as value 2.
        TrackEvent("広告", "広告表示", paramater1, paramater2, "表示数(動画)", 1, "総再生時間", duration, null, 0);
    }

    /// <summary>
    /// 広告が動画で選択されたことを送信
    /// </summary>
    /// <param name="scene">遷移先シーン名</param>
    /// <param name="adId">広告ID</param>
    /// <param name="duration">動画の総再生時間[msec]</param>
    /// <param name="progressWhenClick">タップしたときの再生時間[msec]</param>
    public static void TrackEventMovieAdTransition(string scene, long adId, long duration, long progressWhenClick)
    {
        string paramater1 = string.Format("広告ID [{0}]", adId);

        // The tap position in milliseconds is rounded up to whole seconds, e.g. 2500 gives 3,
        // 12000 gives 12, and 0 stays 0.
        int sec = (int)UnityEngine.Mathf.CeilToInt((float)progressWhenClick / 1000);
        // Padded with a space to width 2, so 3 becomes " 3" and 12 stays "12"; values over 99 keep
        // all their digits.
        string secPad = sec.ToString().PadLeft(2, ' ');
        string paramater2 = string.Format("約 {0} 秒後にタップ", secPad);

        // Counts one tap under the movie tap value name.
        TrackEvent("広告", "広告タップ", paramater1, paramater2, "タップ数(動画)", 1, null, 0, null, 0);
    }

    /// <summary>
    /// 送信できるイベント、パラメータはSandBoxに設定したものに限る。
    /// 設定外のイベントを送ると、サーバーエラーとなる
    /// </summary>
    /// <param name="category">大分類のカテゴリ</param>
    /// <param name="eventName">詳細イベント</param>
    /// <param name="paramater1">パラメータ１</param>
    /// <param name="paramater2">パラメータ２</param>
    /// <param name="value1Name">バリュー１名称</param>
    /// <param name="value1">バリュー１の値</param>
    /// <param name="value2Name">バリュー２名称</param>
    /// <param name="value2">バリュー２の値</param>
    public static void TrackEvent(string category, string eventName, string paramater1 = null, string paramater2 = null, string value1Name = null, long value1 = 0, string value2Name = null, long value2 = 0, string value3Name = null, long value3 = 0)
    {
        //接続中のみ送信する
        if (!Tapjoy.IsConnected)
        {
            return;
        }

        // All ten arguments are forwarded unchanged, so unused slots go out as null names and 0
        // values.
        Tapjoy.TrackEvent(category
                            , eventName
                            , paramater1
                            , paramater2
                            , value1Name, value1, value2Name, value2, value3Name, value3);
    }

    /// <summary>
    /// User情報を送信する
    /// </summary>
    /// <param name="userData">ユーザーデータ</param>
    public static void TrackEventUserInfo(GameUserData userData)
    {
        if (userData == null)
        {
            return;
        }
        // The id is sent before the cohort variable.
        SetUserId(userData.user.id.ToString());
        TrackEventUserCohortVariable(userData);
    }

    /// <summary>
    /// ユーザーIDを送信
    /// </summary>
    /// <param name="userId">ユーザーID</param>
    private static void SetUserId(string userId)
    {
        // Without a connection the id is dropped, not queued.
        if (!Tapjoy.IsConnected)
        {
            return;
        }

        Tapjoy.SetUserID(userId);
    }

    /// <summary>
    /// レベルを送信
    /// </summary>
    /// <param name="userLevel">レベル</param>
    private static void SetUserLevel(int userLevel)
    {
        if (!Tapjoy.IsConnected)
        {
            return;
        }

        // Guarded by the same connection check as SetUserId.
        Tapjoy.SetUserLevel(userLevel);
    }
}
