/*
 * Collects the fixed names the menu screens use: prefab resource paths under Scene/Common, sprite
 * names for item frames, buttons, selection marks and type icons, confirm window prefab paths, and
 * a skill label sprite. Everything is a compile-time const string, so each value is copied into
 * the code that uses it. Two sprite names, the rare background and the rare frame, carry a {0}
 * slot for string.Format: formatting the frame name with 3 gives frame_rare3. The plain item,
 * material and skill frames have no slot and are used as written.
 */
namespace MenuDefine {

	/// <summary>メニュー定義情報</summary>
	public class Constants {
		/* ==========================
		 *		パス系
		 * ========================== */
		/// <summary>汎用メニューアイテムプレハブ</summary>
		public const string PATH_PREFAB_MENU_ITEM = "Scene/Common/MenuItem";
		/// <summary>外すボタンプレハブ</summary>
		public const string PATH_PREFAB_EQUIP_REMOVE_ITEM = "Scene/Common/EquipRemoveBtn";
		/// <summary>汎用メニューアイテムラッパー</summary>
		public const string PATH_PREFAB_MENU_ITEM_WRAPPER = "Scene/Common/MenuItemWrapper";
		/// <summary>相棒スキルメニューアイテムプレハブ</summary>
		public const string PATH_PREFAB_MENU_SKILL = "Scene/Common/MenuSkill";
		/* ==========================
		 *		スプライト系
		 * ========================== */
		/// <summary>汎用メニューアイテムの背景スプライト名</summary>
		public const string SPRITE_FRAME_BG_ITEM = "frame_bg_item";
		/// <summary>汎用メニューアイテムの背景スプライト名(素材用)</summary>
		public const string SPRITE_FRAME_BG_MATERIAL = "frame_bg_material";
		/// <summary>汎用メニューアイテムの背景レアスプライト名</summary>
		public const string SPRITE_FRAME_BG_RARE = "frame_bg_rare{0}";
		/// <summary>汎用メニューアイテムの背景スプライト名(スキル)</summary>
		public const string SPRITE_FRAME_BG_SKILL = "frame_bg_skill";
		/// <summary>汎用メニューアイテムの枠アイテム素材スプライト名</summary>
		public const string SPRITE_FRAME_ITEM = "frame_item";
		/// <summary>汎用メニューアイテムの枠アイテム素材用スプライト名</summary>
		public const string SPRITE_FRAME_MATERIAL = "frame_material";
		/// <summary>汎用メニューアイテムの枠レアスプライト名</summary>
		public const string SPRITE_FRAME_RARE = "frame_rare{0}";
		/// <summary>汎用メニューアイテムの枠スキルスプライト名</summary>
		public const string SPRITE_FRAME_SKILL = "frame_skill";
		/// <summary>汎用ボタンのスプライト名</summary>
		public const string SPRITE_CMN_BTN_L01 = "cmn_btn_l01";
		/// <summary>汎用ボタンのスプライト名</summary>
		public const string SPRITE_CMN_BTN_L02 = "cmn_btn_l02";
		/// <summary>ボタンクローズのアイコンスプライト名</summary>
		public const string SPRITE_CMN_HEAD_BTN_CLOSE = "cmn_head_btn_close";
		/// <summary>選択背景のスプライト名</summary>
		public const string SPRITE_CMN_CHOICEBG = "cmn_choicebg";
		/// <summary>カテゴリ選択用詳細選択ボタン表示位置調整のスプライト名</summary>
		public const string SPRITE_SELECT_CATEGORY = "cmn_selectmark_01";
		/// <summary>詳細選択ボタン表示位置調整のスプライト名</summary>
		public const string SPRITE_SELECT_NORMAL = "cmn_selectmark_02";
		/// <summary>装備詳細選択ボタン表示位置調整のスプライト名</summary>
		public const string SPRITE_SELECT_EQUIP = "cmn_selectmark_03";
		/// <summary>汎用メニューアイテムの枠アイテム素材スプライト名（宝石）</summary>
		public const string SPRITE_MENU_ITEM_GEM = "gem0001400";
		/// <summary>汎用メニューアイテムの枠アイテム素材スプライト名（ゴールド）</summary>
		public const string SPRITE_GOLD = "cmn_icon_gold";
		/// <summary>武器種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_WEAPON = "cmn_icon_type_weapon";
		/// <summary>アクセ種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_ACCESSORY = "cmn_icon_type_accessory";
		/// <summary>調合種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_ALCHEMY = "cmn_icon_type_alchemy";
		/// <summary>全て種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_ALL = "cmn_icon_type_all";
		/// <summary>鎧種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_ARMOR = "cmn_icon_type_armor";
		/// <summary>攻撃種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_ATTACK = "cmn_icon_type_attack";
		/// <summary>弓種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_BOW = "cmn_icon_type_bow";
		/// <summary>ハンマー種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_HAMMER = "cmn_icon_type_hammer";
		/// <summary>頭装備種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_HEAD = "cmn_icon_type_head";
		/// <summary>回復種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_HEAL = "cmn_icon_type_heal";
		/// <summary>短剣種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_KNIFE = "cmn_icon_type_knife";
		/// <summary>素材種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_MATERIAL = "cmn_icon_type_material";
		/// <summary>その他種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_OTHER = "cmn_icon_type_other";
		/// <summary>ペット種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_PET = "cmn_icon_type_pet";
		/// <summary>大鎌種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_SICKLE = "cmn_icon_type_sickle";
		/// <summary>槍種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_SPEAR = "cmn_icon_type_spear";
		/// <summary>支援種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_SUPPORT = "cmn_icon_type_support";
		/// <summary>剣種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_SWORD = "cmn_icon_type_sword";
		/// <summary>使用可能種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_USABLE = "cmn_icon_type_usable";
		/// <summary>杖種別スプライト名</summary>
		public const string TYPE_SPRITE_NAME_WAND = "cmn_icon_type_wand";

		/// <summary>
		/// Prefab path in the same Scene/Common folder as the menu item prefabs above, so moving
		/// that folder means updating every path in this group together. Because it is a const,
		/// code built against this class holds its own copy of the value, and a renamed prefab
		/// needs that code rebuilt too.
		/// </summary>
		public const string PATH_PREFAB_STOPPER = "Scene/Common/Stopper";

		/// <summary>通常の確認ウィンドウのプレハブのパス</summary>
		public const string PATH_CONFIRM_WINDOW_NORMAL = "CommonConfirmWindow";
		/// <summary>チュートリアルの確認ウィンドウのプレハブのパス</summary>
		public const string PATH_CONFIRM_WINDOW_TUTORIAL = "Scene/Tutorial/TutorialConfirmWindow";

		/// <summary>スキル型番表示画像のスプライト名</summary>
		public const string SPRITE_NAME_SPECIAL = "sk_special";
	}
}
