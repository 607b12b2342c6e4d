/*
 * Adds value_1 to the owner's complete avoid rate for the duration and subtracts it on end; for
 * example, value_1 of 50 raises the rate by 50 and later lowers it by 50.
 */
using UnityEngine;

public class ConditionNode_CompleAvoid : ConditionNode
{
    //------------------------
    // publicメソッド
    //------------------------

    // 開始時処理
    public override void BeginCondition()
    {
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();
        ConditionsParam param = GetConditionsParam();
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_COMPLE_AVOID_RATE, param.value_1);
        base.BeginCondition();
    }
    // 更新
    public override void UpdateCondition()
    {
        base.UpdateCondition();
    }
    // 終了時処理
    public override void EndCondition()
    {
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();
        ConditionsParam param = GetConditionsParam();
        // Uses the same parameter object as BeginCondition, so the amount removed matches the
        // amount added.
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_COMPLE_AVOID_RATE, -param.value_1);
        base.EndCondition();
    }
}
