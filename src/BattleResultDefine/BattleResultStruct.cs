/*
 * Declares two plain result structs for battles: an item award given by id, count and receiving
 * player type, and a per-player result row; the using lines supply PLAYER_TYPE and TACTICAL_RANK.
 */
using CharacterDefine;
using GameDefines;

namespace BattleResultDefine
{
    /// <summary>
    /// 対戦相手戦利品構造体
    /// </summary>
    public struct ITEM_GET_INFO
    {
        public int id;
        public int count;
        public PLAYER_TYPE playerType;
    }

    /// <summary>
    /// プレイヤーリザルト情報
    /// </summary>
    public struct PLAYER_RESULT_INFO
    {
        public TACTICAL_RANK tacticalRank;          // 戦術ランク
        public int point;                           // 獲得ポイント
        public int tacticalPoint;                   // 獲得戦術ポイント
        public PLAYER_TYPE playerType;              // プレイヤータイプ
        public string name;                         // 名前
        public int rank;                            // 順位
    };
}
