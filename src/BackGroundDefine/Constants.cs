namespace BackGroundDefine
{
	/// <summary>
	/// (Add Only District)
	/// 
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// 背景情報のパス
		/// </summary>
		public const string BACK_GROUND_PATH = "BackGround";

		/// <summary>
		/// 言語切り替えの背景画像のパス
		/// </summary>
		public const string BACK_GROUND_LANGUAGE_OPTION_TEXTURE_PATH = "UI/001_background_illust";
	}
}
