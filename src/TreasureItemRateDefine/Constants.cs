/*
 * Declares a constants class with no members, so it defines no values.
 */
using UnityEngine;

namespace TreasureItemRateDefine
{
	public class Constants
	{
	}
}
