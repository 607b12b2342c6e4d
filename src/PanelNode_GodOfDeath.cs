/*
 * Panel that requests the god-of-death condition on the triggering character, skipping the request
 * when the character has no condition controller; it returns false only for a null character.
 */
using UnityEngine;

/*
 * 死神ノード
 */
public class PanelNode_GodOfDeath : PanelNode
{
    public PanelNode_GodOfDeath()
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
			chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_GOD_OF_DEATH, true);
		}

        return true;
    }
}
