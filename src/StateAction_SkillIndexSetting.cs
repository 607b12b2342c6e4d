/*
 * Chooses the skill the AI will use and records it with SetSkillType, after first resetting
 * variable slot 54 to 0. If values[0] holds a state index other than -1, that index is mapped to
 * one skill type, which is kept only if the owner has that skill and IsCantUseSkill returns true;
 * otherwise the result is NONE. With -1, the code gathers every owned skill among SKILL_1 to
 * SKILL_4, the normal attack and SP that passes the same check, logs the cooldown or SP gauge of
 * those that fail, sorts the rest by descending priority and picks the first. Unlike
 * StateAction_SkillSetting, it does not hand the candidate list to the AI.
 */
using UnityEngine;
using System.Collections.Generic;
using ChrUtilities;

/*!
 * @brief スキル変数をソートするためのクラス
 */
public class StateAction_SkillIndexSetting : StateAction {

	// スキルを入れておくもの
	private struct SKILL_SETTING_INFO
    {
        /// <summary>
        /// The skill slot reported to the AI if this entry ends up first.
        /// </summary>
        public CharacterDefine.SKILL_TYPE skillType;
        /// <summary>
        /// Supplies the priority used for sorting; it is never null in the list, because only
        /// non-null params are added.
        /// </summary>
        public ActionSkillParam	 skillParam;
    }

	public StateAction_SkillIndexSetting()
	{
	}

	public override void	ActionBegin( List<string> values )
	{
		// With no argument the method returns before slot 54 is reset, so the AI's skill type and
		// variables stay as they were.
		if( values.Count < 1 ) {
			return;
		}

		// 使用するAIをセット
		ChrAI ai = GetAI();
		// This reset happens on every call that has an argument, whichever branch follows.
		ai.SetVariable(54, 0);
        // -1 selects the full scan; any other value is treated as a state index.
        int stateIndex = int.Parse(values[ 0 ]);

		CharacterCtrl owner = ai.GetOwner();
		ChrStatus status = owner.GetStatus();

		if (stateIndex != -1)
		{
			ActionSkillParam skillParam = null;
			CharacterDefine.SKILL_TYPE	skillType = CharacterDefine.SKILL_TYPE.SKILL_TYPE_NONE;
			// The NONE initial value is overwritten here; the mapping from index to skill lives in
			// ChrUtility.
			skillType = ChrUtilities.ChrUtility.GetSkillTypeByStateIndex(stateIndex);
			skillParam		= owner.GetSkillParam( skillType );
			// Both conditions are needed: a missing skill param, or IsCantUseSkill returning
			// false, gives NONE.
			if (skillParam != null && status.IsCantUseSkill(skillType))
			{
				ai.SetSkillType(skillType);
			}
			else
			{
				ai.SetSkillType( CharacterDefine.SKILL_TYPE.SKILL_TYPE_NONE );	// スキルタイプ
			}
		}
		else
		{
			// Collects only skills that pass the check, so an empty list means nothing is
			// selectable.
			List<StateAction_SkillIndexSetting.SKILL_SETTING_INFO> skillSettingList = new List<StateAction_SkillIndexSetting.SKILL_SETTING_INFO>();
			// スキル取得
			ActionSkillParam skillParamSkill1 = owner.GetSkillParam(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1);
			ActionSkillParam skillParamSkill2 = owner.GetSkillParam(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2);
			ActionSkillParam skillParamSkill3 = owner.GetSkillParam(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3);
			ActionSkillParam skillParamSkill4 = owner.GetSkillParam(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4);
			ActionSkillParam skillParamNormalAttack = owner.GetSkillParam(CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK);
			ActionSkillParam skillParamSP = owner.GetSkillParam(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP);
			// The six blocks below share one pattern: a null param skips the slot silently,
			// IsCantUseSkill true adds it, false only logs it.
			if (skillParamSkill1 != null)
			{
				if (status.IsCantUseSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1))
				{
					StateAction_SkillIndexSetting.SKILL_SETTING_INFO si = new StateAction_SkillIndexSetting.SKILL_SETTING_INFO();
					si.skillParam = skillParamSkill1;
					si.skillType = CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1;
					skillSettingList.Add(si);
				}
				else
				{
					// Fetched only for the log line, which prints value over ctValue.
					ChrStatus.ChrSkillParam sk1 = status.GetChrSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1);
					DebugLog.AILog("スキル1はクール中。" +
						"スキル：【" + skillParamSkill1.name + "(ID:" + skillParamSkill1.id + ")】" +
						"クール：" + sk1.value + "/" + sk1.ctValue);
				}
			}
			if (skillParamSkill2 != null)
			{
				if (status.IsCantUseSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2))
				{
					StateAction_SkillIndexSetting.SKILL_SETTING_INFO si = new StateAction_SkillIndexSetting.SKILL_SETTING_INFO();
					si.skillParam = skillParamSkill2;
					si.skillType = CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2;
					skillSettingList.Add(si);
				}
				else
				{
					ChrStatus.ChrSkillParam sk2 = status.GetChrSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2);
					DebugLog.AILog("スキル2はクール中。" +
						"スキル：【" + skillParamSkill2.name + "(ID:" + skillParamSkill2.id + ")】" +
						"クール：" + sk2.value + "/" + sk2.ctValue);
				}
			}
			if (skillParamSkill3 != null)
			{
				if (status.IsCantUseSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3))
				{
					StateAction_SkillIndexSetting.SKILL_SETTING_INFO si = new StateAction_SkillIndexSetting.SKILL_SETTING_INFO();
					si.skillParam = skillParamSkill3;
					si.skillType = CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3;
					skillSettingList.Add(si);
				}
				else
				{
					ChrStatus.ChrSkillParam sk3 = status.GetChrSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3);
					DebugLog.AILog("スキル3はクール中。" +
						"スキル：【" + skillParamSkill3.name + "(ID:" + skillParamSkill3.id + ")】" +
						"クール：" + sk3.value + "/" + sk3.ctValue);
				}
			}
			if (skillParamSkill4 != null)
			{
				if (status.IsCantUseSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4))
				{
					StateAction_SkillIndexSetting.SKILL_SETTING_INFO si = new StateAction_SkillIndexSetting.SKILL_SETTING_INFO();
					si.skillParam = skillParamSkill4;
					si.skillType = CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4;
					skillSettingList.Add(si);
				}
				else
				{
					ChrStatus.ChrSkillParam sk4 = status.GetChrSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4);
					DebugLog.AILog("スキル4はクール中。" +
						"スキル：【" + skillParamSkill4.name + "(ID:" + skillParamSkill4.id + ")】" +
						"クール：" + sk4.value + "/" + sk4.ctValue);
				}
			}
			if (skillParamNormalAttack != null)
			{
				if (status.IsCantUseSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK))
				{
					StateAction_SkillIndexSetting.SKILL_SETTING_INFO si = new StateAction_SkillIndexSetting.SKILL_SETTING_INFO();
					si.skillParam = skillParamNormalAttack;
					si.skillType = CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK;
					skillSettingList.Add(si);
				}
				else
				{
					ChrStatus.ChrSkillParam nak = status.GetChrSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK);
					DebugLog.AILog("通常攻撃はクール中。" +
						"スキル：【" + skillParamNormalAttack.name + "(ID:" + skillParamNormalAttack.id + ")】" +
						"クール：" + nak.value + "/" + nak.ctValue);
				}
			}
			if (skillParamSP != null)
			{
				if (status.IsCantUseSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP))
				{
					StateAction_SkillIndexSetting.SKILL_SETTING_INFO si = new StateAction_SkillIndexSetting.SKILL_SETTING_INFO();
					si.skillParam = skillParamSP;
					si.skillType = CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP;
					skillSettingList.Add(si);
				}
				else
				{
					// For SP the log shows GetSpValue against a fixed 100 instead of a cooldown
					// pair.
					DebugLog.AILog("必殺技はゲージがまだ溜まっていない。" +
						"スキル：【" + skillParamSP.name + "(ID:" + skillParamSP.id + ")】" +
						"クール：" + status.GetSpValue() + "/" + 100);
				}
			}
			// The comparer subtracts a from b, so higher priority sorts first: comparing a=5 with
			// b=2 returns 2 - 5 = -3, which puts 5 ahead. List.Sort is not stable, so equal
			// priorities have no defined order.
			skillSettingList.Sort(delegate (StateAction_SkillIndexSetting.SKILL_SETTING_INFO a, StateAction_SkillIndexSetting.SKILL_SETTING_INFO b)
			{
				return b.skillParam.priority - a.skillParam.priority;
			});
			// An empty list sets NONE.
			if (skillSettingList.Count > 0)
			{
				ai.SetSkillType(skillSettingList[0].skillType);
			}
			else
			{
				ai.SetSkillType(CharacterDefine.SKILL_TYPE.SKILL_TYPE_NONE);
			}
		}
	}
	
	//! 終了したか
	public override bool IsEnd()
	{
        return false;
	}
}
