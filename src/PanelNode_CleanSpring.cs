/*
 * Spring panel that clears the triggering character's conditions through CleanCondition(false); it
 * returns false only when no character is given, and true otherwise.
 */
using UnityEngine;

/*
 * いやしの泉ノード
 */
public class PanelNode_CleanSpring : PanelNode
{
    public PanelNode_CleanSpring()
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

        // コンディションを解除
        ChrConditionCtrl chrConditionCtrl = triggerChr.GetActionCtrl().GetConditionCtrl();
        chrConditionCtrl.CleanCondition(false);

        return true;
    }
}
