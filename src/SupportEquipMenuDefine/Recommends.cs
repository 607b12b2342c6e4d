/*
 * Two menu enums whose members carry EnumMeta attributes. Each attribute holds a text ID, an icon
 * or resource name string and a null third argument. One enum lists recommended stats and the
 * other lists equipment tabs.
 */
using UnityEngine;

namespace SupportEquipMenuDefine
{
	public enum Recommends
	{
		/// <summary>
		/// NONE is the only member of either enum with no EnumMeta, so it has no text or icon
		/// attached.
		/// </summary>
		NONE,

		[EnumMeta("IDC_TEXT_0001023", "prty_icon_physicsattack", null)]
		PHYSICAL_ATTACK	,
		[EnumMeta("IDC_TEXT_0001025", "prty_icon_magicattack", null)]
		MAGIC_ATTACK	,
		[EnumMeta("IDC_TEXT_0001024", "prty_icon_physicsdeffence", null)]
		PHYSICAL_DEFENCE,
		[EnumMeta("IDC_TEXT_0001026", "prty_icon_magicdeffence", null)]
		MAGIC_DEFENCE	,
		/// <summary>
		/// From here down the icon argument is an empty string, so only the four attack and defence
		/// entries name an icon.
		/// </summary>
		[EnumMeta("IDC_TEXT_0000055", "", null)]
		CRITICAL		,
		[EnumMeta("IDC_TEXT_0000056", "", null)]
		EVASION			,
		[EnumMeta("IDC_TEXT_0000057", "", null)]
		ACCURATE		,
		[EnumMeta("IDC_TEXT_0000058", "", null)]
		HP				,
		[EnumMeta("IDC_TEXT_0000059", "", null)]
		SP				,
		[EnumMeta("IDC_TEXT_0000061", "", null)]
		STR				,
		[EnumMeta("IDC_TEXT_0000062", "", null)]
		INT				,
		[EnumMeta("IDC_TEXT_0000063", "", null)]
		VIT				,
		[EnumMeta("IDC_TEXT_0000064", "", null)]
		AGI				,
		[EnumMeta("IDC_TEXT_0000065", "", null)]
		DEX				,
	}

	/// <summary>
	/// Every tab's second argument ends in an underscore, unlike the icon names used in Recommends.
	/// </summary>
	public enum TAB
	{
		[EnumMeta("IDC_TEXT_0001008", "support_weapon_id_", null)]
		TAB_WEAPON,

		[EnumMeta("IDC_TEXT_0001009", "support_head_armor_id_", null)]
		TAB_HEAD_ARMOR,

		[EnumMeta("IDC_TEXT_0001010", "support_body_armor_id_", null)]
		TAB_BODY_ARMOR,

		[EnumMeta("IDC_TEXT_0001011", "support_accessory_id_", null)]
		TAB_ACCESSORY,

		[EnumMeta("IDC_TEXT_0001012", "support_attachment_id_", null)]
		TAB_ATTACH,
	}

}
