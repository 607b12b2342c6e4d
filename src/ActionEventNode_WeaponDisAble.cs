/*
 * Hides the owner's weapon through the model controller when the event begins and shows it again
 * when the event ends; the info is not read.
 */
using UnityEngine;

/**
 * @class ActionEventNode_WeaponDisAble
 * @brief 武器の描画フラグを消す
 **/
public class ActionEventNode_WeaponDisAble : ActionEventNode
{
	public ActionEventNode_WeaponDisAble()
	{
	}

	/// <summary>
	/// 開始イベント
	/// </summary>
	public override void EventBegin()
	{
		GetOwner().GetModelCtrl().SetVisibleWepon(false);
		base.EventBegin();
	}

	public override void EventEnd()
	{
		GetOwner().GetModelCtrl().SetVisibleWepon(true);
		base.EventEnd();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_WEAPON_DISABLE;
	}
};
