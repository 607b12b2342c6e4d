/// <summary>
/// Every step only passes through to the base SpEffectNode, so this effect adds no behaviour of its
/// own.
/// </summary>
public class SpEffect_SpRecovery : SpEffectNode
{
	public SpEffect_SpRecovery()
	{
	}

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
