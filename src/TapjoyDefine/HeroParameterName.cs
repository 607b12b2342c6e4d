using UnityEngine;

namespace TapjoyDefine
{
	/// <summary>
	/// Each of the five stats has a base point label and a separate merit point label, so a new
	/// stat needs both. CREATE_AT and UPDATE_AT carry the same text as the weapon, armor, dungeon,
	/// mission and party classes. The label alone therefore does not say which record it came from.
	/// </summary>
	public class HeroParameterName
	{
		/// <summary>
		/// レベル
		/// </summary>
		public const string LEVEL = "レベル";
		/// <summary>
		/// 経験値
		/// </summary>
		public const string EXPERIENCE_POINT = "経験値";
		/// <summary>
		/// レベルアップポイント
		/// </summary>
		public const string LEVELUP_POINT = "レベルアップポイント";
		/// <summary>
		/// 筋力ポイント
		/// </summary>
		public const string STR_POINT = "筋力ポイント";
		/// <summary>
		/// 体力ポイント
		/// </summary>
		public const string VIT_POINT = "体力ポイント";
		/// <summary>
		/// 知力ポイント
		/// </summary>
		public const string INT_POINT = "知力ポイント";
		/// <summary>
		/// 敏捷ポイント
		/// </summary>
		public const string AGI_POINT = "敏捷ポイント";
		/// <summary>
		/// 器用ポイント
		/// </summary>
		public const string DEX_POINT = "器用ポイント";
		/// <summary>
		/// メリット筋力ポイント
		/// </summary>
		public const string MERIT_STR_POINT = "メリット筋力ポイント";
		/// <summary>
		/// メリット体力ポイント
		/// </summary>
		public const string MERIT_VIT_POINT = "メリット体力ポイント";
		/// <summary>
		/// メリット知力ポイント
		/// </summary>
		public const string MERIT_INT_POINT = "メリット知力ポイント";
		/// <summary>
		/// メリット敏捷ポイント
		/// </summary>
		public const string MERIT_AGI_POINT = "メリット敏捷ポイント";
		/// <summary>
		/// メリット器用ポイント
		/// </summary>
		public const string MERIT_DEX_POINT = "メリット器用ポイント";
		/// <summary>
		/// 装備武器のID
		/// </summary>
		public const string WEAPON_ID = "装備武器のID";
		/// <summary>
		/// 装備防具(頭)のID
		/// </summary>
		public const string HEAD_ARMOR_ID = "装備防具(頭)のID";
		/// <summary>
		/// 装備防具(体)のID
		/// </summary>
		public const string BODY_ARMOR_ID = "装備防具(体)のID";
		/// <summary>
		/// 装備アクセサリーのID
		/// </summary>
		public const string ACCESSORY_ID = "装備アクセサリーのID";
		/// <summary>
		/// 装備アタッチメントのID
		/// </summary>
		public const string ATTACHMENT_ID = "装備アタッチメントのID";
		/// <summary>
		/// 頭装備非表示フラグ
		/// </summary>
		public const string HEAD_ARMOR_HIDDEN_FLAG = "頭装備非表示フラグ";
		/// <summary>
		/// 作成日
		/// </summary>
		public const string CREATE_AT = "作成日";
		/// <summary>
		/// 更新日
		/// </summary>
		public const string UPDATE_AT = "更新日";
	}
}
