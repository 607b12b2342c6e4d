/*
 * Panel that requests the charm condition on the triggering character; it returns true even when
 * no character is given.
 */
using UnityEngine;

/*
 * 誘惑ノード
 */
public class PanelNode_Charm : PanelNode
{
    public PanelNode_Charm()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        // 引数チェック
        if (triggerChr != null)
        {
            // コンディションを付与
            triggerChr.GetActionCtrl().GetConditionCtrl().RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHARM, true);
        }

        return true;
    }
}
