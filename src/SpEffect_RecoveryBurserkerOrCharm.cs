/// <summary>
/// Removes the berserker and charm conditions from the owner as soon as the effect begins. Update
/// and end only pass through to the base class, so nothing is restored when the effect ends.
/// </summary>
public class SpEffect_RecoveryBurserkerOrCharm : SpEffectNode
{
	public SpEffect_RecoveryBurserkerOrCharm()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		CharacterCtrl owner = GetOwner();
		ChrConditionCtrl conditionCtrl = owner.GetActionCtrl().GetConditionCtrl();

		conditionCtrl.RemoveCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER);
		conditionCtrl.RemoveCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHARM);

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
