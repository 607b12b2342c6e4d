namespace BattleDefine
{
    /// <summary>
    /// アクション系スキルの種類
    /// </summary>
    public enum ACTION_SKILL_TYPE
    {
        /// <summary>
        /// SKILL_TYPE_MAX is a count sentinel (5), not a real skill type.
        /// </summary>
        SKILL_TYPE_NONE = 0,
        SKILL_TYPE_ATTACK,
        SKILL_TYPE_SUPPORT,
        SKILL_TYPE_RECOVERY,
        SKILL_TYPE_OTHER,
        SKILL_TYPE_MAX,
    };

    /// <summary>
    /// アクションの種類
    /// </summary>
    public enum ACTION_TYPE
    {
        ACTION_TYPE_NONE = 0,

        //移動
        ACTION_TYPE_MOVE,

        //攻撃
        ACTION_TYPE_ATTACK,

        //スキル
        ACTION_TYPE_SKILL,

        //ミッション
        ACTION_TYPE_MISSION,

        //IDLE
        ACTION_TYPE_IDLE,
        /// <summary>
        /// ACTION_TYPE_MAX equals 6, the count of the values above it.
        /// </summary>
        ACTION_TYPE_MAX,
    };

    public struct BATTLE_POINT_INFO
    {
        public string userName;
        public int ratingPoint;
        public int point;
        public CharacterDefine.PLAYER_TYPE playerType;
    }

    /// <summary>
    /// カードのタイプ
    /// </summary>
    public enum CARD_TYPE
    {
        /// <summary>
        /// Implicit values: HUKURAMI is 1, KUBOMI is 2, the weapon cards are 3 to 7, WILD is 8, and MAX
        /// is the sentinel 9.
        /// </summary>
        CARD_TYPE_NONE = 0,
        CARD_TYPE_HUKURAMI,
        CARD_TYPE_KUBOMI,

        CARD_TYPE_WAND,
        CARD_TYPE_SWORD,
        CARD_TYPE_LANCE,
        CARD_TYPE_HAMMER,
        CARD_TYPE_SCYTHE,
        CARD_TYPE_WILD,

        CARD_TYPE_MAX,
    };

    /// <summary>
    /// 補助装備倍率用情報
    /// </summary>
    public struct SUPPORT_EQUIP_VALUE_INFO
    {
        public int phyAtk;      // 物理攻撃
        public int magAtk;      // 魔法攻撃
        public int phyDef;      // 物理防御
        public int magDef;      // 魔法防御
    }
}
