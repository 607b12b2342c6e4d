/*
 * While active, the owner's physical and magic defence rates drop by value_1 and COMPLE_AVOID_RATE
 * rises by value_2. Any CHICKEN condition is removed and the swim model is shown. TurnCondition
 * records the owner's action type at the start of the turn. On the next UpdateCondition, any
 * action other than none, idle, move or a walk makes the owner push CHARM (female owner) or
 * BERSERKER (any other sex) onto every character within one cell. EndCondition reverses the stat
 * changes and hides the swim model.
 */
using UnityEngine;

public class ConditionNode_Swimwear : ConditionNode
{
	// Member
	//--------------------------------------------------
	CharacterDefine.CHR_ACTION_TYPE m_actionType;
	
	// Method
	//--------------------------------------------------
	public ConditionNode_Swimwear()
	{
	}
	
	// 状態異常にかかった
	public override void BeginCondition()
	{
		// チキン分減らす
		ChrActionProperties Property = GetOwner().GetActionProperties();
		ConditionsParam Param = GetConditionsParam();
		
		// value_1 is taken from both defence rates and value_2 is added to avoid rate;
		// EndCondition applies the opposite signs, so both values must stay unchanged until then.
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, -Param.value_1 );
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, -Param.value_1 );
		
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_COMPLE_AVOID_RATE, Param.value_2 );
		
		base.BeginCondition();
		
		// 合体蘇生の間合い状態異常は解除
		CharacterActionCtrl ActionCtrl = GetOwner().GetActionCtrl();
		// CHICKEN is removed only after base.BeginCondition has run, and only when the owner has
		// an action controller.
		if ( ActionCtrl != null )
		{
			if ( ActionCtrl.GetConditionCtrl().IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN) == true )
			{
				ActionCtrl.GetConditionCtrl().RemoveCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN );
			}
		}
		
		GetOwner().GetModelCtrl().ToggleSwim( true );
	}
	
	// ターン開始
	public override void TurnCondition()
	{
		CharacterActionCtrl ActionCtrl = GetOwner().GetActionCtrl();
		if ( ActionCtrl != null )
		{
			// Captured here so that UpdateCondition can judge the action taken this turn; if the
			// owner has no action controller, the previous value is kept.
			m_actionType = ActionCtrl.GetStateCtrl().GetActionType();
		}
	}
	
	// ターン更新
	public override void UpdateCondition()
	{
		// All walk directions, idle, move and none are exempt; any other action type, such as an
		// attack, spreads the condition around the owner.
		switch ( m_actionType )
		{
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE:
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK:
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_IDLE:
		case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_MOVE:
			// 何もしない
			break;
			
		default:
			_OnConditionAround();
			break;
		}
		
		// Resetting to NONE means a later update without a fresh TurnCondition spreads nothing.
		m_actionType = CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_NONE;
		base.UpdateCondition();
	}
	
	// 状態異常が解除された
	public override void EndCondition()
	{
		// チキン状態を戻す
		ChrActionProperties Property = GetOwner().GetActionProperties();
		ConditionsParam Param = GetConditionsParam();
		
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, Param.value_1 );
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, Param.value_1 );
		
		Property.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_COMPLE_AVOID_RATE, -Param.value_2 );
		
		base.EndCondition();
		
		// The swim model is hidden only after the stats are restored and the base has ended the
		// condition.
		GetOwner().GetModelCtrl().ToggleSwim( false );
	}
	
	// 般若の面範囲内に出る処理
	private void _OnConditionAround()
	{
		CharacterManager ChrMng = GameManager.GetInstance().GetCharacterManager();
		int[] MyPos = GetOwner().GetMapPosition();
		ConditionDefine.CONDITION_TYPE conditionType = ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_NONE;
		// Only a female owner spreads CHARM; every other sex value spreads BERSERKER.
		if ( GetOwner().GetSex() == CharacterDefine.SEX_TYPE.SEX_TYPE_FEMALE )
		{
			conditionType = ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHARM;
		}
		else
		{
			conditionType = ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER;
		}
		
		foreach ( CharacterCtrl Chr in ChrMng.GetChrList() )	// MAP全対象から判定
		{
			int[] TargetPos = Chr.GetMapPosition();
			// A target counts when both axes differ by at most 1, which gives a 3×3 area. Example:
			// an owner at (4,7) reaches a target at (5,6) but not one at (6,7). The owner's own
			// cell also matches if the owner is in the list.
			if ( MyPos[0] >= (TargetPos[0]-1) && MyPos[0] <= (TargetPos[0]+1) &&
				 MyPos[1] >= (TargetPos[1]-1) && MyPos[1] <= (TargetPos[1]+1) )  //X:-1～+1 Y:-1～+1 で３セル×３セル
			{
				CharacterActionCtrl TargetActionCtrl = Chr.GetActionCtrl();
				if ( TargetActionCtrl != null )
				{
					TargetActionCtrl.GetConditionCtrl().RequestCondition( conditionType, 100, GetOwner().GetChrHandle(), true );
				}
			}
		}
	}
}
