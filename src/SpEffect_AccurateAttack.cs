/*
 * Raises the owner's hit correction by value_1 when the effect begins and subtracts value_1 when
 * it ends, reading the parameters again at that point.
 */
using UnityEngine;

public class SpEffect_AccurateAttack : SpEffectNode
{
	private static readonly string				NAME = "的撃";
	
	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		_AddValue( GetSpEffectParam().value_1 );

		base.BeginSpEffect(triggerChr);
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	public override void EndSpEffect()
	{
		_AddValue( -GetSpEffectParam().value_1 );
		
		base.EndSpEffect ();
	}

	private void _AddValue(int value)
	{
		ChrActionProperties actProp = GetOwner().GetActionProperties();
		actProp.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_HIT_FIX, value);	
	}
}
