using UnityEngine;

/// <summary>
/// Weakens the owner while active. Defence rates drop by value_1, the complete avoid rate rises by
/// value_2, the light-wall lock is requested and passives are disabled. Any swimwear condition is
/// removed and the chicken toggle is switched on. EndCondition undoes each of these except the
/// swimwear removal, which is not restored.
/// </summary>
public class ConditionNode_Chicken : ConditionNode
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
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_COMPLE_AVOID_RATE,param.value_2);

        actionProperties.RequestLock(CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE); // 光の壁になれず

		// 特性無効
		GetOwner().DisablePassive();

        base.BeginCondition();

        // 水着だったら解除する
        CharacterActionCtrl actionCtrl = GetOwner().GetActionCtrl();
        // The action controller is null-checked before its condition controller is used; without
        // it the swimwear step is skipped and the rest still applies.
        if (actionCtrl != null
            && actionCtrl.GetConditionCtrl().IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SWIMWEAR))
        {
            actionCtrl.GetConditionCtrl().RemoveCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SWIMWEAR);
        }

        GetOwner().ToggleChicken( true );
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
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_COMPLE_AVOID_RATE,-param.value_2);

        // Each RequestLock in BeginCondition is matched by one RequestUnlock here, so the lock is
        // released once per effect.
        actionProperties.RequestUnlock(CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE); // 光の壁になれず

		GetOwner().EnablePassive();

        base.EndCondition();

        GetOwner().ToggleChicken(false);
    }
}
