/*
 * Sets the owner's HP to value_1 percent of its current HP, rounded to the nearest integer. For
 * example, 150 HP with value_1 of 30 becomes 45. End restores nothing.
 */
using UnityEngine;

public class SpEffect_HpDown : SpEffectNode
{
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        SpeffectParam param = GetSpEffectParam();

        CharacterCtrl owner = GetOwner();
        ChrStatus status = owner.GetStatus();

        int value = param.value_1;

        status.SetHpValue(Mathf.RoundToInt(status.GetHpValue() * (value * 0.01f)));

        base.BeginSpEffect(triggerChr);
    }

    public override void UpdateSpEffect()
    {
        base.UpdateSpEffect();
    }

    public override void EndSpEffect()
    {
        base.EndSpEffect();
    }
}
