/*
 * Panel that requests the attack power down and defence power down conditions on the triggering
 * character when it has a condition controller; it returns false only for a null character.
 */
using UnityEngine;

/*
 * 毒ノード
 */
public class PanelNode_PoisonDrug : PanelNode
{
    public PanelNode_PoisonDrug()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        // 引数チェック
        if (triggerChr == null)
        {
            return false;
        }

        // コンディションを付与
		ChrConditionCtrl chrConditionCtrl = triggerChr.GetActionCtrl().GetConditionCtrl();
		if (chrConditionCtrl != null)
		{
			chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_ATTACK_POWER_DOWN, true);
			chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_DEF_POWER_DOWN, true);
		}

        return true;
    }
}
