/*
 * Spawns a special effect on the owner when the event begins. It uses the special-effect parameter
 * entry whose type is the make-egg type, looked up once at initialization from the global
 * parameter list.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @class ActionEventNode_EggBirth
 * @brief 孵化の特殊効果を発生させるActionイベントノードです。
 **/
public class ActionEventNode_EggBirth : ActionEventNode
{
	private SpeffectParam m_param;

	public ActionEventNode_EggBirth()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="owner">持ち主</param>
	/// <param name="info">アニメーションイベント情報</param>
	public override void Initialize(CharacterCtrl owner, Dictionary<string, object> info)
	{
		List<SpeffectParam> speffectList = GameManager.GetInstance().GetParamManager().GetSpEffectParamList();

		// The loop does not stop at the first match, so if several entries have that type the last
		// one is kept; if none match, m_param stays null and EventBegin spawns nothing.
		foreach (SpeffectParam param in speffectList)
		{
			if (param.type == (int)SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_MAKE_EGG)
			{
				m_param = param;
			}
		}

		base.Initialize(owner, info);
	}

	/// <summary>
	/// 開始イベント
	/// </summary>
	public override void EventBegin()
	{
		ChrSpEffectCtrl spEffectCtrl = GetOwner().GetSpEffectCtrl();
		if (spEffectCtrl != null && m_param != null)
		{
			spEffectCtrl.GenerateSpEffect(m_param.id);
		}
		base.EventBegin();
	}

	public override ActionEventDefine.ACTION_TYPE GetActionType()
	{
		return ActionEventDefine.ACTION_TYPE.ACTION_TYPE_EGG_BIRTH;
	}
};
