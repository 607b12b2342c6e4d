/*
 * Calls CancelCant on the owner's state controller and then gains power and defence. Physical and
 * magic power rates rise by value_1, and physical and magic defence rates rise by value_2.
 * EndCondition subtracts both amounts again, so a full begin and end pair leaves all four rates
 * where they started.
 */
using UnityEngine;

public class ConditionNode_Berserker : ConditionNode
{
    //------------------------
    // publicメソッド
    //------------------------

    // 開始時処理
    public override void BeginCondition()
    {
        CharacterCtrl owner = GetOwner();

        ChrActionProperties actionProperties = owner.GetActionProperties();

        // 撃たれたら解除される
        ChrStateCtrl stateCtrl = owner.GetActionCtrl().GetStateCtrl();
        // The state controller can be absent, in which case only the stat changes are applied.
        if (stateCtrl != null)
        {
            stateCtrl.CancelCant();
        }

        ConditionsParam param = GetConditionsParam();
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, param.value_1);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, param.value_1);

        // value_2 is applied to defence independently of value_1, so the two can differ in size or
        // sign.
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, param.value_2);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, param.value_2);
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
        CharacterCtrl owner = GetOwner();

        ChrActionProperties actionProperties = owner.GetActionProperties();

        ConditionsParam param = GetConditionsParam();
        // Mirrors both additions from BeginCondition; CancelCant has no counterpart here.
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, -param.value_1);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, -param.value_1);

        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, -param.value_2);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, -param.value_2);
        base.EndCondition();
    }
}
