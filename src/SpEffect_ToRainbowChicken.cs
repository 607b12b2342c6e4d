/// <summary>
/// Counts down the owner's state changes from value_1. When the count reaches 0, it swaps the body
/// texture unless the exit-next-turn flag is set, sets the chicken group id to 2, and parks the
/// count at -1 so the change happens only once.
/// </summary>
public class SpEffect_ToRainbowChicken : SpEffectNode
{
	int m_count;

	public SpEffect_ToRainbowChicken()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		m_count = GetSpEffectParam().value_1;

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

	public override void OnChangeState()
	{
		ChrActionProperties actionProperties = GetOwner().GetActionProperties();

		if (m_count > 0)
		{
			--m_count;
		}

		// With value_1 = 2, the second state change triggers. With value_1 = 0, the first one
		// does, because 0 is never decremented.
		if (m_count == 0)
		{
			if (actionProperties.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_EXIT_NEXT_TURN) == false)
			{
				GetOwner().GetModelCtrl().ChangeBodyTexture("ChrModel/Enemy/Textures/c3000800_red");
			}

			// Adding the negated current value zeroes the group id, so the next line leaves it at
			// exactly 2.
			actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_GROUP_ID, -1 * actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_GROUP_ID));
			actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_GROUP_ID, 2);

			m_count = -1;
		}
	}
}
