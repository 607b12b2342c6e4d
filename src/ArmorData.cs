/*
 * Holds one ARMOR_DATA_INFO record and exposes its defense values, model, texture, joint name,
 * skill id, hair-hidden flag and id through getters; Initialize must run before any getter, since
 * each reads the record it stores.
 */
using UnityEngine;

public class ArmorData {

	EquipDefine.ARMOR_DATA_INFO m_dataInfo;

	public ArmorData() 
	{
	}

	public void Initialize(EquipDefine.ARMOR_DATA_INFO info)
	{
		m_dataInfo = info;
	}

	public int GetPhisicalDefense()
	{
		return m_dataInfo.armorPhysicalDeffence;
	}

	public int GetMagicDefense()
	{
		return m_dataInfo.armorMagicalDeffence;
	}

	public string GetArmorModelId()
	{
		return m_dataInfo.armorModelId;
	}

	public int GetArmorSkillId()
	{
		return m_dataInfo.armorSkillId;
	}
	
	public string GetArmorTexture()
	{
		return m_dataInfo.armorTexture;
	}

	public string GetJointName()
	{
		return m_dataInfo.jointName;
	}

	public bool IsHairHidden()
	{
		return m_dataInfo.hairHiddenFlag;
	}

	public int GetId()
	{
		return m_dataInfo.armorId;
	}

}
