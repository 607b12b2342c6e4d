namespace BelongingsMenuDefines
{
    /// <summary>
	/// 所持品メニューで扱うカテゴリ情報
	/// </summary>
	public enum BELONGINGS_CATEGORY
	{
		/// <summary>
		/// The values are explicit and start at 1 for real categories. 0 means none.
		/// </summary>
		BELONGINGS_CATEGORY_NONE			= 0,			//	なし
        BELONGINGS_CATEGORY_WEAPON            = 1,			//	武器
        BELONGINGS_CATEGORY_ARMOR             = 2,			//	防具
        BELONGINGS_CATEGORY_ACCE              = 3,			//	アクセサリ
		BELONGINGS_CATEGORY_ATTACH			= 4,			//	付加品
		BELONGINGS_CATEGORY_ELEMENT		    = 5,			//	属性
	};

	/// <summary>
	/// 属性アイテムの種類
	/// </summary>
	public enum BELONGINGS_ELEMENT_TYPE
	{
		ELEMENT_TYPE_NONE = 0,		//	なし
		ELEMENT_TYPE_WEAPON,		//	武器
		ELEMENT_TYPE_ITEM,          //  アイテム
	};

	/// <summary>
	/// アイテムのカテゴリ情報
	/// </summary>
	public enum BELONGINGS_ITEM_CATEGORY
	{
		/// <summary>
		/// The label keys 1096 to 1098 are the same keys the battle record uses for its recover,
		/// attack and support labels.
		/// </summary>
		BELONGINGS_ITEM_CATEGORY_NONE			= 0,					//	なし
        [EnumMeta("IDC_TEXT_0001096", null, null)]
        BELONGINGS_ITEM_CATEGORY_RECOVER		= 1,					//	恢復品
        [EnumMeta("IDC_TEXT_0001097", null, null)]
        BELONGINGS_ITEM_CATEGORY_ATTACK		= 2,					//	攻撃用品
        [EnumMeta("IDC_TEXT_0001098", null, null)]
        BELONGINGS_ITEM_CATEGORY_SUB			= 3,					//	補助用品
        [EnumMeta("IDC_TEXT_0001099", null, null)]
        BELONGINGS_ITEM_CATEGORY_ELEMENT		= 4,					//	属性品
        [EnumMeta("IDC_TEXT_0001100", null, null)]
        BELONGINGS_ITEM_CATEGORY_OTHER			= 5,					//	その他
	};

	/// <summary>
	/// 所持品メニュー動作モード
	/// </summary>
	public enum BELONGINGS_MODE
	{
		BELONGINGS_MODE_NONE = 0,			//  なし
		/// <summary>
		/// Only one active mode is defined besides NONE.
		/// </summary>
		BELONGINGS_MODE_SELECT,             //  能力値の変化が見たい（衣服を装備したい）
	};

	/// <summary>
	/// アイテム画面で扱うスキル情報
	/// </summary>
	public struct BELONGINGS_SKILL_INFO
	{
		/// <summary>
		/// skillIdUse says whether skillId applies. It is false in a default value.
		/// </summary>
		public int skillId;             // スキルID
        public bool skillIdUse;         // スキルID使用
		public string name;				// スキル名
        public int iconId;              // アイコンID
		public string text;             // スキルタイプテキスト
	}

	/// <summary>
	/// 所持品ソート順
	/// </summary>
	public enum BELONGINGS_SORT
	{
		/// <summary>
		/// Most sorts come in ascending and descending pairs. The stat sorts list descending before
		/// ascending, unlike acquisition and rarity.
		/// </summary>
		BELONGINGS_SORT_NONE                    = 0,			//  なし
        BELONGINGS_SORT_GET_OLDER               = 1,			//	入手（古い順）
        BELONGINGS_SORT_GET_NWER                = 2,			//	入手（新しい順）
        BELONGINGS_SORT_SKILL_FRAME_FEW         = 3,			//  スキルフレーム（少ない順）
        BELONGINGS_SORT_SKILL_FRAME_MANY        = 4,			//  スキルフレーム（多い順）
        BELONGINGS_SORT_STRENGTHENING_ASC       = 5,			//  強化値（昇順）
        BELONGINGS_SORT_STRENGTHENING_DESC      = 6,			//  強化値（降順）
        BELONGINGS_SORT_PHY_ATK_DESC            = 7,			//  物理攻撃（降順)
        BELONGINGS_SORT_MAGIC_ATK_DESC          = 8,			//  魔法攻撃（降順）
        BELONGINGS_SORT_PHY_ATK_ASC             = 9,			//  物理攻撃（昇順）
        BELONGINGS_SORT_MAGIC_ATK_ASC           = 10,		    //  魔法攻撃（昇順）
        BELONGINGS_SORT_PHY_DEF_DESC            = 11,			//  物理防御（降順）
        BELONGINGS_SORT_MAGIC_DEF_DESC          = 12,			//  魔法防御（降順）
        BELONGINGS_SORT_PHY_DEF_ASC             = 13,			//  物理防御（昇順）
        BELONGINGS_SORT_MAGIC_DEF_ASC           = 14,			//  魔法防御（昇順）
        BELONGINGS_SORT_RARE_ASC                = 15,			//  レア度（昇順）
        BELONGINGS_SORT_RARE_DESC               = 16,			//  レア度（降順）
        BELONGINGS_SORT_COUNT_FEW               = 17,			//  所持数（少ない順）
        BELONGINGS_SORT_COUNT_MANY              = 18,			//  所持数（多い順）
    }

    /// <summary>
    /// パーティープレートを触った時の動作
    /// </summary>
    public enum BRING_PLACE_TYPE
	{
		/// <summary>
		/// NONE is 0. Values 1 and 2 choose between re-assigning items and previewing stat changes.
		/// </summary>
		BRING_PLACE_TYPE_NONE                   =   0,			//  なし
        BRING_PLACE_TYPE_BELONGINGS             =   1,			//  持たせ替えたい
        BRING_PLACE_TYPE_BRING                  =   2,			//  能力値の変化が見たい（衣服を装備したい）
    }

    /// <summary>
    /// 強化可能な装備品の種類
    /// </summary>
    public enum ENHANCE_CATEGORY
    {
        /// <summary>
        /// Armor is split into head and body. These values match the alchemy HEAD_ARMOR and
        /// BODY_ARMOR numbers, 2 and 3.
        /// </summary>
        ENHANCE_CATEGORY_NONE       = 0,        // なし
        ENHANCE_CATEGORY_WEAPON     = 1,        // 武器
        ENHANCE_CATEGORY_ARMOR_HEAD = 2,        // 防具（頭）
        ENHANCE_CATEGORY_ARMOR_BODY = 3,        // 防具（身体）
    }
}
