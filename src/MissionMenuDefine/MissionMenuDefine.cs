namespace MissionMenuDefine
{
    /// <summary>
    /// NONE holds value 0, so it is the default for every enum in this file.
    /// </summary>
    public enum MISSION_CATEGORY
    {
        NONE,

        CONSUMPTION,    // 消費ミッション
        ALCHEMY,        // 合成ミッション
    }

    public enum MISSION_TYPE
    {
        NONE,

        DAILY,          // デイリー
        WEEKLY,         // ウィークリー
        PERMANENT,      // 常設
    }

	 // 報酬タイプ
	public enum MISSION_REWARD_TYPE
	{
		NONE,

		ITEM,			// アイテム
		GEM,			// ジェム
		GOLD,			// ゴールド
	}
}
