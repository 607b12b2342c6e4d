/*
 * Gives the owner a power-up that scales with the number of characters in the character manager's
 * list. At each turn start, TurnCondition recomputes the bonus from the current count.
 * UpdateCondition clears the bonus on the update where one turn remains, and EndCondition clears
 * it again. Clearing and recomputing both cancel the property's full current value, so any other
 * contribution to MULTI_CHR_POWERUP is removed as well.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConditionNode_MultiChrPowerUp : ConditionNode
{
	// Method
	//--------------------------------------------------
	public ConditionNode_MultiChrPowerUp()
	{
	}
	
	// ターン開始
	public override void TurnCondition()
	{
		_UpdatePowerUpValue();
		
		base.TurnCondition();
		
		return;
	}
	
	// 状態異常更新
	public override void UpdateCondition()
	{
		// At one remaining turn the bonus is cleared before base.UpdateCondition runs, so the
		// owner does not keep the bonus during that last update.
		if ( GetRemainTurn() == 1 )
		{
			// 最後（状態異常解除）の更新は外す
			ChrActionProperties Property = GetOwner().GetActionProperties();
			int SubValue = Property.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MULTI_CHR_POWERUP );
			Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MULTI_CHR_POWERUP, -1*SubValue );
		}
		
		base.UpdateCondition();
		
		return;
	}
	
	// 状態異常が解除された
	public override void EndCondition()
	{
		// 付加効果を削除
		ChrActionProperties Property = GetOwner().GetActionProperties();
		int SubValue = Property.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MULTI_CHR_POWERUP );
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MULTI_CHR_POWERUP, -1*SubValue );
		
		base.EndCondition();
		
		return;
	}
	
	
	// 上昇値更新
	private void _UpdatePowerUpValue()
	{
		CharacterManager Mng = GameManager.GetInstance().GetCharacterManager();
		ChrActionProperties Property = GetOwner().GetActionProperties();
		ConditionsParam Param = GetConditionsParam();
		
		List<CharacterCtrl> ChrList = Mng.GetChrList();
		int ChrCount = ChrList.Count;

		// Example: 5 characters with value_1 = 3 gives UpValue = 15. The two AddValue calls below
		// first cancel the current total with its negation and then add 15.
		int UpValue = ChrCount * Param.value_1;
		int OldValue = Property.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MULTI_CHR_POWERUP );
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MULTI_CHR_POWERUP, -1*OldValue ); // 一度古い値を削除
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MULTI_CHR_POWERUP, UpValue );
		
		return;
	}
	
}
