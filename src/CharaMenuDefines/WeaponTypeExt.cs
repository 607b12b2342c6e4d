/// <summary>
/// キャラメニュー.
/// </summary>
namespace CharaMenuDefines
{
	/// <summary>
	/// 武器タイプ拡張クラス.
	/// </summary>
	internal static class WeaponTypeExt
	{
		/// <summary>
		/// 武器タイプからアイコン名取得.
		/// </summary>
		/// <returns>アイコン名.</returns>
		/// <param name="type">武器タイプ.</param>
		public static string IconName(WEAPON_TYPE type)
		{
			// Index 0 is an empty name, so the enum value is used directly as the index; a value
			// past the last entry throws IndexOutOfRangeException.
			string[] asset_names =
			{
				"",
				"cmn_icon_type_sword",
				"cmn_icon_type_spear",
				"cmn_icon_type_sickle",
				"cmn_icon_type_hammer",
				"cmn_icon_type_wand",
				"cmn_icon_type_knife",
				"cmn_icon_type_bow"
			};

			// The cast relies on WEAPON_TYPE values running 1 to 7 in this order, e.g. 7 gives the
			// bow icon.
			return asset_names[ (int)type ];
		}
	}
}
