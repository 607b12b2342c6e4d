/// <summary>
/// Lowers the owner's magic power rate by value_1 and magic defence rate by value_2 while active.
/// End adds both back.
/// </summary>
public class SpEffect_MagicPowerDown : SpEffectNode
{
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterCtrl owner = GetOwner();
        ChrActionProperties actionProperties = owner.GetActionProperties();

        SpeffectParam param = GetSpEffectParam();

        int value1 = param.value_1 * -1;
        int value2 = param.value_2 * -1;

        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, value1);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, value2);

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

        // End reads the param again, so the restore balances Begin only while GetSpEffectParam
        // returns the same values. With value_1 of 10, Begin adds -10 and End adds 10.
        int value1 = param.value_1;
        int value2 = param.value_2;

        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, value1);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, value2);
        base.EndSpEffect();
    }
}
