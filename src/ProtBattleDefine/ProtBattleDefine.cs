/*
 * Fixed setup for the ProtBattle scene: member counts, preset hero, weapon, skill and armor ids
 * for three heroes, a map id, and a scene state enum. The states take each of four players through
 * character, weapon, three weapon skill and armor setting. After that come map setting, matching,
 * battle and result.
 */
namespace ProtBattleDefine
{
    internal static class Constants
    {
        public const int PLAYING_MENMBER_MAX = 4;           // 対戦人数
        public const int PARTY_MEMBER_MAX = 3;              // パーティー人数
        /// <summary>
        /// Holds the same number as HERO_0_ID.
        /// </summary>
        public const int ALISA_HERO_ID = 1000000;
        public const int GOLD_STAR_TRIGGER_COUNT = 2;

        // ヒーローID
        public const int HERO_0_ID = 1000000;
        /// <summary>
        /// Hero ids step by 100 from HERO_0_ID: 1000000, 1000100, 1000200.
        /// </summary>
        public const int HERO_1_ID = 1000100;
        public const int HERO_2_ID = 1000200;

        // 武器ID
        public const int HERO_0_WEAPON_ID = 1100;
        public const int HERO_1_WEAPON_ID = 1400;
        /// <summary>
        /// Heroes 0 and 2 share weapon 1100.
        /// </summary>
        public const int HERO_2_WEAPON_ID = 1100;

        // 武器スキルID
        public const int HERO_0_WEAPON_SKILL_ID_1 = 7024;
        /// <summary>
        /// Only the first slot of each hero has a nonzero id, and heroes 1 and 2 share 2006.
        /// </summary>
        public const int HERO_0_WEAPON_SKILL_ID_2 = 0;
        public const int HERO_0_WEAPON_SKILL_ID_3 = 0;
        public const int HERO_1_WEAPON_SKILL_ID_1 = 2006;
        public const int HERO_1_WEAPON_SKILL_ID_2 = 0;
        public const int HERO_1_WEAPON_SKILL_ID_3 = 0;
        public const int HERO_2_WEAPON_SKILL_ID_1 = 2006;
        public const int HERO_2_WEAPON_SKILL_ID_2 = 0;
        public const int HERO_2_WEAPON_SKILL_ID_3 = 0;

        // 体防具ID
        public const int HERO_0_BODY_ARMOR_ID = 100;
        public const int HERO_1_BODY_ARMOR_ID = 600;
        public const int HERO_2_BODY_ARMOR_ID = 400;

        // 頭防具ID
        public const int HERO_0_HEAD_ARMOR_ID = 110;
        /// <summary>
        /// Each head armor id is its hero's body armor id plus 10, so 600 becomes 610.
        /// </summary>
        public const int HERO_1_HEAD_ARMOR_ID = 610;
        public const int HERO_2_HEAD_ARMOR_ID = 410;

        public const int PROT_BATTLE_DUNGEON_MAP_ID = 1000000;
        public const int BATTLE_END_POINT = 5;
    }

    /// <summary>
    /// Six states per player give 0 to 23 for players 1 to 4, so player p's character setting is
    /// (p-1)*6; for example, player 3 is at 12. DUNGEON_MAP_SETTING is 24 and RESULT ends the list
    /// at 29. The four players and three hero skill states match PLAYING_MENMBER_MAX and
    /// PARTY_MEMBER_MAX.
    /// </summary>
    public enum ProtBattleSceneState
    {
        PROT_BATTLE_SCENE_STATE_PLAYER_1_CHARACTER_SETTING = 0,
        PROT_BATTLE_SCENE_STATE_PLAYER_1_WEAPON_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_1_HERO_0_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_1_HERO_1_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_1_HERO_2_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_1_ARMOR_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_2_CHARACTER_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_2_WEAPON_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_2_HERO_0_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_2_HERO_1_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_2_HERO_2_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_2_ARMOR_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_3_CHARACTER_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_3_WEAPON_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_3_HERO_0_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_3_HERO_1_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_3_HERO_2_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_3_ARMOR_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_4_CHARACTER_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_4_WEAPON_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_4_HERO_0_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_4_HERO_1_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_4_HERO_2_WEAPON_SKILL_SETTING,
        PROT_BATTLE_SCENE_STATE_PLAYER_4_ARMOR_SETTING,
        PROT_BATTLE_SCENE_STATE_DUNGEON_MAP_SETTING,
        PROT_BATTLE_SCENE_STATE_MATCHING_START,
        PROT_BATTLE_SCENE_STATE_MATCHING_WAIT,
        PROT_BATTLE_SCENE_STATE_MATCHING_FINISH,
        PROT_BATTLE_SCENE_STATE_BATTLE,
        PROT_BATTLE_SCENE_STATE_RESULT,
    }
}
