/// <summary>
/// Adds value_1 to the owner's recovery power rate when the effect begins and adds its negation
/// when the effect ends. Both steps read value_1 again, so they cancel only if the parameter is
/// unchanged between them.
/// </summary>
public class SpEffect_RecoveryPowerUp : SpEffectNode
{
	public SpEffect_RecoveryPowerUp()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		CharacterCtrl owner = GetOwner();
		ChrActionProperties actionProperties = owner.GetActionProperties();
		SpeffectParam spEffectParam = GetSpEffectParam();
		int value = spEffectParam.value_1;

		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_RECOVERY_POWER_RATE, value);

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
		// With value_1 = 25, BeginSpEffect adds 25 and this step adds -25.
		int value = spEffectParam.value_1 * -1;

		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_RECOVERY_POWER_RATE, value);

		base.EndSpEffect();
	}
}
