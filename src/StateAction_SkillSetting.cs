/*
 * Builds the AI's list of usable skills and selects the first one as its skill type. It runs only
 * for the SKILL_SETTING and SKILL_SETTING_RANDOM action types. Each owned skill among SKILL_1 to
 * SKILL_4, the normal attack and SP for which IsCantUseSkill returns true is added; the others are
 * logged. The random type shuffles the list, and the other type sorts it by descending priority.
 * The full list goes to SetSkillSettingList before SetSkillType takes its head, so the AI receives
 * every candidate, not only the chosen one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ChrUtilities;

/*!
 * @brief 優先順位によるスキルの設定
 */
public class StateAction_SkillSetting : StateAction {

	public StateAction_SkillSetting()
	{
	}

	//! 開始時の処理
	public override void	ActionBegin( List<string> values )
	{
		// Any other action type returns before slot 54 is reset, leaving the AI untouched.
		if( GetActionType() != StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_SETTING_RANDOM
			&& GetActionType() != StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_SETTING ) {
			return;
		}

		// 使用するAIをセット
		ChrAI ai = GetAI();

		// パズルキャラクター
		CharacterCtrl owner = ai.GetOwner();
		ChrStatus status = owner.GetStatus();

		// スキルを入れるリストを用意
		List<StateDefine.SKILL_SETTING_INFO> skillSettingList = new List<StateDefine.SKILL_SETTING_INFO>();

		// Slot 54 is cleared on each qualifying call, before any skill is examined.
		ai.SetVariable(54, 0);

		// スキル取得
		ActionSkillParam skillParamSkill1		= owner.GetSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1 );
		ActionSkillParam skillParamSkill2		= owner.GetSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2 );
		ActionSkillParam skillParamSkill3		= owner.GetSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3 );
		ActionSkillParam skillParamSkill4		= owner.GetSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4 );
		ActionSkillParam skillParamNormalAttack	= owner.GetSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK );
		ActionSkillParam skillParamSP			= owner.GetSkillParam( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP );

		if( skillParamSkill1 != null ) {
			// The entry is added when IsCantUseSkill returns true; the else branch only logs.
			if( status.IsCantUseSkill( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1 ) ) {
				StateDefine.SKILL_SETTING_INFO si = new StateDefine.SKILL_SETTING_INFO();
				si.skillParam	= skillParamSkill1;
				si.skillType	= CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1;
				skillSettingList.Add( si );
			}else{
				// Fetched only for the log line, which prints value over ctValue.
				ChrStatus.ChrSkillParam sk1 = status.GetChrSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1);

				DebugLog.AILog( "スキル1はクール中。" +
								"スキル：【" + skillParamSkill1.name + "(ID:" + skillParamSkill1.id + ")】" + 
								"クール：" + sk1.value + "/" + sk1.ctValue );
			}
		}
		if( skillParamSkill2 != null ) {
			if( status.IsCantUseSkill( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2 ) ) {
				StateDefine.SKILL_SETTING_INFO si = new StateDefine.SKILL_SETTING_INFO();
				si.skillParam	= skillParamSkill2;
				si.skillType	= CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2;
				skillSettingList.Add( si );
			}else{
				ChrStatus.ChrSkillParam sk2 = status.GetChrSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2);

				DebugLog.AILog( "スキル2はクール中。" +
								"スキル：【" + skillParamSkill2.name + "(ID:" + skillParamSkill2.id + ")】" + 
								"クール：" + sk2.value + "/" + sk2.ctValue );
			}
		}

		if( skillParamSkill3 != null ) {
			if( status.IsCantUseSkill( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3 ) ) {
				StateDefine.SKILL_SETTING_INFO si = new StateDefine.SKILL_SETTING_INFO();
				si.skillParam	= skillParamSkill3;
				si.skillType	= CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3;
				skillSettingList.Add( si );
			}else{
				ChrStatus.ChrSkillParam sk3 = status.GetChrSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3);

				DebugLog.AILog( "スキル5(通常攻撃)はクール中。" +
								"スキル：【" + skillParamSkill3.name + "(ID:" + skillParamSkill3.id + ")】" + 
								"クール：" + sk3.value + "/" + sk3.ctValue );
			}
		}
		if( skillParamSkill4 != null ) {
			if( status.IsCantUseSkill( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4 ) ) {
				StateDefine.SKILL_SETTING_INFO si = new StateDefine.SKILL_SETTING_INFO();
				si.skillParam	= skillParamSkill4;
				si.skillType	= CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4;
				skillSettingList.Add( si );
			}else{
				ChrStatus.ChrSkillParam sk4 = status.GetChrSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4);

				DebugLog.AILog( "スキル4はクール中。" +
								"スキル：【" + skillParamSkill4.name + "(ID:" + skillParamSkill4.id + ")】" + 
								"クール：" + sk4.value + "/" + sk4.ctValue );
			}
		}

		if( skillParamNormalAttack != null ) {
			if( status.IsCantUseSkill( CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK ) ) {
				StateDefine.SKILL_SETTING_INFO si = new StateDefine.SKILL_SETTING_INFO();
				si.skillParam	= skillParamNormalAttack;
				si.skillType	= CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK;
				skillSettingList.Add( si );
			}else{
				ChrStatus.ChrSkillParam na = status.GetChrSkill(CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK);

				DebugLog.AILog( "通常攻撃はクール中。" +
								"スキル：【" + skillParamNormalAttack.name + "(ID:" + skillParamNormalAttack.id + ")】" + 
								"クール：" + na.value + "/" + na.ctValue );
			}
		}

		// SP follows the same rule, but its log reports the gauge instead of a cooldown.
		if( skillParamSP != null ) {
			if( status.IsCantUseSkill( CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP ) ) {
				StateDefine.SKILL_SETTING_INFO si = new StateDefine.SKILL_SETTING_INFO();
				si.skillParam	= skillParamSP;
				si.skillType	= CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP;
				skillSettingList.Add( si );
			}else{
				// The gauge is printed against a fixed 100.
				DebugLog.AILog( "必殺技はゲージがまだ溜まっていない。" +
								"スキル：【" + skillParamSP.name + "(ID:" + skillParamSP.id + ")】" + 
								"クール：" + status.GetSpValue() + "/" + 100 );
			}
		}

		// ランダムの場合はシャッフル、それ以外は優先順位順
		if( GetActionType() == StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_SETTING_RANDOM ) {
			// Each element gets a random key between 0.0 and 1.0 and the list is ordered by those
			// keys; OrderBy computes each key once, which gives a shuffle. ToList replaces the
			// list with a new one.
			skillSettingList = skillSettingList.OrderBy( i => FSRandom.Range( 0.0f , 1.0f ) ).ToList();
		}else{
			// Uses the same descending-priority comparer as StateAction_SkillIndexSetting:
			// comparing a=5 with b=2 returns -3, which puts 5 first. Ties have no defined order.
			skillSettingList.Sort( (a, b) => b.skillParam.priority - a.skillParam.priority );
		}
		// リストにぶちこむ
		ai.SetSkillSettingList( skillSettingList );

		// An empty list sets NONE, but the empty list has already been passed to the AI above.
		if( skillSettingList.Count > 0 ) {
			ai.SetSkillType( skillSettingList[ 0 ].skillType );	// スキルタイプ
		}else{
			ai.SetSkillType( CharacterDefine.SKILL_TYPE.SKILL_TYPE_NONE );	// スキルタイプ
		}

	}
	
	//! 終了したか
	public override bool IsEnd()
	{
        // Never reports completion.
        return false;
	}
}
