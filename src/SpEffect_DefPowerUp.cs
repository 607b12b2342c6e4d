// ディフェンスパワーUPのスペシャル効果
public class SpEffect_DefPowerUp : SpEffectNode
{
	//
	// public
	//
	public SpEffect_DefPowerUp()
	{
	}

	/// <summary>
	/// Adds value_1 to both the physics and magic defense rates.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		CharacterCtrl	chr			= GetOwner();
		ChrActionProperties	prop		= chr.GetActionProperties();
		SpeffectParam spEffectParam	= GetSpEffectParam();

		// DEFパワーUP
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, spEffectParam.value_1 );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, spEffectParam.value_1 );

		base.BeginSpEffect( triggerChr );
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	/// <summary>
	/// Subtracts the same value_1 from both rates, so a value of 15 gives +15 on begin and -15 on
	/// end, a net change of 0 while the parameter is unchanged.
	/// </summary>
	public override void EndSpEffect()
	{
		CharacterCtrl	chr			= GetOwner();
		ChrActionProperties	prop		= chr.GetActionProperties();
		SpeffectParam spEffectParam	= GetSpEffectParam();
		
		// DEFパワーDOWN
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, -spEffectParam.value_1 );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, -spEffectParam.value_1 );

		base.EndSpEffect();
	}
}
