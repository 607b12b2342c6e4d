/*
 * Wraps one WEAPON_DATA_INFO record: Initialize stores it and the getters read its fields, with
 * GetSkillParam turning a skill type into a skill id and then into its parameters through the
 * parameter manager.
 */
using UnityEngine;

public class WeaponData {


	EquipDefine.WEAPON_DATA_INFO m_dataInfo;


	public WeaponData() 
	{



	}

	public void Initialize(EquipDefine.WEAPON_DATA_INFO info)
	{
		m_dataInfo = info;
	}

	public int GetModelId()
	{
		return m_dataInfo.weaponModelId;
	}

	public string GetTextureId()
	{
		return m_dataInfo.weaponTextureId;
	}

	public int GetPhisicalPower()
	{
		return m_dataInfo.weaponPhysicsPower;
	}

	public int GetMagicPower()
	{
		return m_dataInfo.weaponMagicalPower;
	}

	public int GetSpEffectId(int index)
	{
		// Index 0 and 1 select the first and second special-effect id; any other index returns 0.
		int eid =0;
		
		switch(index){
		case 0:
			eid = m_dataInfo.weaponSpEffectId_1;
			break;
		case 1:
			eid = m_dataInfo.weaponSpEffectId_2;
			break;
		}
		
		return eid;
		
	}

	public ActionSkillParam GetSkillParam(CharacterDefine.SKILL_TYPE skillType)
	{
		// SKILL_TYPE_NONE returns null before any lookup.
		if(skillType == CharacterDefine.SKILL_TYPE.SKILL_TYPE_NONE)
		{
			return null;
		}
		
		
		int id = 0;
		
		ActionSkillParam skillParam = null;
		
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		
		switch(skillType)
		{
			
			
		case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1:
			id = m_dataInfo.weaponSkillId1;
			break;
		case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2:
			id = m_dataInfo.weaponSkillId2;
			break;
		case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3:
			id = m_dataInfo.weaponSkillId3;
			break;
		case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4:
			id = m_dataInfo.weaponSkillId4;
			break;
		case CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK:
			id = m_dataInfo.weaponNormalAttackId;
			break;
		case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_SP:
			id = m_dataInfo.weaponSkillIdSp;
			break;
		// An unlisted skill type is logged and leaves id at 0, which yields null below.
		default:
			DebugLog.LogError("インデックスは無効です");
			break;
		}
		
		
		// Only a positive id is looked up; an id of 0 or less returns null.
		if(id>0)
		{
			skillParam =paramManager.GetActionSkillParam(id);
			
		}
		
		return skillParam;
		
	}

	public int GetId()
	{
		return m_dataInfo.weaponId;
	}

}
