/*
 * Panel that generates the low power up SP effect on the triggering character's SP effect
 * controller; it returns false only for a null character.
 */
using UnityEngine;

/*
 * 逆境克服ノード
 */
public class PanelNode_PowerUp : PanelNode
{
    public PanelNode_PowerUp()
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

        // SPエフェクトを付与
        ChrSpEffectCtrl chrSpEffectCtrl = triggerChr.GetSpEffectCtrl();
        chrSpEffectCtrl.GenerateSpEffect(SpEffectDefine.Constants.SP_EFFECT_ID_POWER_UP_LOW);

        return true;
    }
}
