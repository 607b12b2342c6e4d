/// <summary>
/// Adds value_1 to the owner's magic power rate when the effect begins and subtracts it when the
/// effect ends. Both changes go through _AddValue, so they cancel when value_1 is unchanged.
/// </summary>
public class SpEffect_WisdomAttack : SpEffectNode
{
	public SpEffect_WisdomAttack()
	{
	}

	private static readonly string NAME = "知撃";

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

	void _AddValue(int value)
	{
		ChrActionProperties actionProperties = GetOwner().GetActionProperties();
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, value);
	}
}
