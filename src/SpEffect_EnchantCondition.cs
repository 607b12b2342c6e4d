// 状態異常をかける
using System.Collections.Generic;

public class SpEffect_EnchantCondition : SpEffectNode
{
	//
	// public
	//
	public SpEffect_EnchantCondition()
	{
	}
	
	//
	// private
	//
	private	static readonly string	NAME = "状態異常をかける";
	
	/// <summary>
	/// Requests the three conditions whose ids are stored in value_1 to value_3.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		SpeffectParam			spEffectParam	= GetSpEffectParam();
		ChrConditionCtrl		cntl			= GetOwner().GetActionCtrl().GetConditionCtrl();
		
		cntl.RequestCondition( spEffectParam.value_1 );
		cntl.RequestCondition( spEffectParam.value_2 );
		cntl.RequestCondition( spEffectParam.value_3 );

		base.BeginSpEffect( triggerChr );
	}
	
	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}
	
	/// <summary>
	/// Removes the same three ids, so begin and end stay in step as long as the parameters are
	/// unchanged.
	/// </summary>
	public override void EndSpEffect()
	{
		SpeffectParam			spEffectParam	= GetSpEffectParam();
		ChrConditionCtrl		cntl			= GetOwner().GetActionCtrl().GetConditionCtrl();
		
		cntl.RemoveCondition( spEffectParam.value_1 );
		cntl.RemoveCondition( spEffectParam.value_2 );
		cntl.RemoveCondition( spEffectParam.value_3 );

		base.EndSpEffect();
	}

	/// <summary>
	/// Casts each stored id to the condition enum; the list always has three entries, and any
	/// duplicate ids are kept.
	/// </summary>
	public override List< ConditionDefine.CONDITION_TYPE > GetConditionTypeList()
	{
		SpeffectParam	spEffectParam	= GetSpEffectParam();

		return new List< ConditionDefine.CONDITION_TYPE >()
		{
			( ConditionDefine.CONDITION_TYPE )spEffectParam.value_1,
			( ConditionDefine.CONDITION_TYPE )spEffectParam.value_2,
			( ConditionDefine.CONDITION_TYPE )spEffectParam.value_3,
		};
	}
}
