/*
 * Kills the owner once the condition's remaining turns run out. Begin and End only defer to the
 * base; the work happens in UpdateCondition.
 */
using UnityEngine;

public class ConditionNode_GodOfDeath : ConditionNode
{
	// Method
	//--------------------------------------------------
	public ConditionNode_GodOfDeath()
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
		int RecoveryTurn = GetRemainTurn();
		// The remaining turn is read after base.UpdateCondition has run, and any value of zero or
		// below triggers the kill.
		if ( RecoveryTurn <= 0 )
		{
			CharacterCtrl Owner = GetOwner();
			ChrDeadActionCtrl ActionCtrl = Owner.GetActionCtrl().GetDeadActionCtrl();
			if ( ActionCtrl != null )
			{
				// Dead is called first and HP is set to 0 afterwards; neither happens if the owner
				// has no dead-action controller.
				ActionCtrl.Dead( Owner.GetChrHandle(), true );
				ChrStatus Status = Owner.GetStatus();
				Status.SetHpValue( 0 );
			}
		}
		
		return;
	}
	
	// 状態異常が解除された
	public override void EndCondition()
	{
		base.EndCondition();
	}
	
}
