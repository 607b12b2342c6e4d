/*
 * Raises both defence rates by value_1 for the effect's duration and takes the same amount away
 * when it ends.
 */
using UnityEngine;

public class ConditionNode_BigDefPowerUp : ConditionNode
{
    //------------------------
    // publicメソッド
    //------------------------

    // 開始時処理
    public override void BeginCondition()
    {
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();
        ConditionsParam param = GetConditionsParam();
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, param.value_1);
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
        // The negated value_1 cancels the earlier addition because both sides read it from the
        // same parameter object.
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, -param.value_1);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE,-param.value_1);
        base.EndCondition();
    }
}
