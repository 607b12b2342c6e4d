namespace SoundDefines {
	using UnityEngine;

	/// <summary>サウンド定義</summary>
	internal static class Constants {
		/// <summary>音楽ファイルのパス</summary>
		public static readonly string BGM_FILE_PATH 
		= "file://" + Application.streamingAssetsPath + "/BGM/";

		/// <summary>効果音ファイルのパス</summary>
		public static readonly string SE_FILE_PATH
			= "file://" + Application.streamingAssetsPath + "/SE/";
	}
}
