/*
 * Lowers only the owner's magic defence rate while the condition is active, leaving physical
 * defence as it was. BeginCondition subtracts value_1 and EndCondition adds value_1 back.
 */
using UnityEngine;

public class ConditionNode_MagicDefPowerDown : ConditionNode
{
	// Method
	//--------------------------------------------------
	public ConditionNode_MagicDefPowerDown()
	{
	}
	
	// 状態異常にかかった
	public override void BeginCondition()
	{
		ChrActionProperties Property = GetOwner().GetActionProperties();
		ConditionsParam Param = GetConditionsParam();
		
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
		
		// Restores the magic defence rate using value_1 as read now, so it must match the amount
		// subtracted at the start.
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, Param.value_1 );
		
		base.EndCondition();
	}
	
}
