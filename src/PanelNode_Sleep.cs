/*
 * Panel that requests the sleep condition on the triggering character when it has a condition
 * controller; it returns false only for a null character.
 */
using UnityEngine;

/*
 * 眠りノード
 */
public class PanelNode_Sleep : PanelNode
{
    public PanelNode_Sleep()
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
			chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP, true);
		}

        return true;
    }
}
