// 状態異常を回復する
public class SpEffect_Cure : SpEffectNode
{
	//
	// public
	//
	public SpEffect_Cure()
	{
	}

	/// <summary>
	/// Clears the owner's conditions through CleanCondition(false) when the effect begins.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		CharacterCtrl		chr				= GetOwner();
		ChrConditionCtrl	conditionCtrl	= chr.GetActionCtrl().GetConditionCtrl();

		conditionCtrl.CleanCondition( false );

		base.BeginSpEffect( triggerChr );
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	/// <summary>
	/// Nothing is restored on end, so cleared conditions stay cleared.
	/// </summary>
	public override void EndSpEffect()
	{
		base.EndSpEffect();
	}
}
