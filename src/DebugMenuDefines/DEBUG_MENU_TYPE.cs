/*
 * Lists the debug menu kinds as integers counted up from zero. DEBUG_MENU_TYPE_MAX follows the
 * last real entry, so its value, 16, equals the number of kinds.
 */
using UnityEngine;
using GameDefines;

namespace DebugMenuDefines
{
	// -------------------------------------------
	// メニューの種類

	/// <summary>
	/// メニュータイプ *追加は必ず末尾に記述する
	/// </summary>
	public enum DEBUG_MENU_TYPE
	{
		//--------------
		DEBUG_MENU_TYPE_MAIN_MENU = 0,
		/// <summary>
		/// Values are implicit, so inserting a member mid-list renumbers every member after it.
		/// </summary>
		DEBUG_MENU_TYPE_MAP,
		DEBUG_MENU_TYPE_SURPRISE_ROULET,
		DEBUG_MENU_TYPE_TEST,
		DEBUG_MENU_TYPE_DUNGEON,
		DEBUG_MENU_TYPE_DUNGEON_OBJECT,
		DEBUG_MENU_TYPE_CAMERA,
		DEBUG_MENU_TYPE_API,
		DEBUG_MENU_TYPE_CHARACTER,
		DEBUG_MENU_TYPE_CHR_INFO,
		DEBUG_MENU_TYPE_EVENT_EDITOR,
		DEBUG_MENU_TYPE_BATTLE,
		DEBUG_MENU_TYPE_GENERATE_CHARACTER,
		DEBUG_MENU_TYPE_RESOURCE_CHECK,
		DEBUG_MENU_TYPE_GACHA_EFFECT,
		DEBUG_MENU_TYPE_HELP,
		//----------------
		DEBUG_MENU_TYPE_MAX,
	};

}
