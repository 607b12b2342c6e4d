/*
 * Supplies one fixed Japanese label used to name a story's status value.
 */
using UnityEngine;

namespace TapjoyDefine
{
	public class StoryParamaterName
	{
		/// <summary>
		/// ステータス
		/// </summary>
		public const string STATUS = "ステータス";
	}
}
