// 投擲オブジェクト生成
public class SpEffect_GenerateThrowObject : SpEffectNode
{
	//
	// public
	//
	public SpEffect_GenerateThrowObject()
	{
	}

	/// <summary>
	/// Places the throw object given by value_1 at the manipulator's target position, but only when
	/// an active map exists and that tile accepts objects; otherwise nothing is placed.
	/// </summary>
	public override void BeginSpEffect( CharacterCtrl triggerChr )
	{
		DungeonMapObjectManager mgr = GameManager.GetInstance().GetDungeonMapObjectManager();
		DungeonMapCtrl			map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		int[]					pos = GetOwner().GetOperator().GetManipurator().GetTargetPos();

		if ( map != null && map.IsAbleToSet( pos ) )
		{
			mgr.GenerateThrrowObjectCtrl( GetSpEffectParam().value_1, pos );
		}
		
		base.BeginSpEffect( triggerChr );
	}
}
