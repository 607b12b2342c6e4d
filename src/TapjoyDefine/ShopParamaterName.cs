using UnityEngine;

namespace TapjoyDefine
{
	/// <summary>
	/// NUM takes one argument. For example, string.Format(NUM, 3) gives "3個".
	/// </summary>
	public class ShopParamaterName
	{
		/// <summary>
		/// {0}個
		/// </summary>
		public const string NUM = "{0}個";
	}
}
