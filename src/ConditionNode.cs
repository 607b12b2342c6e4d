/*
 * Holds one status effect on a character and counts its duration down in turns. Initialize stores
 * the owner and the parameter data. BeginCondition then loads the turn count from those
 * parameters. Each OnCondition call either advances the effect through UpdateCondition or ends it.
 * Subclasses apply their stat changes in BeginCondition and undo them in EndCondition, which the
 * base countdown reaches through virtual dispatch.
 */
using UnityEngine;

public class ConditionNode
{
    //------------------------
    // publicメソッド
    //------------------------
    public virtual void Initialize(CharacterCtrl owner, ConditionsParam param)
    {
        m_owner = owner;
        m_param = param;
    }

    // 持ち主のアクター
    protected CharacterCtrl GetOwner()
    {
        return m_owner;
    }

    public int GetConditionsId()
    {
        return m_param.id;
    }

    public ConditionDefine.CONDITION_TYPE GetConditionsType()
    {
        return (ConditionDefine.CONDITION_TYPE)m_param.condition_type;
    }

    public ConditionsParam GetConditionsParam()
    {
        return m_param;
    }

    // 状態異常の処理
    public virtual void OnCondition()
    {
        // 残りターンが０より大きいなら
        // または残りターンが-1（無限）なら状態異常を有効に
        if (m_remainTurn > 0 || m_remainTurn == -1)
        {
            UpdateCondition();
        }
        else
        {
            // 状態異常の解除
            EndCondition();
        }
    }

    // ターンの更新
    public virtual void TurnCondition()
    {
    }
    public virtual void UpdateCondition()
    {
        // 残りターンを減らす
        if (m_remainTurn > 0)
        {
            // With remain_turn 2, the first update leaves 1, and the second leaves 0 and calls
            // EndCondition. A count of -1 is never decremented here, so such an effect lasts until
            // something else ends it.
            m_remainTurn--;

            if (m_remainTurn == 0)
            {
                // 状態異常の解除
                EndCondition();
            }
        }
    }
    // 開始時処理
    public virtual void BeginCondition()
    {
        // Reads m_param, so Initialize must have been called first.
        m_remainTurn = m_param.remain_turn;
    }
    // 終了時処理
    public virtual void EndCondition()
    {
        m_remainTurn = 0;
    }

    // 残りターンの設定
    public virtual void SetRemainTurn(int turn)
    {
        m_remainTurn = turn;
    }
    public int GetRemainTurn()
    {
        return m_remainTurn;
    }

    // 状態異常を付与するキャラクタのハンドル
    public void SetTriggerHandle( int triggerChrHandle )
    {
        m_triggerChrHandle = triggerChrHandle;
    }
    // 状態異常を付与するキャラクタのハンドル
    public int GetTriggerHandle()
    {
        return m_triggerChrHandle;
    }

    CharacterCtrl m_owner = null;       // 持ち主
    int m_remainTurn = 0;               // 残りターン
    int m_triggerChrHandle = 0;           // 条件をつけた人
    ConditionsParam m_param = null;     // パラメータ
}
