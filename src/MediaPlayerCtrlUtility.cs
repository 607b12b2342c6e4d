using UnityEngine;

/// <summary>
/// ムービー再生ライブラリ MediaPlayerCtrlのユーティリティ
/// </summary>
public class MediaPlayerCtrlUtility
{
	/// <summary>
	/// ムービーの長さを取得する
	/// </summary>
	/// <returns>The duration.</returns>
	/// <param name="ctrl">Movie controller.</param>
	public static int GetDuration(MediaPlayerCtrl ctrl)
	{
		if (ctrl == null)
		{
			// -1 marks a missing controller, so it can be told apart from a real duration.
			return -1;
		}
		
		return ctrl.GetDuration();
	}

	/// <summary>
	/// ムービー用のアセットファイルを削除する
	/// </summary>
	/// <param name="go">Go.</param>
	public static void DestroyMovie (GameObject go)
	{
		if (go == null)
		{
			return;
		}

		MediaPlayerCtrl mediaPlayerCtrl = go.GetComponentInChildren<MediaPlayerCtrl>();
		if (mediaPlayerCtrl != null)
		{
			// Playback is stopped and unloaded before the component is destroyed. The whole object
			// is destroyed even when no controller is found.
			mediaPlayerCtrl.Stop();
			mediaPlayerCtrl.UnLoad();

			GameObject.Destroy(mediaPlayerCtrl);
		}

		GameObject.Destroy(go);
	}
}
