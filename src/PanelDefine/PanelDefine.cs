/*
 * Panel definitions: the named properties used for a panel's cover and target textures, and the
 * numeric id of every panel kind. Ids are grouped by hundreds per category, with the star markers
 * far above the rest.
 */
using UnityEngine;


namespace PanelDefine
{
    /// <summary>
    /// The second EnumMeta arguments are property name strings in the underscore-prefixed form
    /// Unity uses for material properties.
    /// </summary>
    public enum PANEL_PROPERTY
    {
        [EnumMeta(null, "_CoverColor")]
        COVER_COLOR,

        [EnumMeta(null, "_CoverColor2")]
        COVER_COLOR_2,

        [EnumMeta(null, "_CoverColor3")]
        COVER_COLOR_3,

        [EnumMeta(null, "_CoverTex")]
        COVER_TEX,

        [EnumMeta(null, "_CoverTex2")]
        COVER_TEX_2,

        [EnumMeta(null, "_CoverTex3")]
        COVER_TEX_3,

        [EnumMeta(null, "_TargetTex")]
        TARGET_TEX,
    }

    /// <summary>
    /// All ids are explicit. In both arrow groups, small at 400 and big at 500, the last digit runs
    /// back 0, right 1, left 2, front 3. The map JSON in MotionViewerDefines uses 500 to 503, 600
    /// and 700 as panelId values.
    /// </summary>
    public enum PANEL_TYPE
    {
        PANEL_TYPE_NONE = 0,

		// 爆弾系
		PANEL_TYPE_SMALL_BOM			= 100,
		PANEL_TYPE_MIDDLE_BOM			= 200,
		PANEL_TYPE_BIG_BOM				= 300,

		// カーソル系
		PANEL_TYPE_MOVE_ARROW_BACK		= 400,
		PANEL_TYPE_MOVE_ARROW_RIGHT		= 401,
		PANEL_TYPE_MOVE_ARROW_LEFT		= 402,
		PANEL_TYPE_MOVE_ARROW_FRONT		= 403,

		// 大きいカーソル系
		PANEL_TYPE_BIG_MOVE_ARROW_BACK	= 500,
		PANEL_TYPE_BIG_MOVE_ARROW_RIGHT	= 501,
		PANEL_TYPE_BIG_MOVE_ARROW_LEFT	= 502,
		PANEL_TYPE_BIG_MOVE_ARROW_FRONT	= 503,

		// 段差系無し
		PANEL_TYPE_DEPRESSION			= 600,
		PANEL_TYPE_BULGING				= 700,

		// 状態異常系
		PANEL_TYPE_SLEEP				= 800,
		PANEL_TYPE_SLEEP_GUS			= 900,
		PANEL_TYPE_POISON				= 1000,
		PANEL_TYPE_POISON_GUS			= 1100,
		PANEL_TYPE_POISON_DRUG			= 1200,

		// 回復系
		PANEL_TYPE_ONIGIRI				= 1300,
		PANEL_TYPE_HEALTH_DRUG			= 1400,
		PANEL_TYPE_SUSHI				= 1500,
		PANEL_TYPE_RECOVERY				= 1600,
		PANEL_TYPE_CLEAN_SPRING			= 1700,
		PANEL_TYPE_RECOVERY_SPRING		= 1800,

		// イベント系
		PANEL_TYPE_KIRAKIRA				= 1900,
		PANEL_TYPE_POWER_UP				= 2000,
		PANEL_TYPE_FOG					= 2100,
		PANEL_TYPE_WARP					= 2200,
		PANEL_TYPE_SUPPORT				= 2300,
		PANEL_TYPE_PROVOCATION			= 2400,
		PANEL_TYPE_SILENCE				= 2500,
		PANEL_TYPE_MAGIC_SQUARE			= 2600,
		PANEL_TYPE_ARROW				= 2700,
		PANEL_TYPE_CHICKEN				= 2800,
		PANEL_TYPE_BURSERKER			= 2900,
		PANEL_TYPE_GOD_OF_DEATH			= 3000,
		PANEL_TYPE_POWER_DOWN			= 3100,
		PANEL_TYPE_TIME_DOWN			= 3200,
		PANEL_TYPE_SWAMP				= 3300,
		/// <summary>
		/// SWIM at 3600 is declared before INSTANCE_DEATH at 3500, and 3400 and 3700 are unused.
		/// Enum.GetValues returns members sorted by value, so INSTANCE_DEATH comes first there.
		/// </summary>
		PANEL_TYPE_SWIM					= 3600,
		PANEL_TYPE_INSTANCE_DEATH		= 3500,
		PANEL_TYPE_CHARM				= 3800,
		PANEL_TYPE_MUSHROOM				= 3900,
		PANEL_TYPE_RAIN					= 4000,

		// 距離
		PANEL_TYPE_PLAYER_1_SILVER_STAR = 9000000,
		PANEL_TYPE_PLAYER_2_SILVER_STAR = 9000001,
		PANEL_TYPE_PLAYER_3_SILVER_STAR = 9000002,
		PANEL_TYPE_PLAYER_4_SILVER_STAR = 9000003,
		/// <summary>
		/// Silver stars take 9000000 plus the player number minus one, so player 3 is 9000002,
		/// while the gold star sits apart at 9001000.
		/// </summary>
		PANEL_TYPE_GOLD_STAR			= 9001000,
    }
}
