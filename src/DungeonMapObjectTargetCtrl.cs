/*
 * Adapts a map object to the TargetCtrl contract. It reports the object's map cell and model
 * position by delegating to the DungeonMapObjectCtrl passed to Initialize, which must run first.
 */
using UnityEngine;

/// <summary>
/// マップオブジェクト（宝箱など）のターゲット制御
/// </summary>
public class DungeonMapObjectTargetCtrl : TargetCtrl
{
	private DungeonMapObjectCtrl m_objectCtrl = null;

	public void Initialize(DungeonMapObjectCtrl objectCtrl)
	{
		m_objectCtrl = objectCtrl;
		m_handle = HANDLE_OFFSET_OBJECT + objectCtrl.GetHandle();
	}

	public override int[] GetPosition()
	{
		return m_objectCtrl.GetMapPosition();
	}

	public override Vector3 GetModelPosition()
	{
		return m_objectCtrl.GetPosition();
	}
}
