using UnityEngine;

public class ConditionNode_Sleep : ConditionNode
{
	// Method
	//--------------------------------------------------
	public ConditionNode_Sleep()
	{
	}
	
	// 状態異常にかかった
	public override void BeginCondition()
	{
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
		base.EndCondition();
	}
	
}
