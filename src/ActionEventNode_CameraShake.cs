/*
 * Shakes the game camera when the event begins, always with the same three fixed arguments; the
 * node's info is not read and the end event adds nothing.
 */
using UnityEngine;

/**
 * @class ActionEventNode_CameraShake
 * @brief アニメーションイベント用カメラ振動
 **/
public class ActionEventNode_CameraShake : ActionEventNode
{
	public ActionEventNode_CameraShake()
	{
	}

	/// <summary>
	/// 開始イベント
	/// </summary>
	public override void EventBegin()
	{
		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();

		cameraManager.ShakeCamera(0.1f, 0.2f, 0.0f);
		base.EventBegin();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_CAMERA_SHAKE;
	}
}
