/*
 * Adds value_1 to the owner's physical and magic power rates and physical and magic defence rates
 * when the effect begins, and subtracts it from the same four when it ends. A value of 20 raises
 * each rate by 20 for the effect's duration.
 */
using UnityEngine;

public class SpEffect_AtkDefPowerUp : SpEffectNode
{
	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		CharacterCtrl	chr = GetOwner();
		ChrActionProperties	actProp = chr.GetActionProperties();
		SpeffectParam	param = GetSpEffectParam();

		actProp.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, param.value_1);
		actProp.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, param.value_1);
		actProp.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, param.value_1);
		actProp.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, param.value_1);

		base.BeginSpEffect(triggerChr);
	}
	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}
	public override void EndSpEffect()
	{
		CharacterCtrl	chr = GetOwner();
		ChrActionProperties	actProp = chr.GetActionProperties();
		SpeffectParam	param = GetSpEffectParam();

		// The parameters are read again here, so the rates only return to their earlier values if
		// value_1 is unchanged.
		actProp.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, -param.value_1);
		actProp.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, -param.value_1);
		actProp.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, -param.value_1);
		actProp.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, -param.value_1);

		base.EndSpEffect ();
	}
}
