/*
 * Defines the battle UI's state enum, its behaviour enum and a static class of constants, mostly
 * fixed strings plus a few layout sizes for status icons. The enums are plain numbers with no
 * logic. The strings are compile-time constants, so whatever text they must match elsewhere is
 * checked only at run time, never by the compiler.
 */
namespace BattleUIDefine
{
    /// <summary>
    /// バトルUIのステート
    /// </summary>
    public enum BATTLE_UI_STATE
    {
        /// <summary>
        /// NONE is -1, not the default: default(BATTLE_UI_STATE) is 0, which is HERO_SELECT, so an
        /// unset field reads as hero selection rather than as no state.
        /// </summary>
        BATTLE_UI_STATE_NONE = -1,
        BATTLE_UI_STATE_HERO_SELECT = 0,
        BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR = 1,
        BATTLE_UI_STATE_SELECT_BUDDY_1_BEHAVIOUR = 2,
        BATTLE_UI_STATE_SELECT_BUDDY_2_BEHAVIOUR = 3,
        BATTLE_UI_STATE_PLAYER_MOVE = 4,
        BATTLE_UI_STATE_BUDY_INSTRUCTION = 5,
        /// <summary>
        /// Explicit numbering stops above; BUDY_MOVE is implicitly 6 and the rest count up to
        /// USE_OBJECT at 14, so inserting a member here renumbers everything after it.
        /// </summary>
        BATTLE_UI_STATE_BUDY_MOVE,                  // 相棒の移動先決定
        BATTLE_UI_STATE_PLAYER_SKILL,               // プレイヤーのスキル発動対象選択
        BATTLE_UI_STATE_PLAYER_WAIT,                // 待機選択（パスしましょうか？）
        BATTLE_UI_STATE_DEAD_HERO_SELECT,           // 死亡キャラ選択
        BATTLE_UI_STATE_ITEM_DEAD_HERO_SELECT,      // アイテム使用対象死亡キャラ選択
        BATTLE_UI_STATE_ACTION,                     // 行動決定
        BATTLE_UI_STATE_ITEM_SELECT,                // 使用アイテム選択
        BATTLE_UI_STATE_USE_ITEM,                   // アイテム行動
        BATTLE_UI_STATE_USE_OBJECT,                 // オブジェ使用行動
    }

    /// <summary>
    /// 行動タイプ
    /// </summary>
    public enum BEHAVIOUR_TYPE
    {
        /// <summary>
        /// NONE is the default and, unlike MOVE, WAIT and NORMAL_ATTACK, carries no EnumMeta, so
        /// code reading that attribute by reflection gets none back for it.
        /// </summary>
        BEHAVIOUR_TYPE_NONE = 0,                            //  なし

        [EnumMeta("IDC_TEXT_0001984", null, null)]
        BEHAVIOUR_TYPE_MOVE = 1,                            //  移動先決定
        [EnumMeta("", null, null)]
        BEHAVIOUR_TYPE_WAIT = 2,                            //  待機
        [EnumMeta("IDC_TEXT_0001987", null, null)]
        BEHAVIOUR_TYPE_NORMAL_ATTACK = 3,                   //  通常攻撃

        /// <summary>
        /// SKILL_1 to SKILL_4 and SKILL_SP are consecutive, 4 to 8, and no member from here down
        /// carries EnumMeta.
        /// </summary>
        BEHAVIOUR_TYPE_SKILL_1    = 4,                      //  スキル１
        BEHAVIOUR_TYPE_SKILL_2    = 5,                      //  スキル２
        BEHAVIOUR_TYPE_SKILL_3    = 6,                      //  スキル３
        BEHAVIOUR_TYPE_SKILL_4    = 7,                      //  スキル４
        BEHAVIOUR_TYPE_SKILL_SP   = 8,                      //  スキルSP

        /// <summary>
        /// Referenced as BEHAVIOUT_TYPE_BUDY_INSTRUCTION exactly; its value 9 separates the skill
        /// block (4 to 8) from the item block (10 to 14).
        /// </summary>
        BEHAVIOUT_TYPE_BUDY_INSTRUCTION = 9,                //  相棒への指示

        /// <summary>
        /// ITEM_1 to ITEM_5 run 10 to 14; per their trailing notes, ITEM_1 and ITEM_5 lead to
        /// choosing a target, while ITEM_2 to ITEM_4 use the item directly.
        /// </summary>
        BEHAVIOUR_TYPE_ITEM_1 = 10,                          //  アイテム使用(死亡キャラクターを復活させる使用対象選択へ)
        BEHAVIOUR_TYPE_ITEM_2 = 11,                          //  アイテム使用(回復アイテムの使用)
        BEHAVIOUR_TYPE_ITEM_3 = 12,                          //  アイテム使用(強化アイテムの使用)
        BEHAVIOUR_TYPE_ITEM_4 = 13,                          //  アイテム使用(特殊アイテムの使用)
        BEHAVIOUR_TYPE_ITEM_5 = 14,                          //  アイテム使用(特殊アイテムの使用に使用対象選択へ)
    }

    /// <summary>
    /// バトルUIで扱うオブジェクト名などの定数
    /// </summary>
    internal static class Constants
    {
        // 状態異常アイコン
        public const int CONDITION_ICON_SIZE = 45;
        /// <summary>
        /// The only negative layout value here; alongside a width padding of +100 and an icon size
        /// of 45 it sets the status icon spacing.
        /// </summary>
        public const float CONDITION_PADDING_HEIGHT = -50f;
        public const float CONDITION_PADDING_WIDTH = 100f;

        // ボタン・ラベル
        public const string BACK_BTN_NAME = "BackBtn_Arrow";
        public const string OK_BTN_NAME = "OkBtn_Arrow";
        public const string TURN_LABEL_NAME = "TurnCount";
        public const string TIME_LABEL_NAME = "TimeLabel";

        // スキル情報ウインドウ
        public const string SKILL_WINDOW = "Skill_Info_Window";
        public const string SKILL_NAME_OBJ = "skill_name";
        public const string SKILL_TEXT_OBJ = "skill_text";

        // 時間表示
        public const string TIME_1000_NAME = "Time1000";
        /// <summary>
        /// The suffixes 1000, 0100, 0010 and 0001 follow decimal place values, one name per digit;
        /// TURN_10 and TURN_01 below do the same with two places.
        /// </summary>
        public const string TIME_0100_NAME = "Time0100";
        public const string TIME_0010_NAME = "Time0010";
        public const string TIME_0001_NAME = "Time0001";

        // ターン表示
        public const string TURN_10_NAME = "Turn10";
        public const string TURN_01_NAME = "Turn01";

        // 順位表示
        public const string TOP_LABEL_NAME = "TopName";
        /// <summary>
        /// The identifiers are spelled SECCOND and THEARD while the stored strings use 2nd and 3rd;
        /// code must use the identifiers exactly as declared.
        /// </summary>
        public const string SECCOND_LABEL_NAME = "2ndName";
        public const string THEARD_LABEL_NAME = "3rdName";
        public const string WORST_LABEL_NAME = "WorstName";

        public const string CAMERA_1_NAME = "camera_1";
        public const string CAMERA_2_NAME = "camera_2";

        public const string TOP_SCORE_LABEL_NAME = "TopScore";
        public const string SECCOND_SCORE_LABEL_NAME = "2ndScore";
        public const string THEARD_SCORE_LABEL_NAME = "3rdScore";
        public const string WORST_SCORE_LABEL_NAME = "WorstScore";

        // 選択ウインドウ
        public const string UNDER_WINDOW = "UnderWindow";
        public const string ITEM_SELECT = "ItemSelect";
        public const string PARTY_SELECT = "PartySelect";
        public const string HERO_SELECT_BTN_1 = "HeroIconBtn_1";
        public const string HERO_SELECT_BTN_2 = "HeroIconBtn_2";
        public const string HERO_SELECT_BTN_3 = "HeroIconBtn_3";
        public const string DEAD_HERO_SELECT = "DeadHeroSelect";
        /// <summary>
        /// The identifier is SKLL_SELECT, but its value is the full word SkillSelect.
        /// </summary>
        public const string SKLL_SELECT = "SkillSelect";

        // スキルボタン
        public const string MOVE_BTN_NAME = "MoveBtn_1";
        /// <summary>
        /// Six button names and six texture names, both numbered 1 to 6, so the two lists pair up
        /// by suffix.
        /// </summary>
        public const string SKILL_1_BTN_NAME = "SkillBtn_1";
        public const string SKILL_2_BTN_NAME = "SkillBtn_2";
        public const string SKILL_3_BTN_NAME = "SkillBtn_3";
        public const string SKILL_4_BTN_NAME = "SkillBtn_4";
        public const string SKILL_5_BTN_NAME = "SkillBtn_5";
        public const string SKILL_6_BTN_NAME = "SkillBtn_6";
        public const string SKILL_1_TEXTURE_NAME = "skill_texture_1";
        public const string SKILL_2_TEXTURE_NAME = "skill_texture_2";
        public const string SKILL_3_TEXTURE_NAME = "skill_texture_3";
        public const string SKILL_4_TEXTURE_NAME = "skill_texture_4";
        public const string SKILL_5_TEXTURE_NAME = "skill_texture_5";
        public const string SKILL_6_TEXTURE_NAME = "skill_texture_6";

        // プレイヤー名
        public const string PLAYER_NAME_LABEL_1 = "1p_label";
        /// <summary>
        /// Four player labels, the same count as the four LABEL_COLOR_PLAYER values in
        /// BattleStateDefines.Constants.
        /// </summary>
        public const string PLAYER_NAME_LABEL_2 = "2p_label";
        public const string PLAYER_NAME_LABEL_3 = "3p_label";
        public const string PLAYER_NAME_LABEL_4 = "4p_label";

        // ヒーローミッション
        public const string HERO_MISSION_SELECT = "HeroMissionSelect";
        /// <summary>
        /// Mission buttons, hero icons and condition icons each come in threes numbered 1 to 3,
        /// matching the three HERO_SELECT_BTN names.
        /// </summary>
        public const string HERO_MISSION_BTN_1_NAME = "HeroMission_1";
        public const string HERO_MISSION_BTN_2_NAME = "HeroMission_2";
        public const string HERO_MISSION_BTN_3_NAME = "HeroMission_3";

        // ヒーロー情報
        public const string HERO_INFO_1 = "HeroIcon_1";
        public const string HERO_INFO_2 = "HeroIcon_2";
        public const string HERO_INFO_3 = "HeroIcon_3";
        public const string HERO_LEVEL_LABEL_NAME = "LevelNum";
        public const string HERO_NAME_LABEL_NAME = "HeroName";
        public const string HERO_HP_GAUGE_NAME = "HpGauge";
        public const string HERO_SP_GAUGE_NAME = "SpGauge";
        public const string CONDITION_NAME = "Condition";
        public const string CONDITION_ICON_1_NAME = "Icon_1";
        public const string CONDITION_ICON_2_NAME = "Icon_2";
        public const string CONDITION_ICON_3_NAME = "Icon_3";

        public const int SURPRSE_TITLE_NEW_LINE = 7;
    }
}
