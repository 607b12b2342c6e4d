/*
 * Lowers the owner's power according to how many characters have left the character manager's list
 * since the condition began. BeginCondition records the starting count. Each TurnCondition
 * recomputes the penalty from the drop in count. The penalty is cleared at one remaining turn, at
 * a non-positive remaining turn other than -1, and at EndCondition. Each recompute or clear
 * cancels the full current SUB_CHR_POWERDOWN value, including any contribution from elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConditionNode_SubChrPowerDown : ConditionNode
{
	/// <summary>
	/// Holds -1 until BeginCondition records the character count, so BeginCondition must run before
	/// the first TurnCondition.
	/// </summary>
	private int m_initChrCount = -1;
	
	// Method
	//--------------------------------------------------
	public ConditionNode_SubChrPowerDown()
	{
	}
	
	// 状態異常開始
	public override void BeginCondition()
	{
		CharacterManager Mng = GameManager.GetInstance().GetCharacterManager();
		List<CharacterCtrl> ChrList = Mng.GetChrList();
		m_initChrCount = ChrList.Count;  // 始めのキャラ数を取る
		
		base.BeginCondition();
	}
	
	// ターン開始
	public override void TurnCondition()
	{
		_UpdatePowerDownValue();
		
		base.TurnCondition();
		
		return;
	}
	
	// 状態異常更新
	public override void UpdateCondition()
	{
		// With one turn left the penalty is cleared before the base update, so the final update
		// runs without it.
		if ( GetRemainTurn() == 1 )
		{
			// 最後（状態異常解除）の更新は外す
			ChrActionProperties Property = GetOwner().GetActionProperties();
			int SubValue = Property.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN );
			Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN, -1*SubValue );
		}
		
		base.UpdateCondition();
		
		return;
	}
	
	// 状態異常が解除された
	public override void EndCondition()
	{
		// 付加効果を削除
		ChrActionProperties Property = GetOwner().GetActionProperties();
		int SubValue = Property.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN );
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN, -1*SubValue );
		
		base.EndCondition();
		
		return;
	}
	
	
	// 低下値更新
	private void _UpdatePowerDownValue()
	{
		// 更新ターンではない場合、パラメーターを戻す
		if ( GetRemainTurn() > 0 || GetRemainTurn() == -1 )
		{
			CharacterManager Mng = GameManager.GetInstance().GetCharacterManager();
			ChrActionProperties Property = GetOwner().GetActionProperties();
			ConditionsParam Param = GetConditionsParam();
			
			List<CharacterCtrl> ChrList = Mng.GetChrList();
			// Example: the count starts at 8 and is now 5, and value_1 is 4, so ChrCount is 3 and
			// DownValue is 12. If characters were added instead, ChrCount and the penalty go
			// negative.
			int ChrCount = m_initChrCount - ChrList.Count;
	
			int DownValue = ChrCount * Param.value_1;
			int OldValue = Property.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN );
			Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN, -1*OldValue ); // 一度古い値を削除
			Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN, DownValue );
		}
		else
		{
			// Reached when the remaining turn is 0 or a negative other than -1; the penalty is
			// cancelled and no new value is added.
			ChrActionProperties Property = GetOwner().GetActionProperties();
			int OldValue = Property.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN );
			Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN, -1*OldValue ); // 一度古い値を削除
		}
		
		return;
	}
	
}
