/// <summary>
/// Raises the owner's physics power rate by value_1 and physics defence rate by value_2 for as long
/// as the effect is active. End re-reads the param and subtracts the same two values, undoing
/// Begin.
/// </summary>
public class SpEffect_GodOfWar : SpEffectNode
{
    private const string NAME = "闘神";

    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        SpeffectParam param = GetSpEffectParam();
        _AddValue(param.value_1, param.value_2);
        base.BeginSpEffect(triggerChr);
    }

    public override void UpdateSpEffect()
    {
        base.UpdateSpEffect();
    }

    public override void EndSpEffect()
    {
        SpeffectParam param = GetSpEffectParam();
        _AddValue(-param.value_1, -param.value_2);
        base.EndSpEffect();
    }

    /// <summary>
    /// Begin and End both go through this helper, so they always touch the same pair of value
    /// types; End passes the values negated.
    /// </summary>
    private void _AddValue(int value1, int value2)
    {
        ChrActionProperties actionProperties = GetOwner().GetActionProperties(); ;
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, value1);
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, value2);
    }
}
