// 快打

public class SpEffect_CriticalAttack : SpEffectNode
{
	//
	// public
	//
	public SpEffect_CriticalAttack()
	{
	}
	
	//
	// private
	//
	private	static readonly string	NAME = "快打";
	
	/// <summary>
	/// Adds value_1 to the owner's critical rate at start, and EndSpEffect subtracts the same
	/// value_1, so a value of 10 gives +10 and then -10.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		SpeffectParam spEffectParam	= GetSpEffectParam();
		
		_AddValue( spEffectParam.value_1 );

		base.BeginSpEffect( triggerChr );
	}
	
	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}
	
	public override void EndSpEffect()
	{
		SpeffectParam spEffectParam	= GetSpEffectParam();
		
		// Negating the same parameter undoes the addition made in BeginSpEffect.
		_AddValue( spEffectParam.value_1 * -1 );

		base.EndSpEffect();
	}

	//
	//	private	method
	//
	private	void	_AddValue( int value )
	{
		// Shared by begin and end, so both touch only the critical rate.
		ChrActionProperties	prop		= GetOwner().GetActionProperties();
		
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_CRITICAL_RATE, value );
	}
}
