/*
 * Panel that requests the blindness condition on the triggering character; it returns false only
 * for a null character, and true otherwise.
 */
using UnityEngine;

/*
 * めくらましノード
 */
public class PanelNode_Fog : PanelNode
{
    public PanelNode_Fog()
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
        chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BLINDNESS, true);

        return true;
    }
}
