/*
 * Shared menu definitions. MessageDefine holds a table of text ID strings. MenuDefine holds atlas
 * kinds with their resource paths, confirmation and hint kinds, item and skill icon states, the
 * init structs for item and skill icons, and the sub-menu list. Nothing here has behavior, only
 * values and data layouts.
 */
using System;
using UnityEngine;
using MainMenuDefine;
using MenuDefine;
using Network = NetworkDefine;
using BattleDefine;
using GachaMenuDefine;

namespace MessageDefine
{
    /// <summary>
    /// Each constant is a text ID key, not the text itself. Being internal, the class is visible
    /// only inside its own assembly.
    /// </summary>
    internal static class Constants { 
        public const string MESSAGE_1 = "IDC_TEXT_0000152";
        public const string MESSAGE_2 = "IDC_TEXT_0000144";
        public const string MESSAGE_3 = "IDC_TEXT_0001016";
        public const string MESSAGE_4 = "IDC_TEXT_0000167";
		public const string MESSAGE_NRP = "IDC_TEXT_0000295";
		public const string MESSAGE_ARP = "IDC_TEXT_0000296";
	}
}

namespace MenuDefine
{
    // アトラスの種類
    public enum ATLAS_TYPE
    {
        /// <summary>
        /// The second EnumMeta argument is a path. It is empty for NONE, folder-qualified under
        /// Atlas/UI for the next three members, and a bare atlas name for the rest, so the two
        /// forms give different amounts of the path.
        /// </summary>
        [EnumMeta(null, "")]
        ATLAS_TYPE_NONE = 0,

        [EnumMeta(null, "Atlas/UI/common")]
        ATLAS_TYPE_COMMON,

        [EnumMeta(null, "Atlas/UI/frame")]
        ATLAS_TYPE_FRAME,

        [EnumMeta(null, "Atlas/UI/atl_num_rating/atl_num_rating")]
        ATLAS_TYPE_NUM_RATING,

        [EnumMeta(null, "atl_icon_chr")]
        ATLAS_TYPE_ICON_CHR,

        [EnumMeta(null, "atl_icon_chr_stand")]
        ATLAS_TYPE_ICON_CHR_STAND,

        [EnumMeta(null, "atl_icon_enemy")]
        ATLAS_TYPE_ICON_ENEMY,

        [EnumMeta(null, "atl_icon_bg")]
        ATLAS_TYPE_ICON_BG,

        [EnumMeta(null, "atl_icon_wep")]
        ATLAS_TYPE_ICON_WEP,

        [EnumMeta(null, "atl_icon_head")]
        ATLAS_TYPE_ICON_HEAD,

        [EnumMeta(null, "atl_icon_body")]
        ATLAS_TYPE_ICON_BODY,

        [EnumMeta(null, "atl_icon_atach")]
        ATLAS_TYPE_ICON_ATACH,

        [EnumMeta(null, "atl_icon_acce")]
        ATLAS_TYPE_ICON_ACCE,

        [EnumMeta(null, "atl_icon_skill")]
        ATLAS_TYPE_ICON_SKILL,

        [EnumMeta(null, "atl_icon_item")]
        ATLAS_TYPE_ICON_ITEM,

        [EnumMeta(null, "atl_icon_common")]
        ATLAS_TYPE_ICON_COMMON,

        [EnumMeta(null, "atl_icon_dungeon_thum")]
        ATLAS_TYPE_ICON_DUNGEON_THUM,

        [EnumMeta(null, "atl_icon_story_thum")]
        ATLAS_TYPE_ICON_STORY_THUM,

        [EnumMeta(null, "atl_icon_surprise")]
        ATLAS_TYPE_ICON_SURPRISE,

        [EnumMeta(null, "atl_icon_title")]
        ATLAS_TYPE_ICON_TITLE,
    }

    // 確認の種類
    public enum CONFIRM_TYPE
    {
        CONFIRM_TYPE_NONE = 0,      // なし
        CONFIRM_TYPE_NORMAL,        // 通常
        CONFIRM_TYPE_TUTORIAL,      // チュートリアル
    }

    // ヒント発火タイプ
    public enum HINT_TYPE
    {
        /// <summary>
        /// Every value is written out, 0 through 10, so reordering the members does not change any
        /// number.
        /// </summary>
        HINT_TYPE_NONE = 0,         // ヒントなし
        HINT_TYPE_DUNGEON = 1,      // ダンジョン
        HINT_TYPE_BATTLE = 2,       // 戦闘
        HINT_TYPE_CHARA = 3,        // キャラクター
        HINT_TYPE_ALCHEMY = 4,      // 合成
        HINT_TYPE_TRAINING = 5,     // 修行
        HINT_TYPE_MISSION = 6,      // ミッション
        HINT_TYPE_INVENTORY = 7,    // 道具一覧
        HINT_TYPE_SHOP = 8,    // 商店
        HINT_TYPE_SUMMON = 9,  // 召喚
        HINT_TYPE_POST = 10,    // プレゼント箱
    }

    // アイテムアイコン初期化用パラメータ
    public struct ITEM_COMPONENT_INIT_INFO
    {
        /// <summary>
        /// Equip state is given here as two separate bools, while MENU_ITEM_EQUIP_STATE below
        /// expresses the same choices as one exclusive value.
        /// </summary>
        public string itemSpriteName;           // スプライト名
        public MENU_ITEM_ICON_TYPE iconType;    // アイコンの種類
        public int rarity;                      // レア度
        public bool isEquip;                    // 装備中
        public bool isSubEquip;                 // サブ装備中
        public Action callback;                 // コールバック
    }

    // アイテムの装備状態
    public enum MENU_ITEM_EQUIP_STATE
    {
        MENU_ITEM_EQUIP_STATE_UNEQUIP = 0,      // 未装備
        MENU_ITEM_EQUIP_STATE_EQUIP,            // 装備中
        MENU_ITEM_EQUIP_STATE_SUBEQUIP,         // サブ装備中
    }

    // アイテムアイコンの種類
    public enum MENU_ITEM_ICON_TYPE
    {
        /// <summary>
        /// After NONE the members run alphabetically through WEAPON at 20, then ENEMY comes last at
        /// 21. Values are implicit, so inserting a member renumbers every one after it.
        /// </summary>
        MENU_ITEM_ICON_TYPE_NONE = 0,
        MENU_ITEM_ICON_TYPE_ACCESSORY,
        MENU_ITEM_ICON_TYPE_ALCHEMY,
        MENU_ITEM_ICON_TYPE_ALL,
        MENU_ITEM_ICON_TYPE_ARMOR,
        MENU_ITEM_ICON_TYPE_ATTACK,
        MENU_ITEM_ICON_TYPE_BOW,
        MENU_ITEM_ICON_TYPE_HAMMER,
        MENU_ITEM_ICON_TYPE_HEAD,
        MENU_ITEM_ICON_TYPE_HEAL,
        MENU_ITEM_ICON_TYPE_KNIFE,
        MENU_ITEM_ICON_TYPE_MATERIAL,
        MENU_ITEM_ICON_TYPE_OTHER,
        MENU_ITEM_ICON_TYPE_PET,
        MENU_ITEM_ICON_TYPE_SICKLE,
        MENU_ITEM_ICON_TYPE_SPEAR,
        MENU_ITEM_ICON_TYPE_SUPPORT,
        MENU_ITEM_ICON_TYPE_SWORD,
        MENU_ITEM_ICON_TYPE_USABLE,
        MENU_ITEM_ICON_TYPE_WAND,
        MENU_ITEM_ICON_TYPE_WEAPON,
        MENU_ITEM_ICON_TYPE_ENEMY,
    }

    // スキルの状態
    public enum MENU_SKILL_STATE
    {
        MENU_SKILL_STATE_NONE = 0,      // なし
        MENU_SKILL_STATE_DISABLE,       // 無効
        MENU_SKILL_STATE_ENABLE,        // 有効
    }

    // スキルアイコン初期化用パラメータ
    public struct SKILL_COMPONENT_INIT_INFO
    {
        public string skillSpriteName;          // スプライト名
        public MENU_SKILL_STATE state;          // 状態
        /// <summary>
        /// As in the item struct, callback stays null unless set, and state defaults to
        /// MENU_SKILL_STATE_NONE, which is 0.
        /// </summary>
        public Action callback;                 // コールバック
    }

    // サブメニュー
    public enum SUB_MENU
    {
        /// <summary>
        /// BATTLE is fixed at 0 and the rest count up in declaration order to SHOP at 10.
        /// </summary>
        BATTLE = 0,
        PARTY,
        BELONGINGS,
        ALCHEMY,
        DUNGEON,
        GEM_PURCHASE,
        OPTION,
        POST,
        GACHA,
        GHOST,
        SHOP,
    }
}
