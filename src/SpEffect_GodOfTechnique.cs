// 巧神

public class SpEffect_GodOfTechnique : SpEffectNode
{
	//
	// public
	//
	public SpEffect_GodOfTechnique()
	{
	}
	
	//
	// private
	//
	private	const string	NAME = "巧神";
	
	/// <summary>
	/// Adds value_1 to the fixed avoid value, value_2 to the fixed hit value and value_3 to the
	/// critical rate.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		// カードからのパラメータ
		SpeffectParam spEffectParam	= GetSpEffectParam();
		
		_AddValue(
			spEffectParam.value_1,
			spEffectParam.value_2,
			spEffectParam.value_3
		);
		
		base.BeginSpEffect( triggerChr );
	}
	
	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}
	
	/// <summary>
	/// Passes all three values negated so the begin amounts cancel, for example +5, +3 and +2
	/// followed by -5, -3 and -2.
	/// </summary>
	public override void EndSpEffect()
	{
		// カードからのパラメータ
		SpeffectParam	spEffectParam	= GetSpEffectParam();
		
		_AddValue(
			spEffectParam.value_1 * -1,
			spEffectParam.value_2 * -1,
			spEffectParam.value_3 * -1
		);

		base.EndSpEffect();
	}
	
	//
	//	private	method
	//
	private	void	_AddValue( int value1, int value2, int value3 )
	{
		// Shared by begin and end, so both change the same three stats in the same order.
		ChrActionProperties	prop	= GetOwner().GetActionProperties();

		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_AVOID_FIX, value1 );		// 回避固定値
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_HIT_FIX, value2 );			// 命中固定値
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_CRITICAL_RATE, value3 );	// クリティカル
	}
}
