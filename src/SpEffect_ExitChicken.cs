// ニワトリからの離脱条件追加
using System.Collections.Generic;

public class SpEffect_ExitChicken : SpEffectNode
{
	/// <summary>
	/// Turns remaining before the chicken leaves; set in BeginSpEffect and counted down by
	/// OnChangeState.
	/// </summary>
	private int m_count;

	//
	// public
	//
	public SpEffect_ExitChicken()
	{
	}

	/// <summary>
	/// Picks an exit turn by weighted random among the exit-rate entries whose group matches the
	/// owner's chicken group id, then stores that turn count in the property.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
		List< ChickenExitRateParam > exitRateParamList = paramMgr.GetChickenExitRateParamList();
		ChrActionProperties prop = GetOwner().GetActionProperties();

		int groupId = prop.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_GROUP_ID );

		// 待機ターンを確率で決める
		int allExitRate = 0;
		List< ChickenExitRateParam > exitRateParamGroupList = new List< ChickenExitRateParam >();
		foreach( ChickenExitRateParam exitRateParam in exitRateParamList )
		{
			if( exitRateParam.group_id == groupId )
			{
				exitRateParamGroupList.Add( exitRateParam );
				allExitRate += exitRateParam.rate;
			}
		}

		// Sorting ascending by rate and then reversing puts the highest weights first.
		exitRateParamGroupList.Sort( ( ChickenExitRateParam a, ChickenExitRateParam b ) =>
		{
			return a.rate - b.rate;
		}
		);
		exitRateParamGroupList.Reverse();

		// Walks the running sum: with rates 50, 30 and 20, a roll of 65 passes 50 and stops at 80,
		// which picks the second entry.
		int rate = FSRandom.Range( 0, allExitRate );
		int sum = 0;
		ChickenExitRateParam tgtExitRateParam = null;
		foreach( ChickenExitRateParam exitRateParam in exitRateParamGroupList )
		{
			sum += exitRateParam.rate;
			tgtExitRateParam = exitRateParam;
			if( rate < sum )
			{
				break;
			}
		}

		m_count = tgtExitRateParam.exit_turn;

		// Subtracting the current value and then adding m_count sets the property to m_count
		// rather than adding to it.
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_EXIT_TURN, -1 * prop.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_EXIT_TURN ) );
		prop.AddValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_EXIT_TURN, m_count );

		base.BeginSpEffect( triggerChr );
	}

	public override void UpdateSpEffect()
	{
		base.UpdateSpEffect();
	}

	public override void EndSpEffect()
	{
		base.EndSpEffect();
	}

	/// <summary>
	/// Counts m_count down by one per call while it is at least 0; reaching 0 sets the
	/// exit-next-turn flag, and going below 0 makes the owner run away. An exit_turn of 2 gives 1,
	/// then 0 (flag set), then -1 (runs away).
	/// </summary>
	public override void OnChangeState()
	{
		ChrActionProperties prop = GetOwner().GetActionProperties();

		if( m_count >= 0 )
		{
			m_count -= 1;
		}

		if( m_count == 0 )
		{
			// 次のターン中に逃げる行動を行う
			prop.FlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_EXIT_NEXT_TURN, true );
		}
		if( m_count < 0 )
		{
			// 逃げる
			GetOwner().RunAway();

		}
	}
}
