/// <summary>
/// ショップ商品の商品情報
/// ブラックマーケットとショップの情報を集約します
/// </summary>
public class ShopParamBase
{
    /// <summary>
    /// 市場種別
    /// </summary>
    public ShopMenuDefine.MARKET_TYPE marketType { get; set; }

    /// <summary>
    /// 商品 ID
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string name { get; set; }

    /// <summary>
    /// アイコンID
    /// </summary>
    public int icon_id { get; set; }

    /// <summary>
    /// 商品カテゴリ
    /// </summary>
    public int category { get; set; }

    /// <summary>
    /// 獲得アイテム種別
    /// </summary>
    public int item_type { get; set; }

    /// <summary>
    /// 獲得アイテムID
    /// </summary>
    public int item_id { get; set; }

    /// <summary>
    /// アイテム数
    /// </summary>
    public int count { get; set; }

    /// <summary>
    /// 武器ID
    /// </summary>
    public int weapon_id { get; set; }

    /// <summary>
    /// アクションフレーム番号
    /// </summary>
    public int skill_frame_num { get; set; }

    /// <summary>
    /// アクションスキルID1
    /// </summary>
    public int action_skill_id_1 { get; set; }

    /// <summary>
    /// アクションスキルID2
    /// </summary>
    public int action_skill_id_2 { get; set; }

    /// <summary>
    /// アクションスキルID3
    /// </summary>
    public int action_skill_id_3 { get; set; }

    /// <summary>
    /// アクションスキルID4
    /// </summary>
    public int action_skill_id_4 { get; set; }

    /// <summary>
    /// 武器強化値
    /// </summary>
    public int weapon_strengthening { get; set; }

    /// <summary>
    /// 防具種別
    /// </summary>
    public int armor_type { get; set; }

    /// <summary>
    /// 防具ID
    /// </summary>
    public int armor_id { get; set; }

    /// <summary>
    /// パッシブスキルID
    /// </summary>
    public int passive_skill_id { get; set; }

    /// <summary>
    /// 防具強化値
    /// </summary>
    public int armor_strengthening { get; set; }

    /// <summary>
    /// 価格タイプ
    /// </summary>
    public int price_type { get; set; }

    /// <summary>
    /// 価格
    /// </summary>
    public int item_price { get; set; }

    /// <summary>
    /// ブラックマーケットのステータス
    /// </summary>
    public ShopMenuDefine.BLACKMARKET_STATUS blackmarketStatus { get; set; }

    /// <summary>
    /// ショップCategoryからインスタンス生成
    /// </summary>
    /// <param name="param">ショップマスタ</param>
    /// <returns>ShopParamBase</returns>
    public static ShopParamBase Generate(ShopParam param) { 
        // Copies a regular shop row into the shared shape and tags it MARKET_TYPE_SHOP, the tag
        // that _ShowTabs and _ShowTabItems filter on to keep shop items apart from black-market
        // entries. Every field is copied one to one; blackmarketStatus is not set and keeps its
        // enum default, since only black-market entries get a status. category and price_type stay
        // plain ints, and the shop screen compares them against cast SHOP_CATEGORY and
        // SHOP_PRICE_TYPE values. A field added to this class stays at its default for shop items
        // unless it is also set here.
        return new ShopParamBase() {
            marketType = ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_SHOP, 
            id = param.id,
            name = param.name,
            icon_id = param.icon_id,
            category = param.category,
            item_type = param.item_type,
            item_id = param.item_id,
            count = param.count,
            weapon_id = param.weapon_id,
            skill_frame_num = param.skill_frame_num,
            action_skill_id_1 = param.action_skill_id_1,
            action_skill_id_2 = param.action_skill_id_2,
            action_skill_id_3 = param.action_skill_id_3,
            action_skill_id_4 = param.action_skill_id_4,
            weapon_strengthening = param.weapon_strengthening,
            armor_type = param.armor_type,
            armor_id = param.armor_id,
            passive_skill_id = param.passive_skill_id,
            armor_strengthening = param.armor_strengthening,
            price_type = param.price_type,
            item_price = param.item_price,
        };
    }

    /// <summary>
    /// ブラックマーケットCategoryからインスタンス生成
    /// </summary>
    /// <param name="param">ブラックマーケットマスタ（排出率情報）</param>
    /// <returns>ShopParamBase</returns>
    public static ShopParamBase Generate(BlackMarketRateParam param) { 
        // Does the same for a black-market rate row, tagged MARKET_TYPE_BLACKMARKET, with the same
        // field list as the shop overload so both kinds can share one list and one row prefab. The
        // status cannot come from the rate row: ShopMenuComponent._Initialize sets
        // blackmarketStatus right after calling this, from the user entry with the matching
        // black_market_rate_id. Black-market entries are listed regardless of their price_type,
        // though it is still copied. A field added to this class stays at its default here unless
        // this initializer sets it too.
        return new ShopParamBase() {
            marketType = ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_BLACKMARKET, 
            id = param.id,
            name = param.name,
            icon_id = param.icon_id,
            category = param.category,
            item_type = param.item_type,
            item_id = param.item_id,
            count = param.count,
            weapon_id = param.weapon_id,
            skill_frame_num = param.skill_frame_num,
            action_skill_id_1 = param.action_skill_id_1,
            action_skill_id_2 = param.action_skill_id_2,
            action_skill_id_3 = param.action_skill_id_3,
            action_skill_id_4 = param.action_skill_id_4,
            weapon_strengthening = param.weapon_strengthening,
            armor_type = param.armor_type,
            armor_id = param.armor_id,
            passive_skill_id = param.passive_skill_id,
            armor_strengthening = param.armor_strengthening,
            price_type = param.price_type,
            item_price = param.item_price,
        };
    }
}
