using UnityEngine;

namespace TapjoyDefine
{
	/// <summary>
	/// COUNT holds mission progress, and ACHIEVE_AT holds when the mission was achieved.
	/// </summary>
	public class MissionParamaterName
	{
		/// <summary>
		/// 進捗カウント
		/// </summary>
		public const string COUNT = "進捗カウント";
		/// <summary>
		/// ステータス
		/// </summary>
		public const string STATUS = "ステータス";
		/// <summary>
		/// 達成日
		/// </summary>
		public const string ACHIEVE_AT = "達成日";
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
