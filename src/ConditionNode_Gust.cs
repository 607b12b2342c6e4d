/*
 * Begin, update and end each only call the ConditionNode base; this class applies no stat change
 * or turn effect itself.
 */
using UnityEngine;

public class ConditionNode_Gust : ConditionNode
{
	// Method
	//--------------------------------------------------
	public ConditionNode_Gust()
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
