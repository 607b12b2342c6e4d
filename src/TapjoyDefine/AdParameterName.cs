using UnityEngine;

namespace TapjoyDefine
{
	/// <summary>
	/// TIME_WHEN_TAP and AD_ID are format strings that take one argument. For example,
	/// string.Format(TIME_WHEN_TAP, 5) gives "約 5 秒後にタップ". The other values are plain labels.
	/// </summary>
	public class AdParameterName
	{
		/// <summary>
		/// タップ時間
		/// </summary>
		public const string TIME_WHEN_TAP = "約 {0} 秒後にタップ";
		/// <summary>
		/// 広告ID
		/// </summary>
		public const string AD_ID = "広告ID [{0}]";
		/// <summary>
		/// 総再生時間
		/// </summary>
		public const string TOTAL_DISPLAY_TIME = "総再生時間";
		/// <summary>
		/// 表示数(動画)
		/// </summary>
		public const string MOVIE_DISPLAY = "表示数(動画)";
		/// <summary>
		/// 表示数(画像)
		/// </summary>
		public const string IMAGE_DISPLAY = "表示数(画像)";
		/// <summary>
		/// タップ数(動画)
		/// </summary>
		public const string MOVIE_TAP = "タップ数(動画)";
		/// <summary>
		/// タップ数(画像)
		/// </summary>
		public const string IMAGE_TAP = "タップ数(画像)";
	}
}
