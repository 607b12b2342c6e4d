/*
 * Constants for the alchemy menu: resource paths of the prefabs it shows, the list and execute API
 * paths, message keys for the title, the "all" filter and seven weapon types, and the JSON field
 * names used when reading responses and building requests.
 */
using UnityEngine;

namespace AlchemyMenuDefine
{
	public class Constants
	{
		//表示項目
		public const string PATH_PREFAB_NEED_MATERIAL_LIST_ITEM						= "Scene/Alchemy/NeedMaterialListItem";
		public const string PATH_PREFAB_KEY_ITEM									= "Scene/Alchemy/KeyItem";
		public const string PATH_PREFAB_WEAPON_SKILL_LIST_ITEM						= "Scene/Alchemy/WeaponSkillListItem";
		
		public const string API_PATH_TOP = "api/recipe/list_info";
		public const string API_PATH_EXECUTE = "api/recipe/Alchemy";
		public const int DISP_STRENGTHENINGS = 0;
		
		public const string MSG_KEY_TITLE = "IDC_TEXT_0001688"; //「錬金術」
		public const string MSG_KEY_ALL = "IDC_TEXT_0001706";	//「全て」

		/// <summary>
		/// The message keys do not follow declaration order (sickle's key is listed before
		/// hammer's), so look each one up by name rather than deriving one from another.
		/// </summary>
		public const string MSG_KEY_SWORD = "IDC_TEXT_0001714";	//「片手剣」
		public const string MSG_KEY_SPEAR = "IDC_TEXT_0001715";	//「槍」
		public const string MSG_KEY_SICKLE = "IDC_TEXT_0001718";	//「鎌」
		public const string MSG_KEY_HAMMER = "IDC_TEXT_0001716";	//「ハンマー」
		public const string MSG_KEY_WAND = "IDC_TEXT_0001717";	//「杖」
		public const string MSG_KEY_KNIFE = "IDC_TEXT_0001720";	//「暗器」
		public const string MSG_KEY_BOW = "IDC_TEXT_0001719";	//「弓」
		
		/// <summary>
		/// The private constructor stops instances from being made, so the class serves only as a
		/// holder for const values.
		/// </summary>
		private Constants()
		{
		}
	}

	/// <summary>
	/// Field names read from the recipe list response, covering recipes, items, the user and the
	/// user's items, weapons and armor.
	/// </summary>
	public class ResponseKey
	{
		public const string RECIPE_LIST = "recipe_list";
		public const string ITEM_LIST = "item_list";
		public const string USER_RECIPE_LIST = "user_recipe_list";
		public const string USER_INFO = "user";
		public const string RARITY = "rarity";
		public const string ID = "id";
		public const string USER_ITEM_LIST = "user_item_list";
		public const string USER_WEAPON_LIST = "user_weapon_list";
		public const string USER_ARMOR_LIST = "user_armor_list";
	}


	/// <summary>
	/// Field names sent with the alchemy execute request.
	/// </summary>
	public class RequestKey
	{
		public const string RECIPE_ID = "recipe_id";
		public const string KEY_ITEM_ID = "key_item_id";
	}
}
