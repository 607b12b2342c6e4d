/// <summary>
/// Lowers the owner's physics and magic power rates by value_1 in Begin, and End adds value_1 back
/// to both. Update only forwards to the base.
/// </summary>
public class SpEffect_PowerDown : SpEffectNode
{

    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_PowerDown()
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

        // Negated here so that a positive value_1 lowers the rates; value_1 of 10 adds -10 to
        // each.
        int value = param.value_1 * -1;

        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, value);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, value);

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

        // Not negated, so End exactly offsets Begin while value_1 is unchanged; value_1 of 10 adds
        // +10 here after -10 in Begin.
        int value = param.value_1;

        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, value);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, value);
        base.EndSpEffect();
    }
};
