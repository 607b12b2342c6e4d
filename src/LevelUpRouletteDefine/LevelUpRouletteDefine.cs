/*
 * Plain data structs for the level-up roulette. HERO_LEVEL_UP_INFO holds one hero's experience,
 * levels, points and gauge range from before and after, plus the current effect time.
 * LvupRouletteInitParam holds the level range, growth value and model a roulette starts from.
 * Neither struct has methods, so whatever code fills the fields has to keep them consistent.
 */
using System.Collections.Generic;

// デファインクラス
namespace LevelUpRouletteDefine
{
    // ヒーローレベルアップ登録用パラメータ
    public struct HERO_LEVEL_UP_INFO
    {
        public HeroCtrl heroCtrl;                       // ヒーロ－
        public int prevExp;                             // 前の経験値
        public HeroLevelParam levelParam;               // レベルパラメータ
        public HeroLevelParam prevLevelParam;           // 前のレベルパラメータ
        public int prevHeroLevel;                       // 前のヒーローレベル
        public int afterHeroLevel;                      // 後のヒーローレベル
        public int levelUpCount;                        // ヒーロー上昇レベル数
        public int totalPoint;                          // トータルポイント
        public int levelUpValue;                        // レベルアップ値
        public int afterExp;                            // 後の経験値
        public int calcExp;                             // 演算経験値
        public float time;                              // 現在の演出時間
        /// <summary>
        /// A default-constructed struct leaves this list null. Copying the struct copies only the
        /// reference, so two copies share one list.
        /// </summary>
        public List<int> levelUpPointList;              // レベルアップポイントリスト
        public float gaugeStart;                        // ゲージ開始点
        public float gaugeEnd;                          // ゲージ終了点
        public int levelMax;                            // 最大レベル
    }

    // 初期化用パラメータ
    public struct LvupRouletteInitParam
    {
        public int beforeLevel;                 // 前のレベル
        public int afterLevel;                  // レベル
        public int growthPoint;                 // 成長力
        public HeroModel heroModel;             // ヒーローのスプライトのモデル
    }
}
