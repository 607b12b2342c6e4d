/*
 * Attaches an effect to a named part of the owner's model when the event begins. The info supplies
 * the effect id, a local position and rotation, and the target transform's name, and all eight
 * keys must be present. If no transform has that name, nothing is spawned; the end event adds
 * nothing.
 */
using UnityEngine;

/**
 * @class ActionEventNode_Sfx_Attach
 * @brief 指定した部位にエフェクトを付けるActionイベントノードです。
 **/
public class ActionEventNode_Sfx_Attach : ActionEventNode
{
	public ActionEventNode_Sfx_Attach()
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
			GetInfo().ContainsKey("rot_z") &&
			GetInfo().ContainsKey("targetName"))
		{
			int sfxId = int.Parse(GetInfo()["sfxId"].ToString());
			float offsetPosX = float.Parse(GetInfo()["pos_x"].ToString());
			float offsetPosY = float.Parse(GetInfo()["pos_y"].ToString());
			float offsetPosZ = float.Parse(GetInfo()["pos_z"].ToString());
			float offsetRotX = float.Parse(GetInfo()["rot_x"].ToString());
			float offsetRotY = float.Parse(GetInfo()["rot_y"].ToString());
			float offsetRotZ = float.Parse(GetInfo()["rot_z"].ToString());
			string targetName = GetInfo()["targetName"].ToString();

			GameObject body = GetOwner().GetModelCtrl().GetBody();
			// Passing true includes inactive children, and the body's own transform is in the
			// array too; the break means only the first transform with that name gets an effect.
			Transform[] transforms = body.GetComponentsInChildren<Transform>(true);
			foreach (Transform t in transforms)
			{
				if (t.gameObject.name == targetName)
				{
					SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();

					param.sfxId = sfxId;

					param.quat = Quaternion.identity;
					param.pos = Vector3.zero;

					SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
					SfxCtrl ctrl = sfxManager.GenerateSfx(param);

					// The effect is made at the origin with no rotation and then parented, so the
					// offsets below apply in the target's local space.
					ctrl.SetParent(t);

					ctrl.SetLocalPosition(new Vector3(offsetPosX,
														offsetPosY,
														offsetPosZ));

					ctrl.SetLocalRotation(Quaternion.Euler(offsetRotX,
															offsetRotY,
															offsetRotZ));
					break;
				}
			}

		}
		base.EventBegin();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_SFX_ATTACH;
	}
};
