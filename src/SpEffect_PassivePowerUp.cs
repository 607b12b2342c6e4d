/// <summary>
/// Raises the owner's passive physics and passive magic power rates by value_1 in Begin, and End
/// lowers both by value_1 again. Update only forwards to the base.
/// </summary>
public class SpEffect_PassivePowerUp : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_PassivePowerUp()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterCtrl owner = GetOwner();
        ChrActionProperties actionProperties = owner.GetActionProperties();

        SpeffectParam param = GetSpEffectParam();

        // The same value feeds both rates, so value_1 of 10 adds 10 to each.
        int value = param.value_1;

        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PASSIVE_PHYSICS_POWER_RATE, value);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PASSIVE_MAGIC_POWER_RATE, value);

        base.BeginSpEffect(triggerChr);
    }

    //--------------------------------------------------------------//
    public override void UpdateSpEffect()
    {
        //親
        base.UpdateSpEffect();

    }
    //--------------------------------------------------------------//
    public override void EndSpEffect()
    {
        CharacterCtrl owner = GetOwner();
        ChrActionProperties actionProperties = owner.GetActionProperties();

        SpeffectParam param = GetSpEffectParam();

        // Negated so End cancels Begin. The param is read again here, so both must see the same
        // value_1 for the rates to return to where they started.
        int value = (param.value_1) * -1;

        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PASSIVE_PHYSICS_POWER_RATE, value);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PASSIVE_MAGIC_POWER_RATE, value);

        base.EndSpEffect();
    }
};
