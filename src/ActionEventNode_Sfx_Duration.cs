/*
 * Keeps effects alive between the begin and end events. Each begin spawns one effect relative to
 * the owner, when all seven info keys are present, and records its handle. The end event looks up
 * each handle and asks its effect to be destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @class ActionEventNode_Sfx_Duration
 * @brief 終了イベントまでエフェクトを出し続けるActionイベントノードです。
 **/
public class ActionEventNode_Sfx_Duration : ActionEventNode
{
	private List<int> m_sfxHandleList = new List<int>();

	public ActionEventNode_Sfx_Duration()
	{
	}

	/// <summary>
	/// 開始イベント
	/// </summary>
	public override void EventBegin()
	{
		if (GetInfo().ContainsKey("sfxId") &&
			GetInfo().ContainsKey("pos_x") &&
			GetInfo().ContainsKey("pos_y") &&
			GetInfo().ContainsKey("pos_z") &&
			GetInfo().ContainsKey("rot_x") &&
			GetInfo().ContainsKey("rot_y") &&
			GetInfo().ContainsKey("rot_z"))
		{

			int sfxId = int.Parse(GetInfo()["sfxId"].ToString());
			float offsetPosX = float.Parse(GetInfo()["pos_x"].ToString());
			float offsetPosY = float.Parse(GetInfo()["pos_y"].ToString());
			float offsetPosZ = float.Parse(GetInfo()["pos_z"].ToString());
			float offsetRotX = float.Parse(GetInfo()["rot_x"].ToString());
			float offsetRotY = float.Parse(GetInfo()["rot_y"].ToString());
			float offsetRotZ = float.Parse(GetInfo()["rot_z"].ToString());

			SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();
			int[] playerMapPos = GetOwner().GetMapPosition();

			Quaternion playerQua = GetOwner().GetQuaternion();
			Vector3 playerEuler = playerQua.eulerAngles;

			param.sfxId = sfxId;

			param.quat = Quaternion.Euler(offsetRotX + playerEuler.x,
										  offsetRotY + playerEuler.y,
										  offsetRotZ + playerEuler.z);

			// Unlike the one-shot node, the base point is the owner's map cell at height 0 with no
			// boss shift; for example, cell (2,4) with zero offsets gives (2, 0, 4).
			param.pos = new Vector3(playerMapPos[0], 0.0f, playerMapPos[1])
						+ param.quat * new Vector3(offsetPosX,
													offsetPosY,
													offsetPosZ);

			SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
			SfxCtrl sfx = sfxManager.GenerateSfx(param);
			int handle = sfx.GetHandle();

			m_sfxHandleList.Add(handle);
		}
		base.EventBegin();
	}

	/// <summary>
	/// 終了イベント
	/// </summary>
	public override void EventEnd()
	{
		// 発生したエフェクトをすべて消す
		for (int count = 0; count < m_sfxHandleList.Count; ++count)
		{
			SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
			SfxCtrl sfx = sfxManager.GetSfxCtrlByHandle(m_sfxHandleList[count]);
			if (sfx != null)
			{
				sfx.RequestDestroy();
				// Removing an entry shifts later handles down, so count is stepped back to check
				// the same index again; handles whose effect is not found stay in the list.
				m_sfxHandleList.RemoveAt(count);
				--count;
			}
		}
		base.EventEnd();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SFX_DURATION;
	}
};
