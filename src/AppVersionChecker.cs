/*
 * Compares the hard-coded current version "1.1.7" with a version scraped from the store page and
 * reports LATEST, NEED_UPDATE or ERROR through one callback. Check builds a success and an error
 * callback and hands them to GetStoreAppVersion, which posts to the store URL and extracts the
 * version with a regex. A null or empty store version, which comes from a missing URL or a 403/404
 * reply, is reported as LATEST rather than ERROR. The comparison goes part by part through
 * IsStoreNewer and falls back to the joined-digit integers only when a part is not numeric.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class AppVersionChecker
{
    public enum RESULT
    {
        LATEST = 0,
        NEED_UPDATE = 1,
        ERROR = 2,
    }
    /// <summary>
    /// 今使ってるバージョン名をストアバージョンと比較する
    /// </summary>
    public static void Check( System.Action<RESULT> onEnd )
    {
        var onSuccess = new System.Action< string >( ( storeVersionName ) =>
		{
            // A null version here means there is no URL or the store page returned 403/404, so the
            // check passes as LATEST instead of blocking the app.
            if( string.IsNullOrEmpty( storeVersionName ) )
            {
                ActionUtility.Call(onEnd, AppVersionChecker.RESULT.LATEST );
                return;
            }

            // ドット(.)で区切られた文字列を比較用の整数に
            var currentNum = ConvertCompareInt("1.1.7");
            // Both values are only used by IsStoreNewer as a fallback; for example "1.1.7" becomes
            // 117.
            var storeNum = ConvertCompareInt(storeVersionName);

            // 今使ってるバージョン名よりストアの方が大きい=アップデートが必要
            var needUpdate = IsStoreNewer("1.1.7", storeVersionName, currentNum, storeNum);
            var result = needUpdate ? RESULT.NEED_UPDATE : RESULT.LATEST;
            ActionUtility.Call( onEnd, result );
        });

        var onError = new System.Action( () => {
            DebugLog.LogError("ストアバージョンの取得に失敗");
            ActionUtility.Call(onEnd, AppVersionChecker.RESULT.ERROR );
        });
        
        GetStoreAppVersion(onSuccess, onError);
    }

    static int ConvertCompareInt(string versionName)
    {
        var splitList = versionName.Split('.');
        // Joins the parts without separators, so "1.10.0" gives "1100" and then 1100.
        var connected = string.Join(string.Empty, splitList);
        int result;
        if (int.TryParse(connected, out result))
        {
            return result;
        }

        // Returns -1 for any string that does not parse once joined, such as "1.2b" or a value too
        // large for int.
        return -1;
    }

    static bool IsStoreNewer(string currentName, string storeName, int currentNum, int storeNum)
    {
        var currentList = currentName.Split('.');
        var storeList = storeName.Split('.');
        int count = Mathf.Max(currentList.Length, storeList.Length);
        for (int i = 0; i < count; i++)
        {
            int currentPart = 0;
            int storePart = 0;
            if ((i < currentList.Length && !int.TryParse(currentList[i], out currentPart)) ||
                (i < storeList.Length && !int.TryParse(storeList[i], out storePart)))
            {
                // If a part is not numeric, the joined integers decide instead; "1.1.7" against
                // "1.1.8b" gives 117 < -1, which is false, so no update is reported.
                return currentNum < storeNum;
            }
            if (currentPart != storePart)
            {
                return currentPart < storePart;
            }
        }
        return false;
    }

    static void GetStoreAppVersion( System.Action<string> onSuccess, System.Action onError )
    {
        // 番号の入ったストアのURLを作成
		string url = null;
			url = GameDefines.Constants.GetStoreUrl();
		if( url == null )
        {
            // With no store URL there is nothing to fetch, so a null version is passed on and
            // Check reports LATEST.
            ActionUtility.Call(onSuccess, (string)null );
            return;
        }

        var mgr = GameManager.GetInstance();
        var net = mgr.GetNetwork();
		net.Post( url, 
			( response ) => {
                // 既存バージョンの取得用の正規表現
                string pattern = "softwareVersion\">(.*?)</div>";
                // Takes only the first match and captures lazily up to the first closing div after
                // the softwareVersion marker.
                Match match = Regex.Match( response, pattern );
                string matchStr = null;
				if( match.Success && match.Groups.Count > 1){
                    // キャプチャした情報は2番目の要素に入っている
                    matchStr = match.Groups[1].Value;
                    // 前後のスペース削除
                    matchStr = matchStr.Trim();
                    ActionUtility.Call(onSuccess, matchStr );
				}else{
                    ActionUtility.Call(onError );
				}
			},
            ( errorMessage ) =>
            {
                // A reply of 403 or 404 is treated as "no version available" rather than a
                // failure, while any other error message ends in ERROR.
                if( errorMessage.Contains("403") ||
                    errorMessage.Contains("404") )
                {
                    ActionUtility.Call(onSuccess, (string)null );
                    return;
                }
                ActionUtility.Call(onError );
            }
			);
        
    }

}
