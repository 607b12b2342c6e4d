/*
 * Panel that requests the poison condition on the triggering character when it has a condition
 * controller; it returns false only for a null character.
 */
using UnityEngine;

/*
 * 毒ノード
 */
public class PanelNode_Poison : PanelNode
{
    public PanelNode_Poison()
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
			chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_POISON, true);
		}

        return true;
    }
}
