namespace PanelDefine {

	using UnityEngine;

	/// <summary>パネルの定数定義</summary>
	internal static class Constants {
		/// <summary>パネルID（無の地形）</summary>
		public const int NORMAL_PANEL_ID = 10001;

		/// <summary>金の星の数</summary>
		public const int GOLD_STAR_COUNT = 1;
		/// <summary>銀の星の数</summary>
		public const int SILVER_STAR_COUNT = 4;
	
		/// <summary>凹んだ時のパネルの高さ</summary>
		public const float PANEL_DEPRESSION_HEIGHT = -0.5f;
		/// <summary>埋もれた時のパネルの高さ</summary>
		public const float PANEL_BURIED_HEIGHT = -0.4f;
		/// <summary>浮いた時のパネルの高さ</summary>
		public const float PANEL_BULGING_HEIGHT = 0.35f;
		/// <summary>デフォルトのカバーカラー</summary>
		public static readonly Color COVER_COLOR_DEFAULT = new Color( 0.0f , 0.0f , 0.0f , 0.0f );
	}
}
