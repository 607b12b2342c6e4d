// Enum定義
// 桁数増減しない事

public enum APPENDED_ITEM_TYPE
{
    /// <summary>
    /// Only NO_ATTACHMENT is explicit; the rest count up from it, ITEM 1 through HERO_PICTURE 8, so
    /// new members must go at the end.
    /// </summary>
    NO_ATTACHMENT 			= 0,

	ITEM,
	WEAPON,
	ARMOR,
	MAGIC_STONE,
	MONEY,
	HERO,
	RECIPE,
    HERO_PICTURE
}

public enum CONSUMPTION_TYPE
{
    /// <summary>
    /// Starts at 1 with no zero member, so default(CONSUMPTION_TYPE) names neither value;
    /// MAGIC_STONE's key is the same string as SHOP_PRICE_TYPE.GEM's.
    /// </summary>
    [EnumMeta("IDC_TEXT_0000269",null,null)]
    MAGIC_STONE = 1,
    [EnumMeta("IDC_TEXT_0001963", null, null)]
    TICKET = 2,
};

/// <summary>
/// 敵イベントタイプ
/// </summary>
public enum ENEMY_EVENT_TYPE
{
    NONE = 0,
    PLAY_STORY_BEFORE_FIRST_DEAD = 1,
    PLAY_STORY_STAFFROLL_AFTER_FIRST_DEAD = 2,
}

public enum ENEMY_ID
{
    /// <summary>
    /// Values are IDs, not a sequence: they are out of numeric order, and DUMY_CHICKEN's 2000002 is
    /// far outside the hundreds and thousands used by the rest.
    /// </summary>
    DARK_HERO = 100,
    RARE_CHICKEN = 200,
    DUMY_CHICKEN = 2000002,
    DARK_SAGE = 300,
    BLACK_ALISA = 400,
    REAPER = 500,
    ANGEL = 600,
    /// <summary>
    /// ENVY, LUST and GREED each carry both story-name attributes, in varying order; reflection
    /// lookup by attribute type does not depend on that order.
    /// </summary>
    [DeadStoryName("story_envy")]
    [AppearanceStoryName("story_envy_start")]
    ENVY = 3400,
    [AppearanceStoryName("story_lust_start")]
    [DeadStoryName("story_lust")]
    LUST = 3500,
    [DeadStoryName("story_greed")]
    [AppearanceStoryName("story_greed_start")]
    GREED = 3600,
}

/// <summary>
/// ガチャ結果
/// </summary>
public enum GACHA_RESULT_TYPE
{
    NONE = 0,
    CHARACTER = 1,
    WEAPON = 2,
    ARMOP = 3,
    ATTACHMENT = 4,
}

/// <summary>
/// アイテムタイプ
/// </summary>
public enum ITEM_CATEGORY
{
    /// <summary>
    /// Like MESSAGE_TYPE below, it has no zero member, so an unset field holds 0, which names
    /// nothing.
    /// </summary>
    CONSUMPTION = 1,
    ALCHEMY_ITEM = 2,
}

/// <summary>
/// メッセージタイプ
/// </summary>
public enum MESSAGE_TYPE
{
    PRESENT = 1,    //プレゼント
    APOLOGY = 2,    //お詫び
}

/// <summary>
/// 操作情報
/// </summary>
public struct ManipulationInfo
{
    /// <summary>
    /// position is an array, so a default ManipulationInfo holds null here and copies of the struct
    /// share one array.
    /// </summary>
    public int[] position;
    public DungeonMapDefine.POINT_TARGET_TYPE pointTargetType;
    public int actionCost;
}

/// <summary>
/// お知らせカテゴリ
/// </summary>
public enum NOTICE_CATEGORY
{
    NONE        = 0,
    /// <summary>
    /// Every member but NONE gets a text key plus a second, different string argument; NONE has no
    /// attribute at all.
    /// </summary>
    [EnumMeta("IDC_TEXT_0000252", "cmn_tag_purple", null)]
    CAMPAIGN    = 1,
    [EnumMeta("IDC_TEXT_0000253", "cmn_tag_orange", null)]
    EVENT       = 2,
    [EnumMeta("IDC_TEXT_0000254", "cmn_tag_red", null)]
    IMPORTANT   = 3,
    [EnumMeta("IDC_TEXT_0000255", "cmn_tag_aqua", null)]
    FAULT       = 4,
    [EnumMeta("IDC_TEXT_0000256", "cmn_tag_blue", null)]
    UPDATE      = 5,
    [EnumMeta("IDC_TEXT_0000257", "cmn_tag_green", null)]
    MAINTENANCE = 6,
};

public enum RECIPE_TYPE
{
    [EnumMeta("", null, null)]
    NONE    = 0,
    /// <summary>
    /// RECIPE_TYPE and SHOP_ITEM_TYPE put literal text in EnumMeta where other enums use IDC_TEXT
    /// keys; in SHOP_ITEM_TYPE, WEAPON and ARMOR share the same text.
    /// </summary>
    [EnumMeta("アイテム", null, null)]
    ITEM    = 1,
    [EnumMeta("武器", null, null)]
    WEAPON  = 2,
    [EnumMeta("防具", null, null)]
    ARMOR   = 3,
}

public enum SHOP_CATEGORY
{
    NONE            = 0,
    MATERIAL        = 1,
    CONSUMPTION_ITEM= 2,
    RECIPE          = 3,
    WEAPON          = 4,
    ARMOR           = 5,
    EVENT           = 6,
};

public enum SHOP_ITEM_TYPE
{
    [EnumMeta("", null, null)]
    NONE = 0,
    [EnumMeta("消費", null, null)]
    ITEM = 1,
    [EnumMeta("ゴールド", null, null)]
    GOLD = 2,
    [EnumMeta("レシピ", null, null)]
    RECIPE = 3,
    [EnumMeta("装備", null, null)]
    WEAPON = 4,
    [EnumMeta("装備", null, null)]
    ARMOR = 5,
    [EnumMeta("立ち絵", null, null)]
    PICTURE = 6
};

public enum SHOP_PRICE_TYPE
{
    NONE = 0,
    [EnumMeta("IDC_TEXT_0000268",null,null)]
    GOLD = 1,
    [EnumMeta("IDC_TEXT_0000269",null,null)]
    GEM = 2
};

public enum TITLE_TYPE
{
    
    NONE = 0,
    /// <summary>
    /// GENERAL_TITLE, SPECIAL_TITLE and TOURNAMENT_TITLE are implicitly 1, 2 and 3.
    /// </summary>
    GENERAL_TITLE,
    SPECIAL_TITLE,
    TOURNAMENT_TITLE,
}

/// <summary>
/// タッチの種類
/// </summary>
public enum TouchType
{
    /// <summary>
    /// None is -1, so default(TouchType), 0, is Press: an unset field reads as a press.
    /// </summary>
    None = -1,
    Press = 0,
    Move = 1,
    Stationary = 2,
    Ended = 3,
    Canceled = 4,
}

/// <summary>
/// ユーザーミッションの状態
/// </summary>
public enum USER_MISSION_STATUS
{
    /// <summary>
    /// The default 0 is UNACHIEVED, so a zeroed status means not yet achieved.
    /// </summary>
    UNACHIEVED = 0,
    ACHIEVED = 1,
    RECEIVED_REWARD = 2
};

/// <summary>
/// ボイスタイプ
/// </summary>
public enum VOICE_TYPE
{
    /// <summary>
    /// Only NONE is explicit; the rest count up in declaration order, so BATTLE_START is 1,
    /// ALCHEMY_START is 28 and PREMIUM_THANKS is 39.
    /// </summary>
    NONE = 0,
    BATTLE_START,
    BATTLE_START_ENEMY_HIGH_LEVEL,
    BATTLE_START_PVP,
    BATTLE_START_HIGH_RATINGS,
    BATTLE_START_BOSS,
    BATTLE_START_HIGH_LEVEL,
    BATTLE_START_KARMA,
    DAMAGE_NORMAL,
    DAMEGE_STRONG,
    DAMEGE_DEATH,
    ATTACK_NORMAL,
    ATTACK_MIDDLE,
    ATTACK_STRONG,
    BUFF,
    DEATH_LEADER,
    DEATH_MEMBER,
    SKILL_ATTACK,
    SKILL_BUFF,
    SKILL_DEBUFF,
    SKILL_RECOVERY,
    TACTICAL_CUT_IN,
    SKILL_CUT_IN,
    SKILL_CHANT,
    CHANT_EXIT,
    VICTORY,
    FRIENDLY_FIRE,
    RECIPE_SELECT_LOW,

	ALCHEMY_START,
	ALCHEMY_SUCCESS,
	ALCHEMY_GREAT_SUCCESS,
	ALCHEMY_SUPER_SUCCESS,

	GACHA_ENTRY,
    STORY,
    FEELING_YES,
    FEELING_NO,
    TOUCH_REACTION,
    GACHA_THANKS,
    /// <summary>
    /// RECIPE_SELECT_HIGH is 38, far from RECIPE_SELECT_LOW at 27; new members go at the end, since
    /// inserting one shifts every later value.
    /// </summary>
    RECIPE_SELECT_HIGH,
    PREMIUM_THANKS,
};

/// <summary>
/// 武器の種類
/// </summary>
public enum WEAPON_TYPE
{
    [EnumMeta("", null, null)]
    WEAPON_TYPE_NONE    = 0,
    /// <summary>
    /// SWORD 1, LANCE 2, SCYTHE 3, HAMMER 4, WAND 5, DAGGER 6, BOW 7; BattleDefine.CARD_TYPE uses a
    /// different order (WAND 3, SWORD 4), so the values do not convert between the two by cast.
    /// </summary>
    [EnumMeta("IDC_TEXT_0001070", null, null)]
    WEAPON_TYPE_SWORD,
    [EnumMeta("IDC_TEXT_0001071", null, null)]
    WEAPON_TYPE_LANCE,
    [EnumMeta("IDC_TEXT_0001073", null, null)]
    WEAPON_TYPE_SCYTHE,
    [EnumMeta("IDC_TEXT_0001072", null, null)]
    WEAPON_TYPE_HAMMER,
    [EnumMeta("IDC_TEXT_0001069", null, null)]
    WEAPON_TYPE_WAND,
    [EnumMeta("IDC_TEXT_0001076", null, null)]
    WEAPON_TYPE_DAGGER,
    [EnumMeta("IDC_TEXT_0001077", null, null)]
    WEAPON_TYPE_BOW,
};
