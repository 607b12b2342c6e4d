/*
 * Holds the support equipment screen's fixed values: prefab paths, the list and change API paths,
 * five response or request key names for the equipment slots, and a float step of 0.07. The stat
 * labels for physical and magical attack and defence are literal Japanese text, not message keys.
 * Changing one of those labels therefore changes the text directly, with no lookup through
 * localized messages.
 */
namespace SupportEquipMenuDefine {

	/// <summary>支援装備メニュー定義情報</summary>
	public class Constants {
		/* **********************
		 *		パス系
		 * ********************** */
		/// <summary>支援装備シーン</summary>
		public const string PATH_PREFAB_SCENE = "Scene/SupportEquip/SupportEquipScene";
		/// <summary>支援装備おすすめウィンドウ</summary>
		public const string PATH_PREFAB_RECOMMEND_WINDOW = "Scene/SupportEquip/SupportEquipRecommendWindow";
		/// <summary>支援装備おすすめリストの中身</summary>
		public const string PATH_PREFAB_RECOMMEND_LISTITEM = "Scene/SupportEquip/SupportEquipRecommendListItem";

		/* **********************
		 *		API系
		 * ********************** */
		/// <summary>ユーザー支援装備情報を取得する</summary>
		public const string API_URL_LIST_INFO = "api/support_equipment/list_info";
		/// <summary>支援装備を変更する</summary>
		public const string API_URL_CHANGE = "api/support_equipment/change";

		/* **********************
		 *		定数パラメータ定義
		 * ********************** */
		/// <summary>支援武器のキー</summary>
		public const string API_KEY_SUPPORT_WEAPON = "support_weapon";
		/// <summary>支援頭防具のキー</summary>
		public const string API_KEY_SUPPORT_HEAD_ARMOR = "support_head_armor";
		/// <summary>支援体防具のキー</summary>
		public const string API_KEY_SUPPORT_BODY_ARMOR = "support_body_armor";
		/// <summary>支援アクセサリーのキー</summary>
		public const string API_KEY_SUPPORT_ACCESSORY = "support_accessory";
		/// <summary>支援補助防具のキー</summary>
		public const string API_KEY_SUPPORT_ATTACHMENT = "support_attachment";

		/// <summary> 各種支援装備の上昇値 </summary>
		public const float SUPPORT_EQUIP_VALUE = 0.07f;

		/// <summary> 物攻 </summary>
		public const string PHYSICAL_POWER    = "物攻";
		/// <summary> 魔攻 </summary>
		public const string MAGICAL_POWER     = "魔攻";
		/// <summary> 物防 </summary>
		public const string PHYSICAL_DEFENCE  = "物防";
		/// <summary> 魔防 </summary>
		public const string MAGICAL_DEFENCE   = "魔防";

		/// <summary>
		/// A private constructor keeps this class from being instantiated outside itself.
		/// </summary>
		private Constants()
		{
		}
	}
    
}
