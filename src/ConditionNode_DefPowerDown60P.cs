/*
 * Lowers the owner's physical and magic defence rates by value_1 from the conditions param for the
 * life of the condition. BeginCondition applies the negative amount to both rates before the base
 * call, and EndCondition reverses it. The class itself fixes no amount.
 */
using UnityEngine;

public class ConditionNode_DefPowerDown60P : ConditionNode
{
	// Method
	//--------------------------------------------------
	public ConditionNode_DefPowerDown60P()
	{
	}
	
	// 状態異常にかかった
	public override void BeginCondition()
	{
		ChrActionProperties Property = GetOwner().GetActionProperties();
		ConditionsParam Param = GetConditionsParam();
		
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, -Param.value_1 );
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, -Param.value_1 );
		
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
		
		// Restores both rates with value_1 as read now, so value_1 must not change while the
		// condition is active.
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, Param.value_1 );
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, Param.value_1 );
		
		base.EndCondition();
	}
	
}
