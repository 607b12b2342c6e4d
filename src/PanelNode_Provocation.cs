/*
 * Panel that requests the provocation condition on the triggering character's condition
 * controller; it returns false only when no character is passed in.
 */
using UnityEngine;

/*
 * 挑発ノード
 */
public class PanelNode_Provocation : PanelNode
{
    public PanelNode_Provocation()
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
        chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_PROVOCATION, true);

        return true;
    }
}
