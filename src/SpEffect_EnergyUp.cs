// 増精

public class SpEffect_EnergyUp : SpEffectNode
{
	//
	// public
	//
	public SpEffect_EnergyUp()
	{
	}

	//
	// private
	//
	private	static readonly string	NAME = "増精";
	
	/// <summary>
	/// Adds value_1 to the owner's fixed HP value, and EndSpEffect subtracts it again.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		_AddValue( GetSpEffectParam().value_1 );
		
		base.BeginSpEffect( triggerChr );
	}
	
	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}
	
	public override void EndSpEffect()
	{
		// Negating value_1 undoes the begin amount, for example +50 followed by -50.
		_AddValue( -1 * GetSpEffectParam().value_1 );
		
		base.EndSpEffect();
	}

	//
	//	private	method
	//
	private	void	_AddValue( int value )
	{
		// The only stat this effect touches is the fixed HP value.
		ChrActionProperties	prop		= GetOwner().GetActionProperties();
		
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_HP_FIX, value );
	}
}
