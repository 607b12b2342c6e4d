/// <summary>
/// Adds value_1 to the owner's SP_FIX value when the effect begins and adds the negated value_1
/// when it ends. Both changes go through _AddValue, so they cancel when value_1 is unchanged.
/// </summary>
public class SpEffect_SkillUp : SpEffectNode
{
	public SpEffect_SkillUp()
	{
	}

	private static readonly string NAME = "増技";

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		_AddValue(GetSpEffectParam().value_1);
		base.BeginSpEffect(triggerChr);
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	public override void EndSpEffect()
	{
		_AddValue(-GetSpEffectParam().value_1);
		base.EndSpEffect();
	}

	void _AddValue(int value)
	{
		ChrActionProperties actionProperties = GetOwner().GetActionProperties();
		actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_SP_FIX, value);
	}
}
