/*
 * Turns the object about the vertical axis in response to drag deltas, undoing the step if the
 * object's up direction would swing by more than 90 degrees.
 */
using UnityEngine;

/// <summary>
/// マウスで回転操作ができるように.
/// </summary>
public class MouseControllable : BaseMonoBehaviour {
	private enum MouseButtonDown {
		MBD_LEFT = 0,
		MBD_RIGHT = 1,
		MBD_MIDDLE = 2
	}

	private Vector3 oldPos;

	/// <summary>
	/// Awake関数
	/// </summary>
	public override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// Start関数
	/// </summary>
	public override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{

	}

	/// <summary>
	/// マウスドラッグ
	/// </summary>
	public void OnDrag( Vector2 delta ) {
		Transform	tm		= transform;

		Vector3	beforeUp		= tm.up;
		Vector3	beforeAngle		= tm.localEulerAngles;
		Vector3	beforePos		= tm.position;

		// Rebuilds the rotation from yaw alone, so any pitch or roll is dropped; dragging 10 units
		// right turns a yaw of 30 into 20.
		tm.localRotation = Quaternion.AngleAxis( tm.localRotation.eulerAngles.y - delta.x,Vector3.up );

		// 上方向が限界だったら元に戻す
		Vector3	up = tm.up;
		if( Vector3.Angle( beforeUp , up ) > 90.0f )
		{
			tm.localEulerAngles			= beforeAngle;
			tm.position					= beforePos;
		}
	}
}
