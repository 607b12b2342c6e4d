// ステートを無効化する
public class SpEffect_ConditionDissable : SpEffectNode
{
	//
	// public
	//
	public SpEffect_ConditionDissable()
	{
	}

	/// <summary>
	/// Holds the stun-condition-disable lock for the lifetime of the effect, and EndSpEffect
	/// releases it, so each request has a matching unlock.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		CharacterCtrl	chr			= GetOwner();
		ChrActionProperties	prop		= chr.GetActionProperties();

		prop.RequestLock( CharacterDefine.LOCK_TYPE.LOCK_TYPE_STUN_CONDITIOND_DISSABLE );

		base.BeginSpEffect( triggerChr );
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	/// <summary>
	/// Releases the lock requested in BeginSpEffect.
	/// </summary>
	public override void EndSpEffect()
	{
		CharacterCtrl	chr			= GetOwner();
		ChrActionProperties	prop		= chr.GetActionProperties();

		prop.RequestUnlock( CharacterDefine.LOCK_TYPE.LOCK_TYPE_STUN_CONDITIOND_DISSABLE );

		base.EndSpEffect();
	}
}
