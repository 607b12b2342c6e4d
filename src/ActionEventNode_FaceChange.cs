/*
 * Changes the owner's face when the event begins by passing one of four preset offsets, chosen by
 * the info's facialType, to the model controller, and puts back offset 0 when the event ends.
 */
using UnityEngine;

/**
 * @class ActionEventNode_FaceChange
 * @brief 表情変更イベントノードです
 **/
public class ActionEventNode_FaceChange : ActionEventNode
{
	private Vector2[] m_offset =
	{
		new Vector2(0.0f, 0.0f),
		new Vector2(0.5f, 0.0f),
		new Vector2(0.0f, -0.5f),
		new Vector2(0.5f, -0.5f),
	};

	public ActionEventNode_FaceChange()
	{
	}

	/// <summary>
	/// 開始イベント
	/// </summary>
	public override void EventBegin()
	{
		if (GetInfo().ContainsKey("facialType"))
		{
			// facialType indexes m_offset directly, so it must be 0 to 3; for example, 3 gives
			// (0.5, -0.5).
			int type = int.Parse(GetInfo()["facialType"].ToString());
			GetOwner().GetModelCtrl().ChangeFace(m_offset[type]);
		}
		base.EventBegin();
	}

	public override void EventEnd()
	{
		GetOwner().GetModelCtrl().ChangeFace(m_offset[0]);
		base.EventEnd();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_FACE_CHANGE;
	}

};
