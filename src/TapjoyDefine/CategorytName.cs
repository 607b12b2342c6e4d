/*
 * Holds category labels, one per game area, as literal Japanese text constants.
 */
namespace TapjoyDefine
{
    /// <summary>
    /// Each value is the label text itself, so editing a string changes exactly what every caller
    /// receives.
    /// </summary>
    public class CategorytName
    {
        // ユーザー情報
        public const string USER = "ユーザー情報";
        // ヒーロー情報
        public const string HERO = "ヒーロー情報";
        // 武器情報
        public const string WEAPON = "武器情報";
        // 防具情報
        public const string ARMOR = "防具情報";
        // 広告
        public const string AD = "広告";
        // ストーリー
        public const string STORY = "ストーリー";
        // ショップ
        public const string SHOP = "ショップ";
        // ガチャ
        public const string GACHA = "ガチャ";
        // ダンジョン
        public const string DUNGEON = "ダンジョン";
        // 調合
        public const string ALCHEMY = "錬金";
        // ミッション
        public const string MISSION = "ミッション";
        // パーティ編集
        public const string PARTY = "パーティ情報";
        // チュートリアル
        public const string TUTORIAL = "チュートリアル";
    }
}
