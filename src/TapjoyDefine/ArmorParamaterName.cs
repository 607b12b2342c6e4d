using UnityEngine;

namespace TapjoyDefine
{
	/// <summary>
	/// Armor has one passive skill, with an ID label and a use flag label, where a weapon has four
	/// action skill slots.
	/// </summary>
	public class ArmorParamaterName
	{
		/// <summary>
		/// 防具種類
		/// </summary>
		public const string ARMOR_TYPE = "防具種類";
		/// <summary>
		/// パッシブスキルID
		/// </summary>
		public const string PASSIVE_SKILL_ID = "パッシブスキルID";
		/// <summary>
		/// パッシブスキルID使用フラグ
		/// </summary>
		public const string PASSIVE_SKILL_ID_USE = "パッシブスキルID使用フラグ";
		/// <summary>
		/// 強化値
		/// </summary>
		public const string STRENGTHENING = "強化値";
		/// <summary>
		/// 取得日
		/// </summary>
		public const string DATE_OF_ACQUISITION = "取得日";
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
