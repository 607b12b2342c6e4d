
/*
 * Party menu enums: the kind of party being edited, the sort order for the list and the shrine's
 * rotation direction. Each uses implicit values from 0, with NONE first.
 */
namespace PartyMenuDefines
{
    public enum PARTY_TYPE
    {
        PARTY_TYPE_NONE,                        // なし
        PARTY_TYPE_NORMAL,                      // パーティー編成
        PARTY_TYPE_AI,                          // AI編成
    }
    
    public enum PARTY_SORT
    {
        PARTY_SORT_NONE,                        // 無効
        PARTY_SORT_WEAPON_KIND,                 // 武器種類順
        PARTY_SORT_LEVEL_DESC,                  // レベル降順
        PARTY_SORT_GET_NWER,                    // 新しく入手した順
    }
    
    // 祠の回転方向
    public enum PARTY_ROTATE
    {
        PARTY_ROTATE_NONE,                      // 指定なし
        PARTY_ROTATE_INVERSE,                   // 逆回転
    }
}
