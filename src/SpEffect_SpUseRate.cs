/// <summary>
/// Adds value_1 to the owner's SP use rate when the effect begins and adds its negation when it
/// ends. The rate returns to its earlier level only if value_1 is unchanged between the two steps.
/// </summary>
public class SpEffect_SpUseRate : SpEffectNode
{
	public SpEffect_SpUseRate()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		CharacterCtrl owner = GetOwner();
		ChrActionProperties actionProperties = owner.GetActionProperties();
		SpeffectParam spEffectParam = GetSpEffectParam();
		int value = spEffectParam.value_1;

		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_USE_SP_RATE, value);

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
		SpeffectParam spEffectParam = GetSpEffectParam();
		// With value_1 = -10, BeginSpEffect adds -10 and this step adds 10.
		int value = spEffectParam.value_1 * -1;

		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_USE_SP_RATE, value);

		base.EndSpEffect();
	}
}
