/*
 * Raises only the magic defence rate by value_1, leaving physical defence untouched. It subtracts
 * that amount again when the effect ends, so the rate returns to its earlier value after a full
 * begin and end pair.
 */
using UnityEngine;

public class ConditionNode_BigMagicDefPowerUp : ConditionNode
{
    //------------------------
    // publicメソッド
    //------------------------

    // 開始時処理
    public override void BeginCondition()
    {
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();
        ConditionsParam param = GetConditionsParam();
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE,param.value_1);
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
        // Reverses the single addition made in BeginCondition.
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE,-param.value_1);
        base.EndCondition();
    }
}
