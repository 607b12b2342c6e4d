using UnityEngine;

namespace TapjoyDefine
{
	/// <summary>
	/// The hero labels cover a leader plus two numbered members. A third member would need a new
	/// constant.
	/// </summary>
	public class PartyParamaterName
	{
		/// <summary>
		/// パーティ番号
		/// </summary>
		public const string PARTY_NUMBER = "パーティ番号";
		/// <summary>
		/// リーダーのヒーローID
		/// </summary>
		public const string LEADER_HERO_ID = "リーダーのヒーローID";
		/// <summary>
		/// 1番目のパーティのヒーローID
		/// </summary>
		public const string FIRST_PARTY_HERO_ID = "1番目のパーティのヒーローID";
		/// <summary>
		/// 2番目のパーティのヒーローID
		/// </summary>
		public const string SECOUND_PARTY_HERO_ID = "2番目のパーティのヒーローID";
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
