/*
 * Collects the game's event callbacks as public lists of delegates, one list per event. Each list
 * is created when the manager is constructed, so none starts out null. Subscribers add Action
 * entries with the matching signature. Nothing in this class invokes them, and Initialize and
 * Update do no work, so raising events and clearing listeners are done by whatever code holds the
 * lists. The instance is reached through GameManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------.
/**
 * イベントマネージャクラス.
 */
public class EventManager
{
    //-------------------------------------------------------.
    // メンバ変数.
    public List<Action> onTarotSelect       = new List<Action>();                                               //!< タロット選択.
    public List<Action> onTarotPick         = new List<Action>();                                               //!< タロットめくり.
    public List<Action<int, int>> onBeginTurn   = new List<Action<int,int>>();                                  //!< ターン開始.
    public List<Action<int>> onPostBeginTurn   = new List<Action<int>>();                                       //!< ターン開始後.
    public List<Action<CharacterCtrl>> onCharaBeginTurn = new List<Action<CharacterCtrl>>();                    //!< キャラ単位ターン開始.
    public List<Action<CharacterCtrl, DungeonMapDefine.POINT_TARGET_TYPE>> onSelectBySkill = new List<Action<CharacterCtrl, DungeonMapDefine.POINT_TARGET_TYPE>>(); //!< スキルによる座標選択.
    public List<Action> onAddTurn           = new List<Action>();                                               //!< ターン加算.
    public List<Action<CharacterCtrl, int, int, CharacterDefine.SKILL_EFFECT_TYPE>> onIncludedInSkillSpecifiedRange = new List<Action<CharacterCtrl, int, int, CharacterDefine.SKILL_EFFECT_TYPE>>(); // スキル指定範囲に含まれている.
    public List<Action<BattleUIDefine.BEHAVIOUR_TYPE>> onTapBehaviourButton    = new List<Action<BattleUIDefine.BEHAVIOUR_TYPE>>(); //!< 行動ボタンタップ.
    public List<Action> onDungeonContinue   = new List<Action>();                                               //!< ダンジョン続行.
    public List<Action<ChrStateCtrl>> onCharaBeginAction        = new List<Action<ChrStateCtrl>>();             //!< キャラ単位行動開始.
    public List<Action<ChrStateCtrl>> onCharaEnd                = new List<Action<ChrStateCtrl>>();             //!< キャラ行動終了.
    public List<Action<ChrStateCtrl>> onCharaStart              = new List<Action<ChrStateCtrl>>();             //!< キャラ行動開始.
    public List<Action>               onPostHeroStart           = new List<Action>();                           //!< ヒーロー行動状態開始.
    public List<Action<CharacterCtrl, ConditionsParam>> onOccurredCondition     = new List<Action<CharacterCtrl, ConditionsParam>>(); //!< 状態異常発生.
    /// <summary>
    /// Subscribers receive the character together with both the damage info and the damage result.
    /// </summary>
    public List<Action<CharacterCtrl, DamageDefines.DAMAGE_INFO, DamageDefines.DAMAGE_RESULT>> onDamage = new List<Action<CharacterCtrl, DamageDefines.DAMAGE_INFO, DamageDefines.DAMAGE_RESULT>>(); //!< >ダメージ時.
    public List<Action<CharacterCtrl>> onRivived                = new List<Action<CharacterCtrl>>();            //!< 復活時.
    public List<Action<CharacterCtrl, SpeffectParam>> onGenerateSpEffect        = new List<Action<CharacterCtrl, SpeffectParam>>(); //!< スペシャルエフェクト生成時.
    public List<Action<CharacterCtrl>> onUpdateHpBar         = new List<Action<CharacterCtrl>>();                //!< HPバー更新.
    public List<Action<CharacterCtrl>> onRecovery               = new List<Action<CharacterCtrl>>();            //!< 回復.
    public List<Action> onPlayerTurnStart       = new List<Action>();                                           //!< プレイヤーターン開始.
    public List<Action> onPostPlayerTurnStart   = new List<Action>();                                           //!< プレイヤーターン開始後.
    public List<Action> onGameOver              = new List<Action>();                                           //!< ゲームオーバー.
    public List<Action> onStageClear            = new List<Action>();                                           //!< ステージクリア.
    public List<Action> onGameSet               = new List<Action>();                                           //!< ゲームセット.
    public List<Action> onPostBattleStart       = new List<Action>();                                           //!< バトル開始後.
    public List<Action> onPlayStory             = new List<Action>();
    public List<Action> onBeginDefeatEffect     = new List<Action>();
    public List<Action> onFinishedDefeatEffect  = new List<Action>();
    public List<Action> onMultiKill             = new List<Action>();
    public List<Action> onPostMultiKill         = new List<Action>();

    /// <summary>
    /// Receives a single bool argument, unlike onApplicationQuit below, which takes none.
    /// </summary>
    public List<Action<bool>> onApplicationPause     = new List<Action<bool>>(); //!< アプリケーションのポーズイベント
    public List<Action> onApplicationQuit     = new List<Action>(); //!< アプリケーションの終了イベント

    /// <summary>
    /// インスタンスを取得.
    /// </summary>
    /// <returns>インスタンス</returns>
    public static EventManager GetInstance()
    {
        // Returns null instead of dereferencing when no GameManager instance exists, so callers
        // must null-check the result.
        if (GameManager.GetInstance() == null)
        {
            return null;
        }

        // The manager is owned by GameManager, so every call returns whatever instance GameManager
        // currently holds.
        return GameManager.GetInstance().GetEventManager();  
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Initialize()
    {
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update()
    {
    }
}
