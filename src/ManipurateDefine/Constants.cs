namespace ManipurateDefine {

	/// <summary>ユニット定義</summary>
	public class Constants {
		/// <summary>向きリスト（4方用）</summary>
		public static readonly System.Collections.Generic.List<float> DIRECTIONS_4 = 
			new System.Collections.Generic.List<float> { 90, -90, 180, 0 };
		/// <summary>向きリスト（8方用）</summary>
		public static readonly System.Collections.Generic.List<float> DIRECTIONS_8 = 
			new System.Collections.Generic.List<float> { 90, -90, 180, 0, 135, 45, -135, -45 };
		
	}
}
