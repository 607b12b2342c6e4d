using UnityEngine;
using BattleResultMenuDefine;
using BoostRushMenuDefine;
using ShopMenuDefines;
using ProtCommon;
using ProtBattleDefine;
using MenuDefine;
using NetworkDefine;
using DialogCustom;
using Network = NetworkDefine;
using FontCustom;
using QuestMenuDefine;

using ProtBattleRecordDefine;
using BattleCacheDataManagerDefine;

namespace NoticeMenuDefine
{
	// ステート
	public enum STATE
	{
		/// <summary>
		/// NONE is 0, so a new state starts out as none.
		/// </summary>
		NONE = 0,		// なし

		START,			// 開始
		DETAIL,			// 詳細
	}
}
