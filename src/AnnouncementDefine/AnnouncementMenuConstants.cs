namespace AnnouncementDefine
{
	/// <summary>
	/// (Add Only District)
	/// 
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// These are lookup key strings. Changing one changes which stored value is read.
		/// </summary>
		public const string NOW_DATE = "now_date";
		public const string FINISH_DATE = "package_shop_finish_date";
	}


	/// <summary>
	/// (Add Only District)
	/// お知らせ遷移先情報
	/// </summary>
	public enum TRANSITION_TYPE
	{
		/// <summary>
		/// Values are implicit from 0, so GEM is 3.
		/// </summary>
		NONE = 0,
		GACHA,
		EVENT_DUNGEON,
		GEM,
	}
}
