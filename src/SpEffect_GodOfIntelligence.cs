// 識神

public class SpEffect_GodOfIntelligence : SpEffectNode
{
	//
	// public
	//
	public SpEffect_GodOfIntelligence()
	{
	}

	//
	// private
	//
	private	static readonly string	NAME = "識神";
	
	/// <summary>
	/// Adds value_1 to the magic power rate and value_2 to the magic defense rate.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		// カードからのパラメータ
		SpeffectParam spEffectParam	= GetSpEffectParam();
		
		_AddValue(
			spEffectParam.value_1,
			spEffectParam.value_2
		);

		base.BeginSpEffect( triggerChr );
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	/// <summary>
	/// Passes both values negated so the begin amounts cancel, for example +10 and +5 followed by
	/// -10 and -5.
	/// </summary>
	public override void EndSpEffect()
	{
		// カードからのパラメータ
		SpeffectParam spEffectParam	= GetSpEffectParam();

		_AddValue(
			spEffectParam.value_1 * -1,
			spEffectParam.value_2 * -1
		);

		base.EndSpEffect();
	}

	//
	//	private	method
	//
	private	void	_AddValue( int value1, int value2 )
	{
		// Shared by begin and end, so both always change the same two stats.
		ChrActionProperties	prop	= GetOwner().GetActionProperties();

		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, value1 );	// 魔法系攻撃力
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, value2 );		// 魔法系防御力
	}
}
