/*
 * Holds the constants for surprise events: panel IDs, display and wait timings, a cut-in resource
 * path format and a remaining-turn count. It also declares an init struct wrapping a SurpriseParam
 * and the enum of surprise types.
 */
#region Define
namespace SurpriseDefine
{
    //定数
    internal static class Constants
    {
        public const int PANEL_POISON_ID = 1000;
        public const int PANEL_KUBOMI_ID = 600;
        public const int PANEL_BULGING_ID = 700;
        public const float SURPRISE_EFFECT_SPEED = 0.05f;
        public const float SURPRISE_CUTIN_DISP_TIME = 0.9f;
        public const float ROULETTE_CLOSE_TIME = 2.5f;
        public const float CUTIN_DISP_WAIT_TIME = 0.7f;
        public const float SURPRISE_SPAWN_DISP_TIME = 1.45f;
        /// <summary>
        /// The {0} placeholder takes one argument through string.Format; for example, "Foo" yields
        /// SurpriseRoulette/CutIn/Foo.
        /// </summary>
        public const string SURPRISE_CUTIN_RES_PATH_FORMAT = "SurpriseRoulette/CutIn/{0}";
        /// <summary>
        /// Integer bounds 2 and 3 for a surprise effect wait, paired with SURPRISE_EFFECT_WAIT_MAX.
        /// </summary>
        public const int SURPRISE_EFFECT_WAIT_MIN = 2;
        public const int SURPRISE_EFFECT_WAIT_MAX = 3;
        public const int DONT_SURPRISE_REMAINING_TURN = 4;
    }

    //初期化パラメータ
    public struct SURPRISE_INIT_PARAM
    {
        public SurpriseParam param ;
    }

    //サプライズタイプの定義
    public enum SURPRISE_TYPE
    {
        /// <summary>
        /// Being the first member with no initializer, this gets the value 0.
        /// </summary>
        SURPRISE_TYPE_NONE,

        /// <summary>
        /// Values step by 10 in two bands, 100–160 and 1000–1120, so a new type needs an unused
        /// value in the right band.
        /// </summary>
        SURPRISE_TYPE_CORROSION = 100,    //腹変化
        SURPRISE_TYPE_ROCK_FALL = 110,    //落石
        SURPRISE_TYPE_HEAVY_RAIN = 120,    //大雨
        SURPRISE_TYPE_STORM = 130,    //嵐
        SURPRISE_TYPE_FOG = 140,    //霧
        SURPRISE_TYPE_BURSERKER = 150,    //狂乱の渦
        SURPRISE_TYPE_GUST = 160,    //突風

        SURPRISE_TYPE_REAPER = 1000,    //死神降臨戦
        SURPRISE_TYPE_HERO_OF_EVIL = 1010,    //魔王奪還作戦
        SURPRISE_TYPE_SAGE_OF_EVIL = 1020,    //聖者vs賢者入替戦
        SURPRISE_TYPE_ANGEL = 1030,    //天使降臨戦
        SURPRISE_TYPE_RARE_CHICKEN = 1040,    //レアチキン追跡戦
        SURPRISE_TYPE_BLACK_ALISA = 1050,    //アリス戦
        SURPRISE_TYPE_GREAT_MAN = 1060,    //大統領参戦戦争
        SURPRISE_TYPE_FOOD_COURT = 1070,    //食料確保戦線
        SURPRISE_TYPE_BOMB_FESTIVAL = 1080,    //爆破フェスティバル
        SURPRISE_TYPE_SKILL_UNLIMITED = 1090,    //スキル効果無限戦闘
        SURPRISE_TYPE_VOLCANO = 1100,    //噴火戦
        SURPRISE_TYPE_SNOWSTORM = 1110,    //吹雪戦
        SURPRISE_TYPE_METEO = 1120,    //流星群降来戦
    }
}
#endregion
