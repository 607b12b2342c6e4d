/*
 * On begin, reads the owner's current character action type from its state controller and asks
 * that controller to play the matching action effect; the end event adds nothing.
 */
using UnityEngine;

/**
 * @class ActionEventNode_Attack
 * @brief 攻撃用Actionイベントノードです。
 **/
public class ActionEventNode_Attack : ActionEventNode
{
	public ActionEventNode_Attack()
	{
	}
	/// <summary>
	/// 始まりイベント
	/// </summary>
	public override void EventBegin()
	{
		ChrStateCtrl stateCtrl = GetOwner().GetActionCtrl().GetStateCtrl();
		CharacterDefine.CHR_ACTION_TYPE actionType = stateCtrl.GetActionType();
		stateCtrl.CallActionEffect(actionType);
		base.EventBegin();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_ATTACK;
	}
};
