/*
 * Enumerations for the main menu: notice targets, equipment filter tabs, banner transition
 * targets, event window kinds and the fields of a character stand position. Members tagged with
 * EnumMeta carry either a Japanese label in the first argument or a key string in the second.
 */
using MenuDefine;

namespace MainMenuDefine
{
    public enum NOTICE_TYPE
    {
        NOTICE_TYPE_NONE,           // ！なし
        NOTICE_TYPE_TITLE,          // タイトル画面
        NOTICE_TYPE_SUPPORT,        // サポートページ
        NOTICE_TYPE_ONLINE_BATTLE,  // オンライン対戦
        NOTICE_TYPE_AUTO_BATTLE,    // 自動戦闘
    }

	public enum MainFilter
	{
		[EnumMeta("全て", null)]
		ALL,

		[EnumMeta("武器", null)]
		WEAPON,

		[EnumMeta("頭防具", null)]
		HEAD_ARMOR,

		[EnumMeta("体防具", null)]
		BODY_ARMOR,

		[EnumMeta("アクセサリー", null)]
		ACCESSARY,

		[EnumMeta("アタッチ", null)]
		ATTACH,

        [EnumMeta("アイテム", null)]
		ITEM,
	}

    public enum BannerTransitionType
    {
        [EnumMeta(null, "")]
        NONE,

        [EnumMeta("ガチャ", null)]
        GACHA,

        [EnumMeta("ダンジョンイベント", null)]
        DUNGEON_EVENT,
    }

    /// <summary>
    /// NONE is pinned at 0, so a field of this type left at its default reads as no event window.
    /// </summary>
    public enum EVENT_WINDOW_TYPE
	{
		[EnumMeta(null, "表示なし")]
		EVENT_WINDOW_TYPE_NONE = 0,

		[EnumMeta(null, "MyPage")]
		EVENT_WINDOW_TYPE_MYPAGE,

		[EnumMeta(null, "Dungeon")]
		EVENT_WINDOW_TYPE_DUNGEON,
		
		[EnumMeta(null, "Ex")]
		EVENT_WINDOW_TYPE_EX,
	}


    
    public enum CHAR_STAND_POS_TYPE
    {
        HERO_ID,            // heroのID
        POS_X,              // X座標
        POS_Y,              // Y座標
        SCALE,              // スケール
    }
}
