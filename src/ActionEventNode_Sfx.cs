/*
 * Spawns a one-shot effect relative to the owner when the event begins. Seven info keys give the
 * effect id plus a position and a rotation offset, and the effect is created only if all seven are
 * present. The end event adds nothing.
 */
using UnityEngine;

/**
 * @class ActionEventNode_Sfx
 * @brief エフェクトを発生させるActionイベントノードです。
 **/
public class ActionEventNode_Sfx : ActionEventNode
{
	public ActionEventNode_Sfx()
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

			Vector3 playerEuler = GetOwner().GetQuaternion().eulerAngles;

			// Bosses get half a cell added on both map axes.
			float bossOffset = GetOwner().IsBoss() ? 0.5f : 0.0f;

			param.sfxId = sfxId;

			param.quat = Quaternion.Euler(offsetRotX + playerEuler.x,
										  offsetRotY + playerEuler.y,
										  offsetRotZ + playerEuler.z);

			// Starts from the owner's integer map cell plus the boss shift, at the owner's real
			// height, then adds the offset turned by the combined rotation. For example, a boss at
			// cell (3,5) with yaw 90, zero rotation offsets and offset (0,0,1) gives (4.5, y,
			// 5.5).
			param.pos = new Vector3(playerMapPos[0] + bossOffset, GetOwner().GetPosition().y, playerMapPos[1] + bossOffset)
						+ param.quat * new Vector3(offsetPosX,
													offsetPosY,
													offsetPosZ);

			SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
			sfxManager.GenerateSfx(param);
		}
		base.EventBegin();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SFX;
	}
};
