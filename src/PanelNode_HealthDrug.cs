/*
 * Panel that requests the attack power up 2 condition on the triggering character if it has a
 * condition controller; it returns false only for a null character.
 */
using UnityEngine;

/*
 * 元気ノード
 */
public class PanelNode_HealthDrug : PanelNode
{
    public PanelNode_HealthDrug()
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
			chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_ATTACK_POWER_UP_2, true);
		}

        return true;
    }
}
