// 味方キャラクター用の自由指示処理

public class SpEffect_FreeInstruction : SpEffectNode
{
	//
	// public
	//
	public SpEffect_FreeInstruction()
	{
	}

	/// <summary>
	/// Uses the owner's state controller as a HeroStateCtrl and lowers its action count only when
	/// the current action is a buddy-1 or buddy-2 move.
	/// </summary>
	public void UpdateCount()
	{
		HeroStateCtrl stateCtrl = GetOwner().GetActionCtrl().GetStateCtrl() as HeroStateCtrl;
		CharacterDefine.CHR_ACTION_TYPE actionType = stateCtrl.GetActionType();

		// 移動だった場合は行動回数を減らす
		if( actionType.In( CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_1_MOVE, CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BUDY_2_MOVE ) )
		{
			stateCtrl.DecreaseActCount();
		}
	}
}
