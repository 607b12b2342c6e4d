/// <summary>
/// Raises physics power rate by value_1 while active, and End reverses it.
/// </summary>
public class SpEffect_MartialAttack : SpEffectNode
{
    private static readonly string NAME = "武撃";
    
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
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();;
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, value);
    }
}
