/*
 * Raises the owner's physical and magic defence rates by value_1 from the conditions param while
 * active. BeginCondition adds value_1 to both rates, and EndCondition adds its negation. The two
 * calls cancel only when value_1 is the same at both times, for example +20 then -20.
 */
using UnityEngine;

public class ConditionNode_DefPowerUp : ConditionNode
{
	// Method
	//--------------------------------------------------
	public ConditionNode_DefPowerUp()
	{
	}
	
	// 状態異常にかかった
	public override void BeginCondition()
	{
		ChrActionProperties Property = GetOwner().GetActionProperties();
		ConditionsParam Param = GetConditionsParam();
		
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, Param.value_1 );
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, Param.value_1 );
		
		base.BeginCondition();
	}
	
	// ターン更新
	public override void UpdateCondition()
	{
		base.UpdateCondition();
	}
	
	// 状態異常が解除された
	public override void EndCondition()
	{
		ChrActionProperties Property = GetOwner().GetActionProperties();
		ConditionsParam Param = GetConditionsParam();
		
		// Subtracts what BeginCondition added, so the rates end where they started before the
		// condition began.
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, -Param.value_1 );
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, -Param.value_1 );
		
		base.EndCondition();
	}
	
}
