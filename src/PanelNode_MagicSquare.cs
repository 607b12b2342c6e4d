/*
 * Panel that generates three SP effects on the triggering character, power up, damage down and
 * defence up, in that order, then returns false.
 */
using UnityEngine;

/*
 * 魔方陣パネル
 */
public class PanelNode_MagicSquare : PanelNode
{
    public PanelNode_MagicSquare()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        ChrSpEffectCtrl chrSpEffectCtrl = triggerChr.GetSpEffectCtrl();
        chrSpEffectCtrl.GenerateSpEffect(SpEffectDefine.Constants.SP_EFFECT_ID_POWER_UP);
        chrSpEffectCtrl.GenerateSpEffect(SpEffectDefine.Constants.SP_EFFECT_ID_DMG_DOWN);
        chrSpEffectCtrl.GenerateSpEffect(SpEffectDefine.Constants.SP_EFFECT_ID_DEF_UP);

        return false;
    }
}
