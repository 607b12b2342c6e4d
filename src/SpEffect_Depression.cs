/*
 * Applies the KUBOMI condition. BeginSpEffect lowers the physics and magic power rates by value_1
 * plus the KUBOMI card bonus, raises both damage subtraction rates by value_2 plus bonus, sets the
 * depression flag and requests the condition with a flag saying whether the previous action was a
 * movement. EndSpEffect recomputes the same amounts with the opposite signs, clears the flag and
 * removes the condition. GetConditionTypeList reports KUBOMI for this effect.
 */
using System.Collections.Generic;

// スペシャル能力処理：クボミ
public class SpEffect_Depression : SpEffectNode
{
	//
	// public
	//
	public SpEffect_Depression()
	{
	}

	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		BattleStateManager mgr = GameManager.GetInstance().GetBattleStateManager();
		CharacterCtrl	chr					= GetOwner();
		ChrActionProperties	prop		= chr.GetActionProperties();
		ChrConditionCtrl	conditionCtrl	= chr.GetActionCtrl().GetConditionCtrl();
		SpeffectParam spEffectParam		= GetSpEffectParam();

		// Bonus is added before negating: value_1 of 20 with a card result of 5 takes 25 off each
		// power rate.
		int statusDownParam = ( spEffectParam.value_1 + mgr.CalcCardRate( spEffectParam.value_1, BattleDefine.CARD_TYPE.CARD_TYPE_KUBOMI ) ) * -1;
		// value_2 of 10 with a card result of 2 adds 12 to each damage subtraction rate.
		int statusUpParam = spEffectParam.value_2 + mgr.CalcCardRate( spEffectParam.value_2, BattleDefine.CARD_TYPE.CARD_TYPE_KUBOMI );

		// パワーDOWN
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, statusDownParam );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, statusDownParam );

		// 被ダメージUP
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DAMAGE_SUBTRACTION_RATE, statusUpParam );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DAMAGE_SUBTRACTION_RATE, statusUpParam );

		// フラグの調整
		prop.FlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_DEPRESSION, true );

		// isFit becomes true only when the previous action was one of the walk directions or the
		// generic move.
		bool isFit = false;
		if ( chr != null )
		{
			ChrStateCtrl stateCtrl = chr.GetActionCtrl().GetStateCtrl();
			if ( stateCtrl != null )
			{
				CharacterDefine.CHR_ACTION_TYPE prevActionType = stateCtrl.GetPrevActionType();
				switch( prevActionType )
				{
					// 移動系
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK			:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK			:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK			:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK			:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK	:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK	:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK	:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK		:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_MOVE:
						isFit = true;
						break;
					default:
						break;
				}
			}
		}

		// Requested only after the stats and the flag are set.
		conditionCtrl.RequestCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_KUBOMI, isFit );


		base.BeginSpEffect( triggerChr );
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();	
	}

	/// <summary>
	/// Undoes BeginSpEffect by recomputing the amounts, so the stats return exactly only if
	/// CalcCardRate returns the same result as at begin.
	/// </summary>
	public override void EndSpEffect()
	{
		BattleStateManager mgr = GameManager.GetInstance().GetBattleStateManager();
		CharacterCtrl	chr			=	GetOwner();
		ChrActionProperties	prop		= chr.GetActionProperties();
		SpeffectParam spEffectParam	= GetSpEffectParam();

		// Positive here, restoring the power taken off in BeginSpEffect.
		int statusUpParam = spEffectParam.value_1 + mgr.CalcCardRate( spEffectParam.value_1, BattleDefine.CARD_TYPE.CARD_TYPE_KUBOMI );
		int statusDownParam = ( spEffectParam.value_2 + mgr.CalcCardRate( spEffectParam.value_2, BattleDefine.CARD_TYPE.CARD_TYPE_KUBOMI ) ) * -1;

		// パワーUP
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, statusUpParam );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, statusUpParam );

		//被ダメージダウン
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DAMAGE_SUBTRACTION_RATE, statusDownParam );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DAMAGE_SUBTRACTION_RATE, statusDownParam );

		// フラグの調整
		prop.FlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_DEPRESSION, false );

		ChrConditionCtrl conditionCtrl = chr.GetActionCtrl().GetConditionCtrl();

		// Removes the condition after the flag is cleared, matching the request in BeginSpEffect.
		conditionCtrl.RemoveCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_KUBOMI );
		base.EndSpEffect();
	}

	/// <summary>
	/// Reports KUBOMI as this effect's condition type.
	/// </summary>
	public override List< ConditionDefine.CONDITION_TYPE > GetConditionTypeList()
	{
		// This list is fixed and does not depend on the effect parameters.
		return new List< ConditionDefine.CONDITION_TYPE >
		{
			ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_KUBOMI,
		};
	}
}
