/*
 * Before/after window kinds, two #rrggbb hex colors for status text, and the equip skill prefab
 * path.
 */
using UnityEngine;

namespace CharaEquipDefine
{
	public enum STATUES_WINDOW_TYPE
	{
		BEFORE = 0,
		AFTER,
	}

	static class Constants
	{
		public const string REQUEST_STATUES_LACK_COLER = "#ff5d3d";
		public const string REQUEST_STATUES_COLER = "#88ed51";

		public const string PATH_PREFAB_CHARA_EQUIP_SKILL = "Scene/Character/CharaEquipSkill";
	}
}
