/*
 * Holds a version number and one elapsed-turn threshold used for battle points.
 */
using UnityEngine;

namespace BattlePointIdDefines
{
	// バトルポイントID
	public class BattlePointIdDefine
	{
		public int version = 1;
	}
	
	public class BattlePointConstants
	{
		public const int KILL_TOP_ALISA_NEED_ELAPSED_TURN = 5;	// トップアリサ撃破必要経過ターン

	}
}
