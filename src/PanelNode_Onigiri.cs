/*
 * Panel that heals the triggering character by value_1 percent of its max HP, capped at max HP.
 */
using UnityEngine;

/*
 * おにぎりパネル
 */
public class PanelNode_Onigiri : PanelNode
{
    public PanelNode_Onigiri()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        if (triggerChr == null)
        {
            return false;
        }

        ChrStatus chrStatus = triggerChr.GetStatus();

        PanelParam panelParam = GetParam();
        int recoveryRate = panelParam.value_1;

        // E.g. max 33, HP 10, rate 10: 10 + 3.3 = 13.3, which is truncated to 13.
        chrStatus.SetHpValue(Mathf.Min (chrStatus.GetMaxHpValue(), (int)(chrStatus.GetHpValue() + chrStatus.GetMaxHpValue() * recoveryRate * 0.01f)));

        return true;
    }
}
