/*
 * Starts a sub-state of the owning AI and runs its thinking once straight away. ActionBegin takes
 * the sub-state name from the first value, has the AI build the sub-state, then fetches it back
 * and lets it think. IsEnd then reports whether that first pass already finished it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CharacterDefine;
////////////////////////////////////////////////////////////////////
/// <summary> サブステート開始 </summary>
////////////////////////////////////////////////////////////////////
public class StateAction_BeginSubState : StateAction
{
    // 完了したか？
    private bool m_isEnd = false;
    /////////////////////////////////////////////////////////////////////
    /// <summary> コンストラクタ </summary>
    /////////////////////////////////////////////////////////////////////
    public StateAction_BeginSubState()
    {
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary> 開始時アクション </summary>
    /////////////////////////////////////////////////////////////////////
    public override void ActionBegin(List<string> values)
    {
        ChrAI owner = GetAI();
        // With no values nothing is generated, and m_isEnd keeps whatever it held before.
        if (values.Count == 0)
        {
            return;
        }

        DebugLog.AILog("⇒ サブステート：" + DebugLog.GetSubStateName(values[0]) + "(ファイル:" + values[0] + ")");

        // AIステートの生成
        owner.GenerateSubState(values[0]);

        // サブステートの思考を実行する
        StateData subState = owner.GetSubState();
        // Reset before the check so that a missing sub-state counts as not finished.
        m_isEnd = false;
        if (subState != null)
        {
            subState.ThinkingState();

            // サブステートが終了したか？
            m_isEnd = subState.IsEnd();
        }
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary> 終了チェック </summary>
    /////////////////////////////////////////////////////////////////////
    public override bool IsEnd()
    {
        // Set only in ActionBegin, from the sub-state's own IsEnd after its first thinking pass.
        return this.m_isEnd;
    }
}
