/*
 * Sets Unity's global time scale to the info's speed when the event begins and back to 1.0 when it
 * ends, whatever the scale was before; without a speed key, begin leaves the scale unchanged.
 */
using UnityEngine;

/**
 * @class ActionEventNode_TimeScale
 * @brief タイムスケール変更
 **/
public class ActionEventNode_TimeScale : ActionEventNode
{
	public ActionEventNode_TimeScale()
	{
	}

	/// <summary>
	/// 開始イベント
	/// </summary>
	public override void EventBegin()
	{
		if (GetInfo().ContainsKey("speed"))
		{
			float speed = float.Parse(GetInfo()["speed"].ToString());
			UnityEngine.Time.timeScale = speed;
		}
		base.EventBegin();
	}

	public override void EventEnd()
	{
		UnityEngine.Time.timeScale = 1.0f;
		base.EventEnd();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_TIME_SCALE;
	}
};
