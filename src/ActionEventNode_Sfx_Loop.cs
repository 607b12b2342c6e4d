/*
 * Keeps one effect replaying. The begin event spawns a single effect relative to the owner and
 * stores its spawn parameters. Each Update respawns, with those same stored parameters, any effect
 * whose handle no longer resolves. Spawning on begin happens only while no handle is tracked, and
 * the end event is not overridden.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @class ActionEventNode_Sfx_Loop
 * @brief エフェクトをループ再生するActionイベントノードです。
 **/
public class ActionEventNode_Sfx_Loop : ActionEventNode
{
	/// <summary>
	/// Holds the parameters of the last spawn, reused as-is for respawns, so a respawned effect
	/// appears where the owner was at begin rather than following it.
	/// </summary>
	private SfxDefines.SFX_INIT_PARAM m_preParam;
	private List<int> m_sfxHandleList = new List<int>();

	public ActionEventNode_Sfx_Loop()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		for (int count = 0; count < m_sfxHandleList.Count; ++count)
		{
			SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
			SfxCtrl sfx = sfxManager.GetSfxCtrlByHandle(m_sfxHandleList[count]);

			if (sfx == null)
			{
				// The dead handle is removed and the index stepped back. The new handle is
				// appended at the end, so it is checked again later in the same pass.
				m_sfxHandleList.RemoveAt(count);
				--count;

				sfx = sfxManager.GenerateSfx(m_preParam);
				int handle = sfx.GetHandle();
				m_sfxHandleList.Add(handle);
			}
		}

		base.Update();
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

			Vector3 offset = new Vector3();
			offset.x = float.Parse(GetInfo()["pos_x"].ToString());
			offset.y = float.Parse(GetInfo()["pos_y"].ToString());
			offset.z = float.Parse(GetInfo()["pos_z"].ToString());

			Vector3 offsetRot = new Vector3();
			offsetRot.x = float.Parse(GetInfo()["rot_x"].ToString());
			offsetRot.y = float.Parse(GetInfo()["rot_y"].ToString());
			offsetRot.z = float.Parse(GetInfo()["rot_z"].ToString());


			if (m_sfxHandleList.Count < 1)
			{
				SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();
				int[] playerMapPos = GetOwner().GetMapPosition();

				Vector3 playerEuler = GetOwner().GetQuaternion().eulerAngles;

				param.sfxId = sfxId;

				param.quat = Quaternion.Euler(playerEuler + offsetRot);

				param.pos = new Vector3(playerMapPos[0], 0.0f, playerMapPos[1])
							+ param.quat * offset;

				SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
				SfxCtrl sfx = sfxManager.GenerateSfx(param);

				int handle = sfx.GetHandle();

				m_preParam = param;
				m_sfxHandleList.Add(handle);
			}
		}
		base.EventBegin();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SFX_LOOP;
	}
};
