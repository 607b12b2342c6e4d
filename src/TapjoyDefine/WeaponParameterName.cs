using UnityEngine;

namespace TapjoyDefine
{
	/// <summary>
	/// The four skill slots are numbered 1 to 4, and each has an ID label and a use flag label. A
	/// fifth slot would need both. STRENGTHENING and DATE_OF_ACQUISITION have the same text as the
	/// armor labels.
	/// </summary>
	public class WeaponParameterName
	{
		/// <summary>
		/// スキル枠数
		/// </summary>
		public const string SKILL_FRAME_NUM = "スキル枠数";
		/// <summary>
		/// アクションスキルID1
		/// </summary>
		public const string ACTION_SKILL_ID_1 = "アクションスキルID1";
		/// <summary>
		/// アクションスキルID2
		/// </summary>
		public const string ACTION_SKILL_ID_2 = "アクションスキルID2";
		/// <summary>
		/// アクションスキルID3
		/// </summary>
		public const string ACTION_SKILL_ID_3 = "アクションスキルID3";
		/// <summary>
		/// アクションスキルID4
		/// </summary>
		public const string ACTION_SKILL_ID_4 = "アクションスキルID4";
		/// <summary>
		/// アクションスキルID1使用フラグ
		/// </summary>
		public const string ACTION_SKILL_ID_1_USE = "アクションスキルID1使用フラグ";
		/// <summary>
		/// アクションスキルID2使用フラグ
		/// </summary>
		public const string ACTION_SKILL_ID_2_USE = "アクションスキルID2使用フラグ";
		/// <summary>
		/// アクションスキルID3使用フラグ
		/// </summary>
		public const string ACTION_SKILL_ID_3_USE = "アクションスキルID3使用フラグ";
		/// <summary>
		/// アクションスキルID4使用フラグ
		/// </summary>
		public const string ACTION_SKILL_ID_4_USE = "アクションスキルID4使用フラグ";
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
