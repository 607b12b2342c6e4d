/// <summary>
/// Raises the owner's magic power rate by value_1 in Begin, and End subtracts it again.
/// </summary>
public class SpEffect_MagicSquare : SpEffectNode
{
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterCtrl owner = GetOwner();
        ChrActionProperties actionProperties = owner.GetActionProperties();

        SpeffectParam param = GetSpEffectParam();

        int value1 = param.value_1;

        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, value1);

        base.BeginSpEffect(triggerChr);
    }

    public override void UpdateSpEffect()
    {
        base.UpdateSpEffect();
    }

    public override void EndSpEffect()
    {
        CharacterCtrl owner = GetOwner();
        ChrActionProperties actionProperties = owner.GetActionProperties();

        SpeffectParam param = GetSpEffectParam();

        // This is negated so that End cancels Begin; for example, value_1 of 15 adds +15 and then
        // -15.
        int value1 = param.value_1 * -1;

        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, value1);

        base.EndSpEffect();
    }
}
