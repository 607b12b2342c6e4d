/*
 * Notice menu states: NONE at 0, then START and DETAIL.
 */
using UnityEngine;
using ProtBattleDefine;
using MenuDefine;
using NetworkDefine;
using Network = NetworkDefine;


namespace NoticeMenuDefine
{
	// ステート
	public enum STATE
	{
		NONE = 0,		// なし

		START,			// 開始
		DETAIL,			// 詳細
	}
}
