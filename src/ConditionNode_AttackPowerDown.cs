/*
 * Lowers the owner's physical and magic power rates by value_1 while active and adds the same
 * amount back when it ends, so a begin and end pair leaves both rates unchanged.
 */
using UnityEngine;

public class ConditionNode_AttackPowerDown : ConditionNode
{
    //------------------------
    // publicメソッド
    //------------------------

    // 開始時処理
    public override void BeginCondition()
    {
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();
        ConditionsParam param = GetConditionsParam();
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, -param.value_1);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE,-param.value_1);
        // Runs after the stat change so the turn count is loaded from remain_turn; when that count
        // expires, the base class calls the restoring EndCondition.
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
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, param.value_1);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE,param.value_1);
        base.EndCondition();
    }
}
