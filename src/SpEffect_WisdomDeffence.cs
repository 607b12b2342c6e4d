/// <summary>
/// Adds value_1 to the owner's magic defence rate when the effect begins and subtracts it when the
/// effect ends. Both changes go through _AddValue, so they cancel when value_1 is unchanged between
/// the two steps.
/// </summary>
public class SpEffect_WisdomDeffence : SpEffectNode
{
	public SpEffect_WisdomDeffence()
	{
	}

	private static readonly string NAME = "理守";

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		SpeffectParam param = GetSpEffectParam();
		_AddValue(param.value_1);
		base.BeginSpEffect(triggerChr);
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	public override void EndSpEffect()
	{
		SpeffectParam param = GetSpEffectParam();
		_AddValue(-param.value_1);
		base.EndSpEffect();
	}

	void _AddValue(int value)
	{
		ChrActionProperties actionProperties = GetOwner().GetActionProperties();
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, value);
	}
}
