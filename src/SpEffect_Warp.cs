/// <summary>
/// Hands the owner's Warp iterator to the game's coroutine manager when the effect begins. The base
/// BeginSpEffect runs right after the coroutine is started, without waiting for it.
/// </summary>
public class SpEffect_Warp : SpEffectNode
{
	public SpEffect_Warp()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		CharacterCtrl owner = GetOwner();
		CharacterActionCtrl actionCtrl = owner.GetActionCtrl();

		GameManager.GetInstance().GetCoroutineManager().Coroutine( actionCtrl.Warp(), null );

		base.BeginSpEffect(triggerChr);
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	public override void EndSpEffect()
	{
		base.EndSpEffect();
	}
}
