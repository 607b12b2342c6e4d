/// <summary>
/// Begin and Update only forward to the base. End lowers the owner's passive physics and passive
/// magic power rates by value_1.
/// </summary>
public class SpEffect_KarmaAddValue : SpEffectNode
{
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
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

        // The param is read when End runs, so a value_1 of 20 lowers both passive rates by 20.
        int value = (param.value_1) * -1;

        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PASSIVE_PHYSICS_POWER_RATE, value);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PASSIVE_MAGIC_POWER_RATE, value);

        base.EndSpEffect();
    }
}
