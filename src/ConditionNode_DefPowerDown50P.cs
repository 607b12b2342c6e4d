/*
 * Lowers physical and magic defence rates by whatever value_1 holds, not a fixed amount, and
 * restores them by the same amount when the effect ends.
 */
using UnityEngine;

public class ConditionNode_DefPowerDown50P : ConditionNode
{
    //------------------------
    // publicメソッド
    //------------------------

    // 開始時処理
    public override void BeginCondition()
    {
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();
        ConditionsParam param = GetConditionsParam();
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, -param.value_1);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE,-param.value_1);
        // The base call after the stat change loads the remaining turns from the parameters, which
        // starts the countdown.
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
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, param.value_1);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE,param.value_1);
        base.EndCondition();
    }
}
