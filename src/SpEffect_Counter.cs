// カウンター
public class SpEffect_Counter : SpEffectNode
{
	//
	// public
	//
	public SpEffect_Counter()
	{
	}

	/// <summary>
	/// Holds the counter lock while the effect is active, and EndSpEffect releases it.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		CharacterCtrl		chr		= GetOwner();
		ChrActionProperties	prop	= chr.GetActionProperties();

		//ロックビット追加
		prop.RequestLock( CharacterDefine.LOCK_TYPE.LOCK_TYPE_COUNTER );
		
		// A value of 0 is passed for the counter skill id, both here and in EndSpEffect.
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_COUNTER_SKILL_ID, 0 );

		base.BeginSpEffect( triggerChr );
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	/// <summary>
	/// Releases the counter lock taken in BeginSpEffect.
	/// </summary>
	public override void EndSpEffect()
	{
		CharacterCtrl		chr		= GetOwner();
		ChrActionProperties	prop	= chr.GetActionProperties();

		//ロックビット解除
		prop.RequestUnlock( CharacterDefine.LOCK_TYPE.LOCK_TYPE_COUNTER );

		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_COUNTER_SKILL_ID, 0 );

		base.EndSpEffect();
	}
}
