// スペシャル能力処理: フクラミ
public class SpEffect_Bulging : SpEffectNode
{
	//
	// public
	//
	public SpEffect_Bulging()
	{
	}

	/// <summary>
	/// Raises both final power rates by value_1 plus the HUKURAMI card bonus, changes both damage
	/// subtraction rates by the negated value_2 plus bonus, sets the bulging flag and requests the
	/// HUKURAMI condition. EndSpEffect must apply the exact opposite amounts so that the stats
	/// return to where they were.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		BattleStateManager mgr = GameManager.GetInstance().GetBattleStateManager();
		CharacterCtrl	chr					= GetOwner();
		ChrActionProperties	prop		= chr.GetActionProperties();
		SpeffectParam spEffectParam		= GetSpEffectParam();

		// Card bonus is added to the base amount: if value_1 is 20 and CalcCardRate yields 5, both
		// power rates rise by 25.
		int statusUpParam = spEffectParam.value_1 + mgr.CalcCardRate( spEffectParam.value_1, BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI );
		// Bonus is added before negating: value_2 of 10 with a card result of 2 adds -12 to each
		// damage subtraction rate.
		int statusDownParam = ( spEffectParam.value_2 + mgr.CalcCardRate( spEffectParam.value_2, BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI ) ) * -1;

		// パワーUP
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_LAST_PHYSICS_POWER_RATE, statusUpParam );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_LAST_MAGIC_POWER_RATE, statusUpParam );

		//被ダメージダウン
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DAMAGE_SUBTRACTION_RATE, statusDownParam );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DAMAGE_SUBTRACTION_RATE, statusDownParam );

		//フラグon
		prop.FlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_BULGING, true );

		// The condition controller is fetched here but used only after isFit has been worked out
		// from the previous action.
		ChrConditionCtrl conditionCtrl = chr.GetActionCtrl().GetConditionCtrl();

		// isFit becomes true only when the previous action was one of the walk directions or the
		// generic move, and it is passed as the second argument of RequestCondition.
		bool isFit = false;
		if( chr != null )
		{
			ChrStateCtrl stateCtrl = chr.GetActionCtrl().GetStateCtrl();
			if ( stateCtrl != null )
			{
				CharacterDefine.CHR_ACTION_TYPE prevActionType = stateCtrl.GetPrevActionType();
				switch ( prevActionType )
				{
					// 移動系
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK				:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK				:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK				:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK				:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK		:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK		:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK		:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK			:
					case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_MOVE					:
						isFit = true;
						break;

					default:
						break;

				}
			}
		}

		// Requested only after the stat changes and the flag are in place.
		conditionCtrl.RequestCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_HUKURAMI, isFit );

		base.BeginSpEffect( triggerChr );
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	/// <summary>
	/// Recomputes both amounts from the same parameters instead of storing them from BeginSpEffect,
	/// so they cancel only if CalcCardRate returns the same result at both times.
	/// </summary>
	public override void EndSpEffect()
	{
		BattleStateManager mgr = GameManager.GetInstance().GetBattleStateManager();
		CharacterCtrl	chr			= GetOwner();
		ChrActionProperties	prop		= chr.GetActionProperties();
		SpeffectParam spEffectParam	= GetSpEffectParam();

		// Negated power amount undoes the rise made in BeginSpEffect, for example -25 for value_1
		// 20 and card result 5.
		int statusDownParam = ( spEffectParam.value_1 + mgr.CalcCardRate( spEffectParam.value_1, BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI ) ) * -1;
		int statusUpParam = spEffectParam.value_2 + mgr.CalcCardRate( spEffectParam.value_2, BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI );

		// パワーDOWN
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_LAST_PHYSICS_POWER_RATE, statusDownParam );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_LAST_MAGIC_POWER_RATE, statusDownParam );

		//被ダメージUp
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DAMAGE_SUBTRACTION_RATE, statusUpParam );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DAMAGE_SUBTRACTION_RATE, statusUpParam );

		//フラグoff
		prop.FlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_BULGING, false );

		ChrConditionCtrl conditionCtrl = chr.GetActionCtrl().GetConditionCtrl();

		// Removes the condition that BeginSpEffect requested, after the flag has been cleared.
		conditionCtrl.RemoveCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_HUKURAMI );
		base.EndSpEffect();
	}
}
