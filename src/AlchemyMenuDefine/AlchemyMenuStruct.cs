/*
 * Declares two enums for an alchemy menu: key materials, with NONE at zero as the default, and
 * main filters, each member tagged with EnumMeta whose first argument is a text key and whose
 * other two are null.
 */
namespace AlchemyMenuDefine
{
    /// <summary>
    /// 強化素材アイテムの種類
    /// </summary>
    public enum KeyMaterial
    {
        NONE = 0,
        SILVER_STICK        = 1,
        GOLD_STICK          = 2,
        RAINBOW_STICK       = 3,
        ORICHALCUM          = 4
    }

    /// <summary>
    /// メインフィルターの種類
    /// 錬成
    /// </summary>
    public enum MainFilter
    {
        [EnumMeta("IDC_TEXT_0001706", null, null)]
        ALL         = 0,
        [EnumMeta("IDC_TEXT_0001707", null, null)]
        WEAPON      = 1,
        [EnumMeta("IDC_TEXT_0001708", null, null)]
        HEAD_ARMOR  = 2,
        [EnumMeta("IDC_TEXT_0001709", null, null)]
        BODY_ARMOR  = 3,
        [EnumMeta("IDC_TEXT_0001710", null, null)]
        ACCESSARY   = 4,
        [EnumMeta("IDC_TEXT_0001712", null, null)]
        ITEM        = 5,
    }
}
