/*
 * Enums and constants for the character menu: display mode, window type, detail tabs, equipment
 * slots and story states, plus the server API paths and request keys, weapon atlas sprite names
 * and the status upgrade message format. Each enum here except HERO_STORY_STATUS has explicit zero
 * values that matter, because a C# enum field left unset holds 0.
 */
using UnityEngine;

namespace CharaMenuDefines
{
	public enum CHARA_DISP_MODE
	{
		/// <summary>
		/// Zero is NONE, so a field left at its default means no display mode is chosen.
		/// </summary>
		CHARA_DISP_MODE_NONE = 0,
		CHARA_DISP_MODE_IMAGE,
		CHARA_DISP_MODE_MODEL,
	}

	public enum CHARA_WINDOW_TYPE
	{
		CHARA_WINDOW_TYPE_NONE = 0,
		CHARA_WINDOW_TYPE_INFO,
		CHARA_WINDOW_TYPE_EQUIP,
		CHARA_WINDOW_TYPE_ASSIGN,
	}

	// 詳細画面の表示内容
	public enum DETAIL_CONTENTS
	{
		/// <summary>
		/// Zero is EQUIP, so an unset DETAIL_CONTENTS value means the equipment contents, not
		/// nothing.
		/// </summary>
		DETAIL_CONTENTS_EQUIP = 0,		//装備
		DETAIL_CONTENTS_INFO,			//ステータス情報
		DETAIL_CONTENTS_POINT_ASSIGN,	//ポイント割り振り
		DETAIL_CONTENTS_STORY,			//ストーリー
	}

	public enum EQUIP_CATEGORY
	{
		/// <summary>
		/// Zero is NONE, so a default value names no slot.
		/// </summary>
		EQUIP_CATEGORY_NONE = 0,
		EQUIP_CATEGORY_WEAPON,
		EQUIP_CATEGORY_HEAD,
		EQUIP_CATEGORY_BODY,
		EQUIP_CATEGORY_ACCE,
		EQUIP_CATEGORY_ATTACH,
	}

	public enum HERO_STORY_STATUS
	{
		/// <summary>
		/// These members share the CHARA_DISP_MODE_ prefix but belong to HERO_STORY_STATUS; they
		/// are not CHARA_DISP_MODE values.
		/// </summary>
		CHARA_DISP_MODE_OPEN = 0,		//開封
		CHARA_DISP_MODE_PLAYED,			//再生済み
		CHARA_DISP_MODE_PURCHASE,		//解放済み
	}

	internal static class Constants
	{
		/// <summary>
		/// Paths are relative and share the api/ prefix used by the dungeon item paths.
		/// </summary>
		public const string API_PATH_GET_USER_HERO_INFO					= "api/user_hero_info/get_user_hero_info";
		public const string API_PATH_CHANGE_CHARACTER_STATUS			= "api/character_status/change_character_status";
		public const string API_PATH_CHANGE_USER_HERO_EQUIPMENT			= "api/user_equipment/change_user_hero_equipment";
		public const string API_PATH_STORY_PURCHASE						= "api/story/purchase";
		public const string API_PATH_PLAY_STORY							= "api/story/play_story";
		public const string API_PATH_RESET_CHARACTER_STATUS				= "api/character_status/reset_character_status";
		public const string API_PATH_COMMIT_CHARACTER_STATUS			= "api/character_status/commit_character_status";
		public const string API_PATH_CHANGE_HEAD_ARMOR_HIDDEN			= "api/user_equipment/change_head_armor_hidden";

		/// <summary>
		/// Changing a value changes the key text for every user of the constant, while renaming the
		/// constant leaves that text unchanged.
		/// </summary>
		public const string API_KEY_USER_HERO_ID						= "user_hero_id";
		public const string API_KEY_IS_HIDDEN							= "is_hidden";
		public const string API_KEY_IS_CONFIRM							= "is_confirm";

		public const string WEAPON_TYPE_ATLAS_NONE						= "";
		/// <summary>
		/// Atlas names follow the weapon_ prefix plus the weapon kind.
		/// </summary>
		public const string WEAPON_TYPE_ATLAS_SWORD						= "weapon_sword";
		public const string WEAPON_TYPE_ATLAS_LANCE						= "weapon_lance";		
		public const string WEAPON_TYPE_ATLAS_SCYTHE					= "weapon_scythe";		
		public const string WEAPON_TYPE_ATLAS_HAMMER					= "weapon_hammer";		
		public const string WEAPON_TYPE_ATLAS_WAND						= "weapon_wand";		
		public const string WEAPON_TYPE_ATLAS_DAGGER					= "";		
		public const string WEAPON_TYPE_ATLAS_BOW						= "";		

		public const int ITEM_ID_STATUS_RESET							= 10050;

		/// <summary>
		/// The placeholders take five arguments in the order STR, VIT, INT, AGI, DEX, which differs
		/// from the CHANGE_STATUS_TYPE order.
		/// </summary>
		public const string	MSG_UPGRADE_DETAIL = "\nSTR  +{0}\nVIT  +{1}INT  +{2}\nAGI  +{3}   DEX  +{4}";
	}
}
