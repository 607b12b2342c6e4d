/// <summary>
/// Adds no behaviour of its own: Begin, Update and End each only forward to the base node.
/// </summary>
public class SpEffect_KingOfKings : SpEffectNode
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
        base.EndSpEffect();
    }
}
