/*
 * Puts a forced-target condition, carrying value_1 and the owner's handle, on every character of
 * the other party when the effect begins. Ending the effect removes none of these conditions.
 */
using UnityEngine;

public class SpEffect_AllProvocation : SpEffectNode {	
	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();
        SpeffectParam param = GetSpEffectParam();
		CharacterCtrl owner = GetOwner();

		foreach(var chr in chrMgr.GetOtherPartyCharacters(owner.GetPlayerType()))
		{
			var conditionCtrl = chr.GetActionCtrl().GetConditionCtrl();
			conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FORCE_TARGET, param.value_1, owner.GetChrHandle(), true);
		}

		base.BeginSpEffect(triggerChr);
	}
	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}
	public override void EndSpEffect ()
	{
		base.EndSpEffect ();
	}
}
