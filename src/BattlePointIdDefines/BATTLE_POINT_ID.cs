//--------------------------------------------------------------
// 戦闘リザルトポイント
// ※ DBと対
//--------------------------------------------------------------
namespace BattlePointIdDefines
{
    /// <summary>
    /// Values run from 1 to 23 with no gaps and no zero member, so default(BATTLE_POINT_ID), 0,
    /// names nothing. Each number is itself the ID, so changing or reusing a value changes what
    /// that ID means; new members belong after 23.
    /// </summary>
    public enum BATTLE_POINT_ID
    {
        ID_HIT_ENEMY = 1,                                       // 敵に攻撃した　
        ID_ADJACENT_KILL = 2,                                   // 敵に攻撃により　
        ID_LONG_KILL = 3,                                       // 敵に攻撃により　
        ID_GET_STAR = 4,                                        // 星を取得　
        ID_GET_SECOND_STAR = 5,                                 // ２番目の星を取得　
        ID_GET_ALL_STAR_EXCEPT_CENTER = 6,                      // 中央以外の星を取得　
        ID_GET_ALL_STAR = 7,                                    // 全ての星を取得　
        ID_GET_CENTER_STAR = 8,                                 // 中央の星を取得　
        ID_KILL_ENEMY_WHEN_ONE_CHAR_TEAM = 9,                   // そのターンを終えてチームの生存者が１人の時に敵を攻撃により　
        ID_ATTACK_ENEMY_WHEN_ONE_CHAR_TEAM = 10,                // そのターンを終えてチームの生存者が１人の時に敵に攻撃した　 
        ID_FIRST_GET_POINT = 11,                                // ライバルよりも先に星を取得　 
        ID_ARRIVE_CENTER_STAR_WHEN_POINT_NONE = 12,             // 星を保有していない時に中央の星に到達　 
        ID_KILL_POINT_TOP_ALISA = 13,                           // 最もポイントの高い対戦相手(アリサなど)を攻撃により　 
        ID_3TURN_SURVIVE_WHEN_ONE_CHAR_TEAM = 14,               // そのターンを終えてチームの生存者が１人の時に３ターン以上にわたって生存　 
        ID_ATTACK_BOMB_EGG = 15,                                // 爆弾卵の生き残りに攻撃した　 
        /// <summary>
        /// 16 and 17 are the only members tied to surviving until the battle ends, one for each
        /// named character.
        /// </summary>
        ID_ALIVE_WHEN_FINISHED_BATTLE_ALISA = 16,               // 対戦終了時にアリサが生存している 
        ID_ALIVE_WHEN_FINISHED_BATTLE_BADY = 17,                // 対戦終了時にナハトが生存している　
        ID_KILLED_MY_TEAMMATE = 18,                             // 自分セイギョに撃破された自軍ドウヒョウがいる 
        /// <summary>
        /// 19 to 21 cover losing the team's first, second and third held star to an opponent, and
        /// 22 and 23 are the taking side of the same exchange, so the two groups are counterparts.
        /// </summary>
        ID_STOLEN_MY_TEAM_STAR = 19,                            // 自軍が保有していた星を１つめの星を対戦相手に奪われた 
        ID_STOLEN_MY_TEAM_STAR_IS_SECOND = 20,                  // 自軍が保有していた星を2つめの星を対戦相手に奪われた 
        ID_STOLEN_MY_TEAM_STAR_IS_THIRD = 21,                   // 自軍が保有していた星を3つめの星を対戦相手に奪われた 
        ID_THIEF_GOT_SECOND_STAR = 22,                          // 対戦相手から星を奪い２つめの星を手に入れた 
        ID_THIEF_GOT_THIRD_STAR = 23,                           // 対戦相手から星を奪い３つめの星を手に入れた 
    };
}
