/// <summary>
/// Raises physics defence rate by value_1 while active, and End reverses it.
/// </summary>
public class SpEffect_MartialDeffence : SpEffectNode
{
    private static readonly string NAME = "堅牢";

    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        _AddValue(GetSpEffectParam().value_1);
        base.BeginSpEffect(triggerChr);
    }

    public override void UpdateSpEffect()
    {
        base.UpdateSpEffect();
    }

    public override void EndSpEffect()
    {
        _AddValue(-GetSpEffectParam().value_1);
        base.EndSpEffect();
    }

    private void _AddValue(int value)
    {
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, value);
    }
}
