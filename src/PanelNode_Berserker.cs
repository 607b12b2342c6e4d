/*
 * Panel that requests the berserker condition on the triggering character through its condition
 * controller, returning false only when no character is given.
 */
using UnityEngine;

/*
 * 狂人遭遇ノード
 */
public class PanelNode_Berserker : PanelNode
{
    public PanelNode_Berserker()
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
        chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER, true);

        return true;
    }
}
