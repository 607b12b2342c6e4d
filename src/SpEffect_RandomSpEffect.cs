/// <summary>
/// Builds a pool of special-effect ids when the effect begins, picks one entry at random and
/// generates that effect on the owner, then runs the base BeginSpEffect. The pool holds four ids in
/// auto battles and five otherwise.
/// </summary>
public class SpEffect_RandomSpEffect : SpEffectNode
{
	System.Collections.Generic.List<int> m_randomIds = new System.Collections.Generic.List<int>();

	public SpEffect_RandomSpEffect()
	{
	}

	public override void BeginSpEffect(CharacterCtrl triggerChr)
	{
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		CharacterCtrl owner = GetOwner();

		m_randomIds.Add(11070);
		m_randomIds.Add(11080);
		m_randomIds.Add(11110);

		// Auto battles leave 11050 out, so the random pick there chooses among four ids instead of
		// five.
		if (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO)
		{
			m_randomIds.Add(11050);
		}

		m_randomIds.Add(11060);

		// The pick depends on how FSRandom.Range treats its upper bound, which is passed here as
		// Count.
		int idIndex = FSRandom.Range(0, m_randomIds.Count);
		int spId = m_randomIds[idIndex];

		// The chosen effect gets the owner as both holder and trigger, and is generated before the
		// base BeginSpEffect runs.
		owner.GetSpEffectCtrl().GenerateSpEffect(spId, owner);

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
