/// <summary>
/// Lowers both the physical and magic power rates by value_1, and both the physical and magic
/// defence rates by value_2, when the effect begins. When it ends, it adds the same amounts back.
/// The signs are reversed from the buff effects: begin negates the parameters and end adds them
/// unchanged.
/// </summary>
public class SpEffect_Swamp : SpEffectNode
{
	public SpEffect_Swamp()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		CharacterCtrl owner = GetOwner();
		ChrActionProperties actionProperties = owner.GetActionProperties();
		SpeffectParam spEffectParam = GetSpEffectParam();
		// With value_1 = 30 and value_2 = 20, both power rates get -30 and both defence rates get
		// -20. EndSpEffect then adds 30 and 20.
		int atkRate = spEffectParam.value_1 * -1;
		int defRate = spEffectParam.value_2 * -1;

		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, atkRate);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, atkRate);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, defRate);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, defRate);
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
		int atkRate = spEffectParam.value_1;
		int defRate = spEffectParam.value_2;
	
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, atkRate);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, atkRate);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, defRate);
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, defRate);

		base.EndSpEffect();
	}
}
