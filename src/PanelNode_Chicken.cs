/*
 * Panel that requests the chicken condition on the triggering character's condition controller,
 * returning false only when no character is passed in.
 */
using UnityEngine;

/*
 * 臆病ノード
 */
public class PanelNode_Chicken : PanelNode
{
    public PanelNode_Chicken()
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
        chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN, true);

        return true;
    }
}
