using UnityEngine;

namespace TapjoyDefine
{
	/// <summary>
	/// STATUS has the same text as the mission and story labels.
	/// </summary>
	public class DungeonParamaterName
	{
		/// <summary>
		/// ステータス
		/// </summary>
		public const string STATUS = "ステータス";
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
