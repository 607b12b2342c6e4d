/*
 * Panel that requests both the big attack power up and the big defence power up conditions on the
 * triggering character when it has a condition controller; it returns false only for a null
 * character.
 */
using UnityEngine;

/*
 * キラキラノード
 */
public class PanelNode_KiraKira : PanelNode
{
    public PanelNode_KiraKira()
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
			chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_ATTACK_POWER_UP, true);
			chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_DEF_POWER_UP, true);
		}

        return true;
    }
}
