/// <summary>
/// Requests the light-wall-dissable lock on the owner's action properties when the effect begins
/// and requests the matching unlock when it ends. The lock is therefore held between the two steps,
/// each of which then calls the base class.
/// </summary>
public class SpEffect_WallDissable : SpEffectNode
{
	public SpEffect_WallDissable()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		CharacterCtrl owner = GetOwner();
		ChrActionProperties actionProperties = owner.GetActionProperties();

		actionProperties.RequestLock(CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE);

		base.BeginSpEffect(triggerChr);
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	public override void EndSpEffect()
	{
		CharacterCtrl owner = GetOwner();
		ChrActionProperties actionProperties = owner.GetActionProperties();

		actionProperties.RequestUnlock(CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE);

		base.EndSpEffect();
	}
}
