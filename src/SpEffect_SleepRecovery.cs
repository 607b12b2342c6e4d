/// <summary>
/// Removes the sleep condition from the owner once, when the effect begins. Update and end only
/// pass through to the base class.
/// </summary>
public class SpEffect_SleepRecovery : SpEffectNode
{
	public SpEffect_SleepRecovery()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		CharacterCtrl owner = GetOwner();
		ChrConditionCtrl conditionCtrl = owner.GetActionCtrl().GetConditionCtrl();

		conditionCtrl.RemoveCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP);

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
